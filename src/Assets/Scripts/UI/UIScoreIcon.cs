/*
 * Fills a score icon as level money grows, reacting to "OnMoneyCountChanged" and reading the
 * current level lazily. Up to the goal it fills the normal icon. Between goal and expert it fills
 * the expert icon over that span. At or above expert it shows the full expert icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreIcon : MonoBehaviour
{
	[SerializeField]
	private GameObject fillObject;

	[SerializeField]
	private GameObject backgroundObject;

	[SerializeField]
	private Sprite backgroundEmpty;

	[SerializeField]
	private Sprite backgroundNormal;

	[SerializeField]
	private Sprite iconFullExpert;

	[SerializeField]
	private Sprite iconExpert;

	[SerializeField]
	private Sprite iconNormal;

	private Level level;

	private void Start()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
	}

	private void OnMoneyCountChanged(Notification notification)
	{
		if (level == null)
		{
			level = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
		}
		// Strictly greater: money equal to the goal takes the normal branch, where the fill comes
		// out as 1.
		if ((int)notification.data > level.Goal)
		{
			if ((int)notification.data >= level.Expert)
			{
				fillObject.GetComponent<Image>().sprite = iconFullExpert;
				fillObject.GetComponent<Image>().fillAmount = 1f;
			}
			else
			{
				fillObject.GetComponent<Image>().sprite = iconExpert;
				// Fill covers only the span above the goal, e.g. Goal 100, Expert 200 and
				// MoneyLevel 150 give (150 - 100) / 100 = 0.5.
				fillObject.GetComponent<Image>().fillAmount = ((float)LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel - (float)level.Goal) / (float)(level.Expert - level.Goal);
			}
			backgroundObject.GetComponent<Image>().sprite = backgroundNormal;
		}
		else
		{
			backgroundObject.GetComponent<Image>().sprite = backgroundEmpty;
			fillObject.GetComponent<Image>().sprite = iconNormal;
			// Fraction of the goal, e.g. MoneyLevel 50 with Goal 100 gives 0.5.
			fillObject.GetComponent<Image>().fillAmount = (float)LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel / (float)level.Goal;
		}
	}
}
