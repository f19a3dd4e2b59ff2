/*
 * Drives a juicer station that turns a click into a timed batch of juice placed on one tray. Init
 * rebuilds the progress bar under the UI canvas and reads the ingredient and WorkDuration from
 * upgrades and config. Processing starts Working only when the blender is idle and its tray is
 * free. Working loops the work sound and fills the bar over workDuration, then posts JuiceReady
 * with the ingredient and tray and enables the tray's collider. Either callback then resets the
 * working state.
 */
using System;
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlenderObject : CookingObject, INotificationCallback
{
	[SerializeField]
	private TrayObject tray;

	[SerializeField]
	private float workDuration;

	[SerializeField]
	private Slider progressBar;

	[SerializeField]
	private int upgradeValue;

	[SerializeField]
	private int ingredientValue;

	private Ingredient ingredient;

	[SerializeField]
	private JuicerController juicerController;

	[SerializeField]
	private int id;

	private AchievmentInfo achievmentInfo;

	public bool IsWorking
	{
		get;
		set;
	}

	public Animator Anim
	{
		get
		{
			return this.anim;
		}
		set
		{
			this.anim = value;
		}
	}

	public int UpgradeValue
	{
		get
		{
			return this.upgradeValue;
		}
		set
		{
			this.upgradeValue = value;
		}
	}

	public JuicerController JuicerController
	{
		get
		{
			return this.juicerController;
		}
		set
		{
			this.juicerController = value;
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		this.achievmentInfo = new AchievmentInfo("cookfresh", 1, false, 1);
	}

	public void Init(Slider progressBar)
	{
		this.progressBar = progressBar;
		// The parameterless Init replaces this duration with the config value.
		this.workDuration = 1f;
	}

	public override void CleanAllPointers()
	{
		this.IsClicked = false;
		base.CleanAllPointers();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (base.CanClick)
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

	public void Init()
	{
		this.Sort();
		// Any existing bar is destroyed first, so repeated Init calls leave exactly one bar, and
		// the null check below then always builds a new one.
		this.DestroyProgressBar();
		if (this.progressBar == null)
		{
			this.progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetBlenderProgressBar().GetComponent<Slider>();
			this.progressBar.transform.position = base.transform.position + new Vector3(0f, 0f, 60f);
			// Reparented to the UI canvas while keeping its world position. Sibling index 0 places
			// it first among the canvas children, and its local z is then fixed at 1.
			this.progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
			this.progressBar.transform.SetSiblingIndex(0);
			this.progressBar.transform.localPosition = new Vector3(this.progressBar.transform.localPosition.x, this.progressBar.transform.localPosition.y, 1f);
			this.progressBar.transform.localRotation = Quaternion.identity;
			this.progressBar.transform.localScale = new Vector3(1f, 1f, 1f);
			this.progressBar.gameObject.SetActive(false);
		}
		this.anim.gameObject.SetActive(true);
		int viewID = this.GetViewID(this.ingredientValue);
		this.anim.SetInteger("type", viewID);
		// Example: id 2 with upgrade level 1 reads WorkDuration from the "Juicer2_1" entry.
		this.upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(string.Format("{0}{1}", "Fruitbin", this.id));
		// The produced ingredient is the base value shifted by addedValue.
		this.ingredient = GameConst.GetIngredientWithValue(this.ingredientValue + this.addedValue);
		this.workDuration = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}{1}_{2}", "Juicer", this.id, this.upgradeValue), "WorkDuration"));
	}

	public void Hide()
	{
		this.anim.gameObject.SetActive(false);
	}

	public void ShowUpgrade(int upgrade)
	{
		// In World04 the view always shows upgrade 2. Elsewhere, upgrade 0 also shortens work to 2
		// seconds until Init reloads the config value.
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
		{
			this.anim.SetInteger("upgrade", 2);
		}
		else
		{
			this.anim.SetInteger("upgrade", upgrade);
			if (upgrade == 0)
			{
				this.workDuration = 2f;
			}
		}
	}

	public override void Sort()
	{
	}

	protected override IEnumerator Processing()
	{
		if (!base.CanClick)
		{
			this.CleanAllPointers();
			yield break;
		}
		// Consumes one pointer per click, even when the click is then ignored because the blender
		// is busy.
		this.CleanPointer();
		if (this.IsWorking)
		{
			yield break;
		}
		// With an occupied tray, the click does nothing more.
		if (this.tray.IsFree())
		{
			base.StartCoroutine(this.Working());
		}
		yield return null;
	}

	private IEnumerator Working()
	{
		yield return new WaitForEndOfFrame();
		this.IsWorking = true;
		this.anim.SetBool("working", true);
		AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_work"), AudioManager.TypesAudioSource.Sfx);
		this.progressBar.gameObject.SetActive(true);
		float deltaTime = 0f;
		while (deltaTime < this.workDuration)
		{
			// Replays the work sound whenever it has stopped, except while the level is paused.
			if (!AudioManager.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_work")) && !LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
			{
				AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_work"), AudioManager.TypesAudioSource.Sfx);
			}
			deltaTime += Time.deltaTime;
			// Example: with a workDuration of 2, the bar shows 0.25 after 0.5 seconds.
			this.progressBar.value = deltaTime / this.workDuration;
			yield return null;
		}
		AudioManager.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_work"));
		AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_ready"), AudioManager.TypesAudioSource.Sfx);
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfo);
		// Listeners receive an object array with the ingredient first and the tray second.
		NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", new object[]
		{
			this.ingredient,
			this.tray
		});
		this.anim.SetBool("ready", true);
		this.tray.GetComponent<BoxCollider>().enabled = true;
	}

	public override void SuccessfulCallback()
	{
		this.progressBar.gameObject.SetActive(false);
		this.IsWorking = false;
		this.anim.SetBool("working", false);
	}

	public override void FailedCallback()
	{
		// The failure path posts JuiceReady again with the same payload before resetting.
		NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", new object[] { this.ingredient, this.tray });
		this.progressBar.gameObject.SetActive(false);
		this.IsWorking = false;
		this.anim.SetBool("working", false);
	}
}
