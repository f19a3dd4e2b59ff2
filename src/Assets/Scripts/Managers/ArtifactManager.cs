/*
 * Switches the screen between the upgrade shop panel and the artifact shop behind a fade, and
 * shows artifact descriptions in a tooltip cloud. OpenArtifactShop acts only before the game cycle
 * has started. It disables the shop button, plays a click and runs a coroutine that swaps panels
 * while the screen is faded. HideArtifactShop re-enables the button and runs the reverse swap. It
 * relies on artifactShopButton being set, either in the inspector or by an earlier
 * OpenArtifactShop.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactManager : LocalSingletonBehaviour<ArtifactManager>
{
	[SerializeField]
	private GameObject artifactShop;

	[SerializeField]
	private Button artifactShopButton;

	[SerializeField]
	private Image CloudDescription;

	[SerializeField]
	private TextMeshProUGUI textDescription;

	[SerializeField]
	private UIArtifact[] uiArtifacts;

	public void DoInit()
	{
		// Reassigns Piasters to its own value, so its setter runs with the current balance before
		// each artifact is initialised.
		GlobalSingletonBehaviour<UserData>.I.Piasters = GlobalSingletonBehaviour<UserData>.I.Piasters;
		foreach (UIArtifact uiArtifact in uiArtifacts)
		{
			uiArtifact.Init();
		}
	}

	public void ShowName(string key)
	{
		CloudDescription.gameObject.SetActive(true);
		// The localization key is the given key with "_desc" appended.
		textDescription.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText($"{key}_desc");
	}

	public void HideDescription()
	{
		CloudDescription.gameObject.SetActive(false);
	}

	public void OpenArtifactShop()
	{
		if (!LocalSingletonBehaviour<LevelLoopManager>.I.GameCycleStarted)
		{
			if (artifactShopButton == null)
			{
				// Falls back to a scene search by the object name "ButtonArtifact" when no button
				// was assigned in the inspector.
				artifactShopButton = GameObject.Find("ButtonArtifact").GetComponent<Button>();
			}
			artifactShopButton.interactable = false;
			SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
			StartCoroutine(OpenArtifactShopEffect());
		}
	}

	public void HideArtifactShop()
	{
		artifactShopButton.interactable = true;
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
		StartCoroutine(OpenShopEffect());
	}

	private IEnumerator OpenArtifactShopEffect()
	{
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		// Waits for the fade-in to finish so the panel swap below happens while the screen is
		// covered.
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnEnterInArtifactShop");
		artifactShop.SetActive(true);
		// Runs after the shop object is activated, so each UIArtifact initialises on an active
		// hierarchy.
		DoInit();
		LocalSingletonBehaviour<UIManagerShop>.I.panelUpgradeShop.gameObject.SetActive(false);
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
	}

	private IEnumerator OpenShopEffect()
	{
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		artifactShop.SetActive(false);
		LocalSingletonBehaviour<UIManagerShop>.I.panelUpgradeShop.gameObject.SetActive(true);
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
	}
}
