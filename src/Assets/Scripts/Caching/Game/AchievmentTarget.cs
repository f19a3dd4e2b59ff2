public class AchievmentTarget
{
    // The progress that reaches this target.
    public int Value { get; private set; }

    public AchievmentTarget(int value)
    {
        Value = value;
    }
}
