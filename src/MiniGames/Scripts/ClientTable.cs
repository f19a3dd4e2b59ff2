/*
 * A table the waiter clicks to serve. The click tells its assigned ClientController, if there is
 * one, that the waiter arrived, and after one frame removes the pointer.
 */
using System.Collections;
using UnityEngine;

public class ClientTable : InteractiveObject
{
	private bool isReserved;

	[SerializeField]
	private ClientController clientController;

	public ClientController ClientController
	{
		get
		{
			return this.clientController;
		}
		set
		{
			this.clientController = value;
		}
	}

	protected override void Awake()
	{
		base.pointerVericalOffset = new Vector3(80f, 0f, 50f);
		base.Awake();
	}

	protected override IEnumerator Processing()
	{
		if (this.ClientController != null)
		{
			this.ClientController.WaiterArrived();
		}
		yield return null;
		base.CleanPointer();
	}
}
