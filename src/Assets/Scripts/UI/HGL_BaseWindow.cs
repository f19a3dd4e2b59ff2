using UnityEngine;

namespace HGL
{
	public class HGL_BaseWindow : MonoBehaviour
	{
		public enum States
		{
			Idle,
			Opening,
			Closing
		}

		// Windows of a higher priority stay in front of this one.
		public int Priority;

		// Set by the window manager while it opens or closes the window.
		public States State { get; set; }
	}
}
