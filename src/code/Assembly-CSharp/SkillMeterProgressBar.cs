/*
 * Draws a skill meter as two fill images slid sideways, one for the current value and one for a
 * preview value, and sets an icon for the skill type. Start records the fill's Y position so
 * UpdateBar can keep both fills on that line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMeterProgressBar : MonoBehaviour
{
	private void Start()
	{
		// Both fills are later placed at this Y, which is taken from the main fill only.
		this.startFillY = this.mainProgressBarFillImage.rectTransform.localPosition.y;
	}

	public void UpdateBar(float value, float maxValue, float demoValue, SkillMeterData.Types type)
	{
		float mainFillX = 0f;
		float demoFillX = 0f;
		// Slides each fill left by its unfilled share of its own width. Value 3, max 10 and width
		// 200 give x = -140, and a value equal to max gives 0. maxValue must be non-zero.
		mainFillX = value / maxValue * this.mainProgressBarFillImage.rectTransform.rect.width - this.mainProgressBarFillImage.rectTransform.rect.width;
		demoFillX = demoValue / maxValue * this.demoProgressBarFillImage.rectTransform.rect.width - this.demoProgressBarFillImage.rectTransform.rect.width;
		mainFillX = Mathf.Clamp(mainFillX, float.MinValue, float.MaxValue);
		demoFillX = Mathf.Clamp(demoFillX, float.MinValue, float.MaxValue);
		this.mainProgressBarFillImage.rectTransform.localPosition = new Vector2(mainFillX, this.startFillY);
		this.demoProgressBarFillImage.rectTransform.localPosition = new Vector2(demoFillX, this.startFillY);
		// Picks the icon sprite that matches the type; any other value leaves the icon unchanged.
		switch (type)
		{
		case SkillMeterData.Types.Amount:
			this.iconType.sprite = this.amountIconSprite;
			return;
		case SkillMeterData.Types.Cost:
			this.iconType.sprite = this.costIconSprite;
			return;
		case SkillMeterData.Types.Mood:
			this.iconType.sprite = this.moodIconSprite;
			return;
		case SkillMeterData.Types.Speed:
			this.iconType.sprite = this.speedIconSprite;
			return;
		case SkillMeterData.Types.Time:
			this.iconType.sprite = this.timeIconSprite;
			return;
		case SkillMeterData.Types.Tips:
			this.iconType.sprite = this.tipsIconSprite;
			return;
		default:
			return;
		}
	}

	[SerializeField]
	private Image backProgressBarImage;

	[SerializeField]
	private Image mainProgressBarFillImage;

	[SerializeField]
	private Image demoProgressBarFillImage;

	[SerializeField]
	private Image iconType;

	[SerializeField]
	private Sprite amountIconSprite;

	[SerializeField]
	private Sprite costIconSprite;

	[SerializeField]
	private Sprite moodIconSprite;

	[SerializeField]
	private Sprite speedIconSprite;

	[SerializeField]
	private Sprite timeIconSprite;

	[SerializeField]
	private Sprite tipsIconSprite;

	private float startFillY;
}
