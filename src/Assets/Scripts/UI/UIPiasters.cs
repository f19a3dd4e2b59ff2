/*
 * Shows the player's piaster count as the stored balance plus the piasters earned in the current
 * level. The LevelLoopManager event adds LocalEarnedPiasters to UserData.Piasters. The
 * "OnPiastreCountChanged" notification adds it to the carried value. Start loads the saved balance
 * before the first display.
 */
using TMPro;
using UnityEngine;

public class UIPiasters : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI text;

	private void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnPiastreCountChanged");
		LocalSingletonBehaviour<LevelLoopManager>.I.OnLocalEarnedPiastersChanged += OnLocalEarnedPiastersChanged;
	}

	private void Start()
	{
		GlobalSingletonBehaviour<UserData>.I.LoadPiasters();
		SetPiastersText(GlobalSingletonBehaviour<UserData>.I.Piasters);
	}

	private void OnLocalEarnedPiastersChanged(int value)
	{
		SetPiastersText(GlobalSingletonBehaviour<UserData>.I.Piasters + LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters);
	}

	private void OnPiastreCountChanged(Notification notification)
	{
		// The payload is taken as the stored balance, so level earnings are added on top of it.
		SetPiastersText((int)notification.data + LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters);
	}

	private void SetPiastersText(int value)
	{
		text.text = value.ToString();
	}
}
