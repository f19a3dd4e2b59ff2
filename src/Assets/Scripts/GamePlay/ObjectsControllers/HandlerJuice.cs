/*
 * Forwards a click to the TrayObject on this object's parent, finding it on first use and caching
 * it in tray.
 */
using UnityEngine;

public class HandlerJuice : MonoBehaviour
{
	[SerializeField]
	private TrayObject tray;

	private TrayObject Tray
	{
		get
		{
			if (tray == null)
			{
				tray = base.transform.parent.GetComponent<TrayObject>();
			}
			return tray;
		}
		set
		{
			tray = value;
		}
	}

	public void Click()
	{
		if (Tray != null)
		{
			Tray.SimulateClick();
		}
	}
}
