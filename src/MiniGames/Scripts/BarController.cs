/*
 * Runs a single-station cooking queue for the bar. Plates and other senders post OnBarOrder, which
 * appends to orderQueue, and a dessert order also gets an indicator under _dessertIndicatorParent.
 * Init must run first, because it creates the indicator and ready lists, loads the speed
 * multiplier and starts both coroutines. Worker moves the head of the queue into
 * currentCookingOrder whenever that slot is empty. Cooking then times the order with the progress
 * bar, waits for a free active tray, fills it, and reports completion through notifications and
 * the sender's SuccessfulCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

public class BarController : ObjectController, IUpgradeObject
{
	[SerializeField]
	private List<TrayObject> barTraies;

	[SerializeField]
	private Slider progressBar;

	[SerializeField]
	public List<BarPlate> BarPlates;

	[SerializeField]
	private float offsetProgressBar;

	[SerializeField]
	private Vector2 offsetDessertOrder;

	[SerializeField]
	private GameObject pointArrow;

	[SerializeField]
	private Transform _dessertIndicatorParent;

	[SerializeField]
	private bool _needGrillEffect;

	[SerializeField]
	private GameObject _grillEffect;

	[SerializeField]
	private GameObject _dessertEffect;

	private List<DessertIndicator> _dessertIndicators;

	private AchievmentInfo achievmentInfo;

	private List<BarOrder> orderQueue = new List<BarOrder>();

	private BarOrder currentCookingOrder;

	private List<Ingredient> readyOrders;

	private int barTraiesNum;

	private int barPlatesNum;

	private int barSpeedUpgrade;

	/// <summary>
	/// Scales each order's base Time. Init and ShowUpgrade read it from config under
	/// "Bar1Speed_&lt;level&gt;" with the key TimeMultiplier.
	/// </summary>
	private float timeMultiplier;

	private bool cooking;

	private BoxCollider boxCollJohn;

	public int DessertIndicatorCount => this._dessertIndicators.Count;

	public bool IsCooking
	{
		get
		{
			return this.cooking;
		}
	}

	private void Awake()
	{
		this.boxCollJohn = base.GetComponentInChildren<BoxCollider>();
		this.achievmentInfo = new AchievmentInfo("cookmeat", 1, false, 1);
	}

	public void Init()
	{
		this._dessertIndicators = new List<DessertIndicator>();
		// The upgrade level is clamped to 1..100, so a stored 0 reads the "Bar1Speed_1" entry, and
		// level 3 builds "Bar1Speed_3".
		this.barSpeedUpgrade = Mathf.Clamp(LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1Speed"), 1, 100);
		this.SetTimeMultiplier(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", "Bar1Speed", this.barSpeedUpgrade), "TimeMultiplier")));
		this.readyOrders = new List<Ingredient>();
		this.BarPlates.ForEach(plate => plate.Init());
		// Registers this object for the two notification names, which the private handlers below
		// share.
		NotificationCenter.DefaultCenter().AddObserver(this, "OnBarOrder");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
		base.StartCoroutine(this.Worker());
		base.StartCoroutine(this.Cooking());
	}

	private void OnCleanAllPointers(Notification notification)
	{
		// Drops only pending orders; an order already staged in currentCookingOrder or being
		// cooked goes on.
		this.orderQueue.Clear();
	}

	public void SetTimeMultiplier(float value)
	{
		this.timeMultiplier = value;
	}

	public void PreviewInit()
	{
		this.Init();
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		if (upgradeValue.Name == "Bar1Speed")
		{
			this.SetTimeMultiplier(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", "Bar1Speed", upgradeValue.Value), "TimeMultiplier")));
		}
	}

	public GameObject GetArrowPoint()
	{
		return this.pointArrow;
	}

	private void OnBarOrder(Notification notification)
	{
		// The notification data is expected to be a BarOrder. A dessert order also takes a pooled
		// indicator showing its ingredient, which is removed again when cooking of that order
		// starts.
		this.orderQueue.Add(notification.data as BarOrder);
		if ((notification.data as BarOrder).OrderType == OrderType.Dessert)
		{
			GameObject item = LocalSingletonBehaviour<ObjectPool>.I.GetItem(12, this._dessertIndicatorParent);
			item.GetComponent<DessertIndicator>().ShowIndicator((notification.data as BarOrder).Ingredient);
			this._dessertIndicators.Add(item.GetComponent<DessertIndicator>());
		}
	}

	private void RemoveDessertIndicator(Ingredient ing)
	{
		// Removes only the first indicator whose ingredient matches. The break right after Remove
		// is needed, because changing the list during the foreach would throw on the next step.
		foreach (DessertIndicator item in this._dessertIndicators)
		{
			if (item.Ingridient == ing)
			{
				this._dessertIndicators.Remove(item);
				item.HideIndicator();
				break;
			}
		}
	}

	private IEnumerator Worker()
	{
		while (true)
		{
			// Stages one order at a time. Because Cooking clears the slot as soon as it starts,
			// the next order is staged while the current one cooks.
			if (this.currentCookingOrder == null && this.orderQueue.Count > 0)
			{
				this.currentCookingOrder = this.orderQueue[0];
				this.orderQueue.RemoveAt(0);
			}
			yield return null;
		}
	}

	private IEnumerator Cooking()
	{
		float deltaTime = 0f;
		float timeCooking = 0f;
		int trayCount = this.barTraies.Count;
		while (true)
		{
			if (this.currentCookingOrder != null)
			{
				// The slot is cleared at once so Worker can stage the next order; this coroutine
				// reads it again only after finishing the current one.
				BarOrder tempCurrentCookingOrder = this.currentCookingOrder;
				this.currentCookingOrder = null;
				this.boxCollJohn.enabled = false;
				NotificationCenter.DefaultCenter().PostNotification(this, "OnBarStartCooking", tempCurrentCookingOrder);
				if (tempCurrentCookingOrder.OrderType == OrderType.Dessert)
				{
					this.RemoveDessertIndicator(tempCurrentCookingOrder.Ingredient);
				}
				this.cooking = true;
				if (this._grillEffect == null && this._needGrillEffect)
				{
					this._grillEffect = LocalSingletonBehaviour<ObjectPool>.I.GetItem(10);
					this._grillEffect.SetActive(true);
				}
				if (tempCurrentCookingOrder.OrderType == OrderType.Dessert)
				{
					this._dessertEffect.SetActive(true);
				}
				else
				{
					this._grillEffect.SetActive(true);
				}
				// Every plate is told which plate sent this order; BarPlate uses that in
				// CleanAllPointers to decide which pointers to keep.
				foreach (BarPlate plate in this.BarPlates)
				{
					plate.CurrentCookPlate = (tempCurrentCookingOrder.Sender as BarPlate);
				}
				this.progressBar.gameObject.SetActive(true);
				Vector3 position;
				// Base orders put the bar offsetProgressBar behind the sender on z. Other orders
				// shift it by offsetDessertOrder, whose x applies to x and whose y applies to z.
				if (tempCurrentCookingOrder.OrderType == OrderType.BaseOrder)
				{
					position = new Vector3(tempCurrentCookingOrder.Sender.transform.position.x, tempCurrentCookingOrder.Sender.transform.position.y, tempCurrentCookingOrder.Sender.transform.position.z - this.offsetProgressBar);
				}
				else
				{
					position = new Vector3(tempCurrentCookingOrder.Sender.transform.position.x + this.offsetDessertOrder.x, tempCurrentCookingOrder.Sender.transform.position.y, tempCurrentCookingOrder.Sender.transform.position.z + this.offsetDessertOrder.y);
				}
				this.progressBar.GetComponent<RectTransform>().position = position;
				deltaTime = 0f;
				// Example: a Time of 4 with a multiplier of 0.5 gives 2 seconds, so after 1 second
				// the bar shows 0.5. A result of zero skips the loop.
				timeCooking = tempCurrentCookingOrder.Time * this.timeMultiplier;
				while (deltaTime < timeCooking)
				{
					deltaTime += Time.deltaTime;
					this.progressBar.value = deltaTime / timeCooking;
					yield return null;
				}
				// Posted before blocking when no tray is free and nothing is queued, so listeners
				// hear that the queue is idle while the finished item still waits.
				if (!this.AnyPlaceIsFree() && this.orderQueue.Count == 0)
				{
					NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
				}
				yield return this.WaitingPlace();
				// Takes the first free tray in list order once WaitingPlace has seen a free active
				// one.
				trayCount = this.barTraies.Count;
				for (int i = 0; i < trayCount; i++)
				{
					if (this.barTraies[i].IsFree())
					{
						this.barTraies[i].Init(tempCurrentCookingOrder.Ingredient);
						break;
					}
				}
				NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrderComplete", tempCurrentCookingOrder.Ingredient);
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfo);
				(tempCurrentCookingOrder.Sender as INotificationCallback).SuccessfulCallback();
				this.cooking = false;
				this._grillEffect.SetActive(false);
				this._dessertEffect.SetActive(false);
				foreach (BarPlate plate in this.BarPlates)
				{
					plate.CurrentCookPlate = (tempCurrentCookingOrder.Sender as BarPlate);
				}
				this.progressBar.gameObject.SetActive(false);
				if (this.orderQueue.Count == 0)
				{
					NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
				}
				this.boxCollJohn.enabled = true;
			}
			yield return null;
		}
	}

	private IEnumerator WaitingPlace()
	{
		bool freePlaceExist = false;
		// Always yields at least one frame, even when a tray is already free.
		while (!freePlaceExist)
		{
			freePlaceExist = this.AnyPlaceIsFree();
			yield return null;
		}
	}

	private bool AnyPlaceIsFree()
	{
		int count = this.barTraies.Count;
		for (int i = 0; i < count; i++)
		{
			// Inactive trays are ignored even when they are free.
			if (this.barTraies[i].gameObject.activeSelf && this.barTraies[i].IsFree())
			{
				return true;
			}
		}
		return false;
	}
}
