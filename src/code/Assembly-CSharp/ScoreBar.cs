/*
 * Shows the player's money in a TextMeshPro label and updates it whenever an OnScoresCountChanged
 * notification is posted.
 */
using TMPro;
using UnityEngine;

public class ScoreBar : MonoBehaviour
{
	private void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnScoresCountChanged");
		this.textMoney = base.GetComponent<TextMeshProUGUI>();
	}

	public void UpdateBar(int value)
	{
		this.textMoney.text = string.Format("$ {0}", value);
	}

	private void OnScoresCountChanged(Notification notification)
	{
		// The notification data must be a boxed int, or the cast throws.
		this.UpdateBar((int)notification.data);
	}

	private TextMeshProUGUI textMoney;
}
