/*
 * A clickable plate that places bar orders. Each accepted click posts its one prebuilt BarOrder as
 * OnBarOrder and counts it as pending. The bar's success or failure callback then decrements the
 * count and removes a pointer.
 */
using System;
using System.Collections;
using UnityEngine;

public class BarPlate : InteractiveObject, INotificationCallback
{
	[SerializeField]
	private int ingredientValue;

	public BarPlate CurrentCookPlate;

	private float timeCooking;

	private BarOrder order;

	private int countOrders;

	private bool cooking
	{
		get
		{
			return this.countOrders > 0;
		}
	}

	public void Init()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
		// The cook time comes from the config key TimeAssemble for the plate's ingredient, looked
		// up by its lowercased sprite id.
		this.timeCooking = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(GameConst.GetIngredientWithValue(this.ingredientValue).SpriteId.ToLower(), "TimeAssemble"));
		this.order = new BarOrder(GameConst.GetIngredientWithValue(this.ingredientValue), this.timeCooking, this, OrderType.BaseOrder);
	}

	public void SuccessfulCallback()
	{
		this.countOrders--;
		this.CleanPointer();
	}

	public void FailedCallback()
	{
		this.countOrders--;
		this.CleanPointer();
	}

	public override void CleanAllPointers()
	{
		// On the plate currently being cooked for, extra pointers are removed and the last one is
		// moved back above the plate. On every other plate, all pointers return to the pool.
		if (this.CurrentCookPlate == this)
		{
			while (this.pointers.Count > 1)
			{
				this.CleanPointer();
			}
			if (this.pointers.Count > 0)
			{
				this.pointers[0].transform.position = base.transform.position + this.pointerVericalOffset;
			}
		}
		else
		{
			int count = this.pointers.Count;
			for (int i = 0; i < count; i++)
			{
				LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.pointers[i].gameObject);
			}
			this.pointers.Clear();
		}
	}

	private void OnCleanAllPointers(Notification notification)
	{
		this.CleanAllPointers();
	}

	protected override IEnumerator Processing()
	{
		if (!base.CanClick)
		{
			base.ForceCleanAllPointes();
			yield break;
		}
		this.countOrders++;
		NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrder", this.order);
		yield return null;
	}
}
