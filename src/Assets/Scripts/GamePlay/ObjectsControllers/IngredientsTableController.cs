/*
 * Manages the bar's ingredient trays: how many are active, keeping each one stocked, and a queue
 * of incoming orders. Init sets the tray count from the Bar1PlatesNum upgrade (every tray in
 * World04), subscribes to two notifications and starts RefreshTraies, which runs for the object's
 * lifetime. Orders from OnIngredientsTableOrder pile up in orderQueue until OnCleanAllPointers
 * empties it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngredientsTableController : ObjectController, IUpgradeObject
{
	[SerializeField]
	private int[] ingredientValue;

	[SerializeField]
	private List<TrayObject> barTraies;

	[SerializeField]
	private Slider progressBar;

	[SerializeField]
	public List<BarPlate> BarPlates;

	[SerializeField]
	private float offsetProgressBar;

	[SerializeField]
	private GameObject pointArrow;

	private List<DessertIndicator> _dessertIndicators;

	private BarOrder currentCookingOrder;

	private int barTraiesNum;

	private bool cooking;

	private List<BarOrder> orderQueue = new List<BarOrder>();

	public FastCounter fastCounter;

	public int DessertIndicatorCount => _dessertIndicators.Count;

	public bool IsCooking => cooking;

	private void Awake()
	{
	}

	public void Init()
	{
		_dessertIndicators = new List<DessertIndicator>();
		barTraiesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1PlatesNum");
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
		{
			barTraiesNum = barTraies.Count;
		}
		SetTraies(barTraiesNum);
		NotificationCenter.DefaultCenter().AddObserver(this, "OnIngredientsTableOrder");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
		StartCoroutine(RefreshTraies());
	}

	/// <summary>
	/// Activates the first barTraiesNum trays and disables the rest: 5 trays with 3 leaves indices
	/// 0–2 active; 0 disables all, and anything above the count enables all.
	/// </summary>
	public void SetTraies(int barTraiesNum)
	{
		int count = barTraies.Count;
		if (fastCounter)
		{
			fastCounter.Set(barTraiesNum);
		}
		for (int i = 0; i < count; i++)
		{
			TrayObject trayObject = barTraies[i];
			if (i <= barTraiesNum - 1)
			{
				trayObject.gameObject.SetActive(value: true);
			}
			else
			{
				trayObject.gameObject.SetActive(value: false);
			}
		}
	}

	private void OnCleanAllPointers(Notification notification)
	{
		orderQueue.Clear();
	}

	public void PreviewInit()
	{
		Init();
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		if (upgradeValue.Name == "Bar1TraiesNum")
		{
			SetTraies(upgradeValue.Value);
		}
	}

	public GameObject GetArrowPoint()
	{
		return pointArrow;
	}

	/// <summary>
	/// Data that is not a BarOrder is queued as null.
	/// </summary>
	private void OnIngredientsTableOrder(Notification notification)
	{
		orderQueue.Add(notification.data as BarOrder);
	}

	/// <summary>
	/// The break right after Remove is required, since continuing the foreach over the changed list
	/// would throw.
	/// </summary>
	private void RemoveDessertIndicator(Ingredient ing)
	{
		foreach (DessertIndicator dessertIndicator in _dessertIndicators)
		{
			if (dessertIndicator.Ingridient == ing)
			{
				_dessertIndicators.Remove(dessertIndicator);
				dessertIndicator.HideIndicator();
				break;
			}
		}
	}

	private IEnumerator WaitingPlace()
	{
		bool freePlaceExist = false;
		while (!freePlaceExist)
		{
			freePlaceExist = AnyPlaceIsFree();
			yield return null;
		}
	}

	/// <summary>
	/// Every frame, each tray holding no ingredient, active or not, is refilled from
	/// ingredientValue at the same index, so that array must be at least as long as barTraies.
	/// </summary>
	private IEnumerator RefreshTraies()
	{
		while (true)
		{
			for (int i = 0; i < barTraies.Count; i++)
			{
				if (barTraies[i].CurrentIngredient == null)
				{
					barTraies[i].Init(GameConst.GetIngredientWithValue(ingredientValue[i]));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only active trays count as free places.
	/// </summary>
	private bool AnyPlaceIsFree()
	{
		int count = barTraies.Count;
		for (int i = 0; i < count; i++)
		{
			if (barTraies[i].gameObject.activeSelf && barTraies[i].IsFree())
			{
				return true;
			}
		}
		return false;
	}
}
