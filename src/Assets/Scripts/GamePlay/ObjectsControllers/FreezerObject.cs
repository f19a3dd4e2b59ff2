/*
 * Runs one freezer station that combines an inventory item with its added ingredient over a timed
 * cycle. A click enters Processing, which either returns a finished result to the inventory or
 * takes the required item and starts Working; RobotFreezJuice enters the same cycle without
 * touching the inventory. Working owns isWorking and currentIngredient, drives the door through
 * DoorHandler and a canvas progress bar, and posts FreezerEndWork at the end. Init must run before
 * a cycle, since it supplies the bar, its image and workDuration. UpgradeValue is the name and
 * level pair handed to ShowUpgrade on upgradeable controllers.
 */
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeValue
{
	public string Name;

	public int Value;

	public UpgradeValue(string name, int value)
	{
		Name = name;
		Value = value;
	}
}

public class FreezerObject : CookingObject, INotificationCallback
{
	[SerializeField]
	private SpriteRenderer ingredientSprite;

	[SerializeField]
	private SpriteProgressBarController progressBar;

	[SerializeField]
	private Image image;

	[SerializeField]
	private float workDuration;

	[SerializeField]
	private int upgradeValue;

	public GameObject pointProgressBar;

	/// <summary>
	/// Holds the result being returned during FailedCallback's swap.
	/// </summary>
	private Ingredient tempIngredient;

	private Ingredient currentIngredient;

	/// <summary>
	/// True for the length of a Working cycle; Processing and RobotFreezJuice start nothing while
	/// it is set.
	/// </summary>
	private bool isWorking;

	private bool isClosing;

	private Coroutine _robotProcessing;

	public SpriteRenderer IngridientSprite => ingredientSprite;

	public Ingredient CurrentIngridient => currentIngredient;

	public bool IsWorking => isWorking;

	/// <summary>
	/// Destroys the current bar if there is one and nulls the field, so Init can create a fresh
	/// one.
	/// </summary>
	public void DestroyProgressBar()
	{
		if (progressBar != null && progressBar.gameObject != null)
		{
			Object.Destroy(progressBar.gameObject);
			progressBar = null;
		}
	}

	public void Init()
	{
		// Dropping the old bar first keeps repeated Init calls from leaving extra bars on the
		// canvas.
		DestroyProgressBar();
		if (progressBar == null)
		{
			progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetFreezerProgressBar().GetComponent<SpriteProgressBarController>();
			progressBar.transform.position = pointProgressBar.transform.position;
			// worldPositionStays keeps the bar over pointProgressBar after the move to the UI
			// canvas; sibling index 0 puts it first, so later canvas children draw over it.
			progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, worldPositionStays: true);
			progressBar.transform.SetSiblingIndex(0);
			// z is forced to 1 after reparenting; image is the bar's first child, later given the
			// result's sprite, and the bar stays hidden until Working shows it.
			progressBar.transform.localPosition = new Vector3(progressBar.transform.localPosition.x, progressBar.transform.localPosition.y, 1f);
			progressBar.transform.localRotation = Quaternion.identity;
			progressBar.transform.localScale = new Vector3(1f, 1f, 1f);
			image = progressBar.transform.GetChild(0).GetComponent<Image>();
			progressBar.gameObject.SetActive(value: false);
		}
		anim.gameObject.SetActive(value: true);
		// World04 always uses animator upgrade state 2, whatever the serialized level.
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
		{
			anim.SetInteger("upgrade", 2);
		}
		else
		{
			anim.SetInteger("upgrade", upgradeValue);
		}
		// Duration comes from config key Freezer1_ plus this object's serialized upgradeValue,
		// whichever slot the object is.
		workDuration = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Freezer1_" + upgradeValue, "WorkDuration"));
	}

	public void Hide()
	{
		anim.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Changes the animator state; workDuration becomes 2 seconds for level 2 or World04 and
	/// otherwise keeps the value Init loaded.
	/// </summary>
	public void ShowUpgrade(int upgrade)
	{
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
		{
			anim.SetInteger("upgrade", 2);
			workDuration = 2f;
			return;
		}
		anim.SetInteger("upgrade", upgrade);
		if (upgrade == 2)
		{
			workDuration = 2f;
		}
	}

	/// <summary>
	/// Robot path: required is set directly and Working runs with isRobot, so no
	/// RemoveFromInventory is posted.
	/// </summary>
	public void RobotFreezJuice(Ingredient robotIngredient)
	{
		required = robotIngredient;
		if (!IsWorking)
		{
			_robotProcessing = StartCoroutine(RobotProcessing());
		}
	}

	private IEnumerator RobotProcessing()
	{
		if (isWorking)
		{
			yield break;
		}
		if (isClosing)
		{
			while (anim.GetCurrentAnimatorStateInfo(0).IsName("Close"))
			{
				yield return null;
			}
		}
		if (required != null)
		{
			if (anim != null)
			{
				anim.SetBool("IsArrive", value: true);
			}
			StartCoroutine(Working(isRobot: true));
		}
	}

	/// <summary>
	/// Player click: a held result goes to the inventory unless it is full, in which case it stays
	/// here; with nothing held, a matching item is pulled from the inventory.
	/// </summary>
	protected override IEnumerator Processing()
	{
		if (!CanClick)
		{
			CleanAllPointers();
			yield break;
		}
		CleanPointer();
		if (isWorking)
		{
			yield break;
		}
		if (currentIngredient != null)
		{
			if (!LocalSingletonBehaviour<InventoryManager>.I.InventoryIsFull)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", currentIngredient);
				currentIngredient = null;
			}
			yield break;
		}
		// null means no inventory item fits requiredValues for this added ingredient, and no cycle
		// starts.
		required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, added.Value);
		if (isClosing)
		{
			while (anim.GetCurrentAnimatorStateInfo(0).IsName("Close"))
			{
				yield return null;
			}
		}
		if (required != null)
		{
			if (anim != null)
			{
				anim.SetBool("IsArrive", value: true);
			}
			StartCoroutine(Working());
		}
		yield return null;
	}

	/// <summary>
	/// Sets t_close when a cycle starts and t_open when it ends, one end-of-frame wait later.
	/// </summary>
	private IEnumerator DoorHandler(bool working)
	{
		string trigger;
		if (working)
		{
			trigger = "t_close";
		}
		else
		{
			trigger = "t_open";
		}
		yield return new WaitForEndOfFrame();
		anim.SetTrigger(trigger);
	}

	private IEnumerator Working(bool isRobot = false)
	{
		Debug.Log("freezerWorking");
		yield return new WaitForEndOfFrame();
		isWorking = true;
		// The result is fixed at the start; Processing only hands it out once isWorking has
		// cleared.
		currentIngredient = required + added;
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_work"), AudioManager.TypesAudioSource.Sfx);
		if (!isRobot)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);
		}
		yield return new WaitForEndOfFrame();
		StartCoroutine(DoorHandler(working: true));
		progressBar.gameObject.SetActive(value: true);
		anim.SetInteger("type", GetViewID(required.Value));
		image.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(currentIngredient);
		// A workDuration of 0 or less skips the loop and ends the cycle at once.
		float deltaTime = 0f;
		while (deltaTime < workDuration)
		{
			// The work sound restarts whenever it has stopped, except while the level is paused.
			if (!SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_work")) && !LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
			{
				SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_work"), AudioManager.TypesAudioSource.Sfx);
			}
			deltaTime += Time.deltaTime;
			// E.g. workDuration 2 with 1 s elapsed gives progress 0.5.
			progressBar.Value = deltaTime / workDuration;
			yield return null;
		}
		StartCoroutine(DoorHandler(working: false));
		progressBar.gameObject.SetActive(value: false);
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_ready"), AudioManager.TypesAudioSource.Sfx);
		SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_work"));
		// isWorking clears only after FreezerEndWork is posted.
		NotificationCenter.DefaultCenter().PostNotification(this, "FreezerEndWork");
		isWorking = false;
	}

	/// <summary>
	/// Alternative to the bar Init creates: puts a given bar on this freezer shifted by offset in x
	/// and y, with z 1, hidden.
	/// </summary>
	public void SetProgressBar(SpriteProgressBarController bar, Vector3 offset)
	{
		progressBar = bar;
		progressBar.GetComponent<RectTransform>().position = base.transform.position;
		Vector3 localPosition = progressBar.GetComponent<RectTransform>().localPosition;
		progressBar.GetComponent<RectTransform>().localPosition = new Vector3(localPosition.x + offset.x, localPosition.y + offset.y, 1f);
		progressBar.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Clears the held result so the next click pulls a new item, and plays the grab animation.
	/// </summary>
	public override void SuccessfulCallback()
	{
		currentIngredient = null;
		anim.SetTrigger("t_grab");
		Debug.Log("FreezerSuccessful");
	}

	/// <summary>
	/// Swap when a compatible item is in the inventory: the held result goes to the inventory in
	/// exchange for the new item, and a new cycle starts.
	/// </summary>
	public override void FailedCallback()
	{
		if (LocalSingletonBehaviour<InventoryManager>.I.Contains(requiredValues))
		{
			tempIngredient = currentIngredient;
			required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues);
			NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);
			NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", tempIngredient);
			StartCoroutine(Working());
		}
	}

	private IEnumerator AnimationHandler()
	{
		while (!anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
		{
			yield return null;
		}
		if (anim != null)
		{
			anim.SetBool("IsArrive", value: false);
		}
	}
}
