/*
 * Runs a grill burner that cooks an inventory item and, if the dish is left on it, burns it. A
 * click on an empty burner takes the required item from inventory and starts Working, which cooks
 * over workDuration and posts BurnerReady. It then chains a second Working pass, which waits 3
 * seconds, counts burnDuration and turns the dish into the value 0 ingredient. A click on a loaded
 * burner moves the dish to the inventory, and ResetDish stops the pending burn. Init(GameObject)
 * reads both durations from KitchenStoveController, so that property must be set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BurnerObject : CookingObject, INotificationCallback
{
	private Ingredient currentIngredient;

	[Header("Burner")]
	[SerializeField]
	private float workDuration;

	private float burnDuration;

	[SerializeField]
	private Slider progressBar;

	[SerializeField]
	private int upgradeValue;

	private AchievmentInfo achievmentInfo;

	[Header("Tray")]
	[SerializeField]
	private SpriteRenderer ingredientSprite;

	[SerializeField]
	private GameObject ingredientObject;

	[SerializeField]
	private List<int> removeValues;

	private string callback;

	/// <summary>
	/// Holds the burn pass so ResetDish can stop it; it is null when no burn is pending.
	/// </summary>
	private Coroutine burning;

	public Ingredient CurrentIngredient
	{
		get
		{
			return this.currentIngredient;
		}
	}

	public Slider ProgressBar
	{
		get
		{
			return this.progressBar;
		}
	}

	public bool IsWorking
	{
		get;
		set;
	}

	public KitchenStoveController KitchenStoveController
	{
		get;
		set;
	}

	protected override void Start()
	{
		base.Start();
		if (this.anim == null)
		{
			this.anim = base.GetComponent<Animator>();
		}
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		this.achievmentInfo = new AchievmentInfo("cookfresh", 1, false, 1);
	}

	public void Init(Ingredient ingredient, string callback)
	{
		this.currentIngredient = ingredient;
		this.callback = callback;
		// Places a dish directly, without cooking, and announces it as raw. The callback names a
		// notification that SuccessfulCallback posts later.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnTrayIngredient", new BurnerIngridient(this, ingredient, BurnerIngredientType.raw));
	}

	public void Init(GameObject point)
	{
		this.Sort();
		this.DestroyProgressBar();
		if (this.progressBar == null)
		{
			this.progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetBurnerProgressBar().GetComponent<Slider>();
			this.progressBar.transform.position = base.transform.position + new Vector3(0f, 0f, 60f);
			this.progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
			this.progressBar.transform.SetSiblingIndex(0);
			this.progressBar.transform.localPosition = new Vector3(this.progressBar.transform.localPosition.x, this.progressBar.transform.localPosition.y, 1f);
			this.progressBar.transform.localRotation = Quaternion.identity;
			this.progressBar.transform.localScale = new Vector3(1f, 1f, 1f);
			this.progressBar.gameObject.SetActive(false);
		}
		base.CanClick = true;
		// The stove controller's timeMultiplier is used directly as the cook time in seconds, and
		// its timeBurn as the burn time.
		this.workDuration = this.KitchenStoveController.timeMultiplier;
		this.burnDuration = this.KitchenStoveController.timeBurn;
	}

	public override void Sort()
	{
	}

	public override void CleanAllPointers()
	{
		this.IsClicked = false;
		base.CleanAllPointers();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		// Clicks are ignored while the burner is cooking or while a click is already pending.
		if (!this.IsWorking && !this.IsClicked)
		{
			this.SimulateClick();
		}
	}

	public void DestroyProgressBar()
	{
		if (this.progressBar != null && this.progressBar.gameObject != null)
		{
			UnityEngine.Object.Destroy(this.progressBar.gameObject);
			this.progressBar = null;
		}
	}

	private void SetProgressColor(Color color)
	{
		if (this.progressBar)
		{
			Image[] images = this.progressBar.GetComponentsInChildren<Image>();
			for (int i = 0; i < images.Length; i++)
			{
				// Only the first child Image named "Fill" is tinted; with no bar, nothing happens.
				if (images[i].name.Equals("Fill"))
				{
					images[i].color = color;
					break;
				}
			}
		}
	}

	protected override IEnumerator Processing()
	{
		if (!base.CanClick)
		{
			this.CleanAllPointers();
			yield break;
		}
		this.CleanPointer();
		if (this.currentIngredient != null)
		{
			// If the inventory holds what combines with this dish, that item is taken, and
			// UpdateInventory receives the picked item and the dish. Otherwise the dish is added
			// as it is, unless the inventory is full, in which case the burner keeps it.
			if (LocalSingletonBehaviour<InventoryManager>.I.Contains(GameConst.GetRequiredValuesWithID(this.currentIngredient.Value)))
			{
				Ingredient pickedItem = LocalSingletonBehaviour<InventoryManager>.I.GetItem(GameConst.GetRequiredValuesWithID(this.currentIngredient.Value), this.currentIngredient.Value, this.removeValues);
				NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory", new Ingredient[]
				{
					pickedItem,
					this.currentIngredient
				});
				this.ResetDish();
			}
			else if (!LocalSingletonBehaviour<InventoryManager>.I.InventoryIsFull)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "OnTrayClear", this);
				NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", this.currentIngredient);
				this.ResetDish();
			}
			yield break;
		}
		// An empty burner pulls a matching required item from inventory. If there is none, the
		// click only removes its pointer.
		base.required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(this.requiredValues, base.added.Value, 100);
		if (base.required != null)
		{
			if (this.anim != null)
			{
				this.anim.SetBool("IsArrive", true);
			}
			base.StartCoroutine(this.Working(false));
		}
		yield return null;
	}

	private IEnumerator Working(bool isCooked = false)
	{
		yield return new WaitForEndOfFrame();
		// The dish is set at the start, so IsFree returns false while it cooks.
		this.currentIngredient = GameConst.GetIngredientWithValue(base.required.Value + this.addedValue);

		if (!isCooked)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", base.required);
			this.SetProgressColor(Color.white);
			this.IsWorking = true;
		}
		else
		{
			// The burn pass waits 3 seconds before its timer starts, re-enables clicks and tints
			// the bar red at half strength. Color.red * 0.5f also halves the alpha.
			yield return new WaitForSeconds(3f);
			this.SetProgressColor(Color.red * 0.5f);
			base.CanClick = true;
		}
		this.progressBar.gameObject.SetActive(true);
		if (this.anim != null && !isCooked)
		{
			this.anim.gameObject.SetActive(true);
			this.anim.SetTrigger("Cooking");
			this.anim.SetInteger("type", this.GetViewID(base.required.Value + this.addedValue));
		}
		float deltaTime = 0f;
		// Example: with a workDuration of 5 and a burnDuration of 4, the dish is cooked after 5
		// seconds. It is burnt after a further 3 seconds of waiting plus 4 of burning, unless
		// ResetDish runs first.
		float maxTime = (isCooked ? this.burnDuration : this.workDuration);
		while (deltaTime < maxTime)
		{
			if (!AudioManager.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work")) && !LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
			{
				AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work"), AudioManager.TypesAudioSource.Sfx);
			}
			deltaTime += Time.deltaTime;
			this.progressBar.value = deltaTime / maxTime;
			yield return null;
		}
		AudioManager.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work"));
		AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_ready"), AudioManager.TypesAudioSource.Sfx);
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfo);
		if (this.anim != null)
		{
			this.anim.SetTrigger(isCooked ? "Burned" : "Cooked");
			this.anim.SetInteger("type", this.GetViewID(base.required.Value + this.addedValue));
		}
		Ingredient ingredientWithValue = GameConst.GetIngredientWithValue(base.required.Value + this.addedValue);
		if (isCooked)
		{
			// A burnt dish becomes the value 0 ingredient, which BurnerReady then carries.
			this.currentIngredient = (ingredientWithValue = GameConst.GetIngredientWithValue(0));
			NotificationCenter.DefaultCenter().PostNotification(this, "OnBurntout");
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "BurnerReady", ingredientWithValue);
		if (!isCooked)
		{
			// The burn pass is chained only after a normal cook, so a burn never starts another
			// pass.
			this.burning = base.StartCoroutine(this.Working(true));
		}
	}

	public bool IsFree()
	{
		return this.currentIngredient == null;
	}

	public void RobotTakeDish()
	{
		this.ResetDish();
	}

	private void ResetDish()
	{
		// Stopping the burn pass here is what lets a player who takes a cooked dish keep it from
		// burning.
		if (this.burning != null)
		{
			base.StopCoroutine(this.burning);
			this.burning = null;
		}
		this.progressBar.gameObject.SetActive(false);
		if (this.anim != null)
		{
			this.anim.gameObject.SetActive(false);
		}
		this.currentIngredient = null;
		this.ingredientSprite.sprite = null;
		if (this.ingredientObject)
		{
			UnityEngine.Object.Destroy(this.ingredientObject);
		}
	}

	public override void SuccessfulCallback()
	{
		this.progressBar.gameObject.SetActive(false);
		// A burnt dish (value 0) stays on the burner after success; any other dish, or none,
		// clears the slot.
		if (this.currentIngredient == null || this.currentIngredient.Value != 0)
		{
			this.currentIngredient = null;
			this.ingredientSprite.sprite = null;
			if (this.ingredientObject)
			{
				UnityEngine.Object.Destroy(this.ingredientObject);
			}
		}
		this.IsWorking = false;
		if (!string.IsNullOrEmpty(this.callback))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, this.callback);
		}
	}

	public override void FailedCallback()
	{
		// Posts BurnerReady again with required + added, then empties the slot.
		NotificationCenter.DefaultCenter().PostNotification(this, "BurnerReady", base.required + base.added);
		this.currentIngredient = null;
		this.progressBar.gameObject.SetActive(false);
	}
}
