/*
 * Message window: Init fills the title and message, and Ok plays the click sound and closes
 * "PanelError". Callers fill the text before opening the window.
 */
using RENDATIA;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyvatix.Core;
using Cyvatix.Audio;

public class UIPanelError : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI textTitle;
	[SerializeField] private TextMeshProUGUI textMessage;

	public void Init(string title, string message)
	{
		textTitle.text = title;
		textMessage.text = message;
	}

	public void Ok()
	{
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelError");
	}
}
