/*
 * Shop screen UI. It finds the day clock label and the upgrade panel by object name, opens or
 * closes the pause window while setting the level loop's pause flag, and writes the localized day
 * number.
 */
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class UIManagerShop : LocalSingletonBehaviour<UIManagerShop>
{
	private void Awake()
	{
		// These lookups need objects named TextClock and PanelUpgradeShop in the scene; if
		// TextClock is missing, GetComponent on the null result throws here.
		this.textDayNumber = GameObject.Find("TextClock").GetComponent<TextMeshProUGUI>();
		this.panelUpgradeShop = GameObject.Find("PanelUpgradeShop");
	}

	public void SetPause(bool value, bool sfxClick = true)
	{
		if (sfxClick)
		{
			SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
		}
		// Opening the window goes together with setting IsPause, and closing it goes together with
		// clearing IsPause.
		if (value)
		{
			LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelPause", false, true, false, 0);
			LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = true;
			return;
		}
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelPause", false, false);
		LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
	}

	/// <summary>
	/// Also pauses sound effects, which SetPause alone leaves playing.
	/// </summary>
	public void Pause(bool sfxClick)
	{
		this.SetPause(true, sfxClick);
		SingletonGlobal<AudioManager>.Instance.PauseSFX();
	}

	public void Unpause(bool sfxClick)
	{
		this.SetPause(false, sfxClick);
		SingletonGlobal<AudioManager>.Instance.ResumeSFX();
	}

	public void SetDayNumber(int number)
	{
		// Looked up again if the field is still null, for example when this is called before
		// Awake.
		if (this.textDayNumber == null)
		{
			this.textDayNumber = GameObject.Find("TextClock").GetComponent<TextMeshProUGUI>();
		}
		// The text is the localized gui_txt7 string, a space, and the number.
		this.textDayNumber.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt7") + " " + number;
	}

	/// <summary>
	/// Loads values saved under the field name PanelUpgradeShop. Awake then replaces the value with
	/// the object found by that name.
	/// </summary>
	[FormerlySerializedAs("PanelUpgradeShop")]
	public GameObject panelUpgradeShop;

	private TextMeshProUGUI textDayNumber;
}
