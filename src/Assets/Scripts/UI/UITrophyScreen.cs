using System.Collections.Generic;
using UnityEngine;

// The trophy screen: every achievement of the current profile, in the order of AchievementManager's names.
public class UITrophyScreen : MonoBehaviour
{
	[SerializeField]
	private UIAchievment[] achievments;

	private void Start()
	{
		List<Achievment> userAchievments = GlobalSingletonBehaviour<UserData>.I.GetAchievments(AchievementManager._AchievmentNames);
		for (int i = 0; i < achievments.Length; i++)
		{
			achievments[i].Init(userAchievments[i]);
		}
	}
}
