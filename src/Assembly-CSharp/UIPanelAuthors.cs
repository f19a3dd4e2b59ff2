/*
 * Plays the click sound and closes the window named PanelAuthors when the player confirms.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class UIPanelAuthors : MonoBehaviour
{
    public void Ok()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelAuthors");
    }
}
