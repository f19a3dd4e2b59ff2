// What one event does to an achievement: the payload of "AchievmentHandler".
public class AchievmentInfo
{
	public string Key { get; private set; }

	// The item a Single achievement counts once (a level or world number), or the amount a counter adds.
	public int DeltaProgress { get; set; }

	public AchievmentInfo(string key, int value)
	{
		Key = key;
		DeltaProgress = value;
	}

	// single and target restate the achievement's kind and first target, which AchievementManager keeps.
	public AchievmentInfo(string key, int value, bool single, int target) : this(key, value)
	{
	}
}
