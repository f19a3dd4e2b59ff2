/*
 * Deactivates and then reactivates its own GameObject in Start, within the same frame.
 */
using UnityEngine;

public class CollectorVersion : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive (false);
		gameObject.SetActive (true);
	}
}
