/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class FixClass : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
