/*
 * Binds the settings window's sliders and toggles to UserData and applies them to the audio
 * manager and the screen. Awake subscribes the Apply methods to UserData change events so the
 * controls follow stored values, and OnDestroy removes the same handlers. The Update methods work
 * the other way. They write control values into UserData and push them to AudioManager or Screen.
 * The Click wrappers add the checkbox sound. UIOk closes the window and then asks UserData to
 * save, and LoadSettings copies stored values into the controls.
 */
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSettings : MonoBehaviour
{
	[SerializeField]
	private Slider volumeSound;

	[SerializeField]
	private Slider volumeMusic;

	[SerializeField]
	private Toggle toggleMute;

	[SerializeField]
	private Toggle toggleFullscreen;

	[SerializeField]
	private Toggle toggleDisableTips;

    private void Awake()
	{
		// Subscribed here and removed in OnDestroy, so the handlers live exactly as long as this
		// component.
		GlobalSingletonBehaviour<UserData>.I.OnVolumeSoundChanged += ApplyVolumeSound;
		GlobalSingletonBehaviour<UserData>.I.OnVolumeMusicChanged += ApplyVolumeMusic;
		GlobalSingletonBehaviour<UserData>.I.OnMuteAudioChanged += ApplyMuteAudio;
		GlobalSingletonBehaviour<UserData>.I.OnIsFullscreenChanged += ApplyIsFullscreen;
		GlobalSingletonBehaviour<UserData>.I.OnDisableTipsChanged += ApplyDisableTips;
	}

	public void UIOk()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
		// The window is asked to close before saving; both callbacks are null.
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelSettings", false, false);
		ApplySettings();
	}

	public void ApplyVolumeSound(float value)
	{
		volumeSound.value = value;
	}

	public void ApplyVolumeMusic(float value)
	{
		volumeMusic.value = value;
	}

	public void ApplyMuteAudio(bool value)
	{
		toggleMute.isOn = value;
	}

	public void ApplyIsFullscreen(bool value)
	{
		// Fullscreen uses the width and height of the last entry in Screen.resolutions; windowed
		// mode always uses a fixed 1024x768.
		toggleFullscreen.isOn = value;
		if (toggleFullscreen.isOn)
		{
			Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
		}
		else
		{
			Screen.SetResolution(1024, 768, false);
		}
		Debug.Log("Apply: " + value);
	}

	public void ApplyDisableTips(bool value)
	{
		toggleDisableTips.isOn = value;
	}

	public void UpdateVolumeSound()
	{
		GlobalSingletonBehaviour<UserData>.I.VolumeSound = volumeSound.value;
		SingletonGlobal<AudioManager>.Instance.VolumeSounds = volumeSound.value;
	}

	public void UpdateVolumeMusic()
	{
		GlobalSingletonBehaviour<UserData>.I.VolumeMusic = volumeMusic.value;
		SingletonGlobal<AudioManager>.Instance.VolumeMusic = volumeMusic.value;
	}

	public void UpdateMuteAudio()
	{
		GlobalSingletonBehaviour<UserData>.I.MuteAudio = toggleMute.isOn;
		// Mute works through the master Volume, 0 when the toggle is on and 1 when off, leaving
		// the separate sound and music volumes untouched.
		SingletonGlobal<AudioManager>.Instance.Volume = ((!toggleMute.isOn) ? 1f : 0f);
	}

	public void UpdateIsFullscreen()
	{
		// Same resolution rule as ApplyIsFullscreen, but here the toggle drives UserData rather
		// than following it.
		GlobalSingletonBehaviour<UserData>.I.IsFullscreen = toggleFullscreen.isOn;
		if (toggleFullscreen.isOn)
		{
			Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
		}
		else
		{
			Screen.SetResolution(1024, 768, false);
		}
		Debug.Log("UpdateIsFullscreen: " + GlobalSingletonBehaviour<UserData>.I.IsFullscreen);
	}

	public void UpdateDisableTips()
	{
		GlobalSingletonBehaviour<UserData>.I.DisableTips = toggleDisableTips.isOn;
	}

	public void ClickMuteAudioToggle()
	{
		UpdateMuteAudio();
		PlaySfxCheckBox();
	}

	public void ClickIsFullscreenToggle()
	{
		UpdateIsFullscreen();
		PlaySfxCheckBox();
	}

	public void ClickDisableTipsToggle()
	{
		UpdateDisableTips();
		PlaySfxCheckBox();
	}

	private void PlaySfxCheckBox()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("checkbox"), AudioManager.TypesAudioSource.Sfx, false);
	}

	public void ApplySettings()
	{
		// The Update methods only set UserData properties; this call asks UserData to save them.
		GlobalSingletonBehaviour<UserData>.I.SaveSettings();
	}

	public void LoadSettings()
	{
		volumeSound.value = GlobalSingletonBehaviour<UserData>.I.VolumeSound;
		volumeMusic.value = GlobalSingletonBehaviour<UserData>.I.VolumeMusic;
		toggleMute.isOn = GlobalSingletonBehaviour<UserData>.I.MuteAudio;
		toggleFullscreen.isOn = GlobalSingletonBehaviour<UserData>.I.IsFullscreen;
		toggleDisableTips.isOn = GlobalSingletonBehaviour<UserData>.I.DisableTips;
	}

	private void OnDestroy()
	{
		// Must mirror the subscriptions in Awake so the long-lived UserData holds no handlers of a
		// destroyed panel.
		GlobalSingletonBehaviour<UserData>.I.OnVolumeSoundChanged -= ApplyVolumeSound;
		GlobalSingletonBehaviour<UserData>.I.OnVolumeMusicChanged -= ApplyVolumeMusic;
		GlobalSingletonBehaviour<UserData>.I.OnMuteAudioChanged -= ApplyMuteAudio;
		GlobalSingletonBehaviour<UserData>.I.OnIsFullscreenChanged -= ApplyIsFullscreen;
		GlobalSingletonBehaviour<UserData>.I.OnDisableTipsChanged -= ApplyDisableTips;
	}
}
