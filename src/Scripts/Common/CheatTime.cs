/*
 * Debug keys: 7 speeds the game's time scale to 30, and 8 restores it to 1.
 */
using UnityEngine;


public class CheatTime : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha7))
		{
			Time.timeScale = 30;
		}

		if (Input.GetKeyDown(KeyCode.Alpha8))
		{
			Time.timeScale = 1;
		}
	}
}
