/*
 * Plain data for one skill meter: the current, preview and maximum values, plus which kind of
 * skill it shows.
 */
using System;

public class SkillMeterData
{
	public SkillMeterData()
	{
	}

	public SkillMeterData(int value, int demoValue, int maxValue, SkillMeterData.Types type)
	{
		this.Value = value;
		this.DemoValue = demoValue;
		this.MaxValue = maxValue;
		this.Type = type;
	}

	public int Value;

	public int DemoValue;

	public int MaxValue;

	public SkillMeterData.Types Type;

	public enum Types
	{
		Amount,
		Cost,
		Mood,
		Speed,
		Time,
		Tips
	}
}
