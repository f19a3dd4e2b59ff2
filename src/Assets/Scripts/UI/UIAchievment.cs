using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One achievement: the icon of the highest target reached and the progress toward the next target.
public class UIAchievment : MonoBehaviour
{
	[SerializeField]
	private Image icon;

	[SerializeField]
	private TextMeshProUGUI progressText;

	public void Init(Achievment achievment)
	{
		int reached = achievment.GetProggressValue();
		icon.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(achievment.Name, reached.ToString());
		progressText.text = reached < achievment.Targets.Count
			? string.Format("{0}/{1}", achievment.Value, achievment.Targets[reached].Value)
			: achievment.Value.ToString();
	}
}
