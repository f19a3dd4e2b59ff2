using System.Collections.Generic;
using System.Linq;

// Moves the current profile's achievements as the scene reports them.
public class AchievementManager : LocalSingletonBehaviour<AchievementManager>
{
	public static readonly string[] _AchievmentNames =
	{
		"passlevels", "passtasks", "passworld1", "passworld2", "passworld3", "servecustomers", "makesnapshot",
		"takemoney", "cookmeat", "cookfresh", "usefirework", "buyallartifacts"
	};

	// Achievements that count distinct items; the others add up the values they get.
	private static readonly string[] singleNames =
	{
		"passlevels", "passtasks", "passworld1", "passworld2", "passworld3", "buyallartifacts"
	};

	// The progress each target needs.
	private static readonly Dictionary<string, int[]> targets = new Dictionary<string, int[]>
	{
		{ "passlevels", new[] { 1, 20, 40, 60 } },
		{ "passtasks", new[] { 1, 20, 40, 60 } },
		{ "passworld1", new[] { 1 } },
		{ "passworld2", new[] { 1 } },
		{ "passworld3", new[] { 1 } },
		{ "servecustomers", new[] { 1, 100, 500 } },
		{ "makesnapshot", new[] { 1, 10, 50 } },
		{ "takemoney", new[] { 1, 1000, 10000 } },
		{ "cookmeat", new[] { 1, 50, 200 } },
		{ "cookfresh", new[] { 1, 50, 200 } },
		{ "usefirework", new[] { 1, 10, 50 } },
		{ "buyallartifacts", new[] { 1 } }
	};

	// The names of the achievements that reached a new target in this scene, for the level's end to show.
	public readonly List<string> Raised = new List<string>();

	public static Achievment CreateAchievment(string name, List<int> progress)
	{
		return new Achievment(name, singleNames.Contains(name), targets[name].Select(value => new AchievmentTarget(value)).ToList(), progress);
	}

	public void DoInit()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "AchievmentHandler");
	}

	private void AchievmentHandler(Notification notification)
	{
		AchievmentInfo info = (AchievmentInfo)notification.data;
		Achievment achievment = GlobalSingletonBehaviour<UserData>.I.GetAchievments(new[] { info.Key })[0];
		int reached = achievment.GetProggressValue();
		if (achievment.Single)
		{
			if (achievment.Progress.Contains(info.DeltaProgress))
			{
				return;
			}
			achievment.Progress.Add(info.DeltaProgress);
		}
		else if (achievment.Progress.Count == 0)
		{
			achievment.Progress.Add(info.DeltaProgress);
		}
		else
		{
			achievment.Progress[0] += info.DeltaProgress;
		}
		GlobalSingletonBehaviour<UserData>.I.SaveAchievment(achievment);
		if (achievment.GetProggressValue() > reached && !Raised.Contains(info.Key))
		{
			Raised.Add(info.Key);
		}
	}
}
