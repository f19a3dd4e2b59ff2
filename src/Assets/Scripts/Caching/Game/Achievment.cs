using System.Collections.Generic;
using System.Linq;

// The saved state of one achievement.
public class Achievment
{
    public string Name { get; private set; }

    // A Single achievement keeps the distinct items it counted; a counter keeps its sum as the only value.
    public bool Single { get; private set; }

    public List<int> Progress { get; private set; }

    // In ascending order.
    public List<AchievmentTarget> Targets { get; private set; }

    public Achievment(string name, bool single, List<AchievmentTarget> targets, List<int> progress)
    {
        Name = name;
        Single = single;
        Targets = targets;
        Progress = progress;
    }

    // The items counted, or the sum.
    public int Value
    {
        get { return Single ? Progress.Count : Progress.Sum(); }
    }

    // The number of targets reached.
    public int GetProggressValue()
    {
        int value = Value;
        return Targets.Count(target => value >= target.Value);
    }
}
