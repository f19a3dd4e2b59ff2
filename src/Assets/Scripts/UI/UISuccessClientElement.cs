/*
 * Restarts the attached flying element and labels it with the amount, e.g. 25 shows "25$".
 */
using TMPro;
using UnityEngine;

public class UISuccessClientElement : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI costText;

	public void Init(int cost)
	{
		GetComponent<UIElementFlying>().Restore();
		GetComponent<UIElementFlying>().StartFly();
		costText.text = string.Format("{0}$", cost);
	}
}
