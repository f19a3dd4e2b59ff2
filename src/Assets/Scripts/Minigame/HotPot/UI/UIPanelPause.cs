/*
 * Runs the in-level pause window. Its buttons open the guide or settings window one priority above
 * itself, or open the shared "PanelShowBox" confirmation with localized text and one of three
 * callbacks built in Awake. A confirmed restart either replays the level in place or reloads the
 * current scene. Confirmed navigation goes to the level map or the main menu. Each scene change
 * runs through a coroutine that fades in, waits for the effects to end, stops the known music
 * tracks and then asks TransitionManager to load, and a shared flag lets only one such transition
 * start.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using Cyvatix.Core;

public class UIPanelPause : MonoBehaviour
{
    public UIPanelBoxMessage.MethodCallBack MethodRestartLevel;
    public UIPanelBoxMessage.MethodCallBack MethodOpenLevels;
    public UIPanelBoxMessage.MethodCallBack MethodOpenMainMenu;

    /// <summary>
    /// Set by the first transition coroutine that starts and never cleared here, so every later
    /// transition request from this component exits at once.
    /// </summary>
    private bool transit;

    private void Awake()
    {
        /*Button Pause*/
        MethodRestartLevel = new UIPanelBoxMessage.MethodCallBack(m_RestartLevel);
        MethodOpenLevels = new UIPanelBoxMessage.MethodCallBack(m_OpenLevels);
        MethodOpenMainMenu = new UIPanelBoxMessage.MethodCallBack(m_OpenMainMenu);
    }

    public void OpenGuide()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        // The last argument gives the guide a priority one above this window's own, read from its
        // HGL_BaseWindow component.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelGuide", false, true, false, GetComponent<HGL.HGL_BaseWindow>().Priority + 1);
        // The window is opened first, then fetched and filled with the level chosen by
        // TransitionManager.TargetLevel and the guide data stored under that level's Number.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelGuide").GetComponent<GuideWindow>().OpenGuideWindow(GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel), LocalSingletonBehaviour<GuideGameManager>.I.GetCurrentLevelGuideData(GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel).Number));
    }

    public void UIRestartLevel()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox", false, true, false, GetComponent<HGL.HGL_BaseWindow>().Priority + 1);
        // The box is initialized after OpenWindow, and its answer comes back to m_RestartLevel
        // through MethodRestartLevel.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt03"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt04"), MethodRestartLevel);
    }

    public void UIOpenLevels()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox", false, true, false, GetComponent<HGL.HGL_BaseWindow>().Priority + 1);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt05"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt06"), MethodOpenLevels);
    }

    public void UIOpenMainMenu()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox", false, true, false, GetComponent<HGL.HGL_BaseWindow>().Priority + 1);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt01"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("pause_txt02"), MethodOpenMainMenu);
    }

    public void UIOpenSettings()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelSettings", false, true, false, GetComponent<HGL.HGL_BaseWindow>().Priority + 1);
        // Settings are loaded into the window each time it is opened.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelSettings").GetComponent<UIPanelSettings>().LoadSettings();
    }

    /*CallBack PanelBoxMessage*/

    public void m_RestartLevel(bool IsAccept)
    {
        // A refusal only dismisses the box, and nothing else happens.
        if (!IsAccept) return;

        // In a game scene the level is replayed without loading a scene; anywhere else the current
        // scene is reloaded through the fade.
        if (GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
        {
            LocalSingletonBehaviour<LevelInitManager>.I.Replay();
        }
        else
        {
            // Unity keeps Time.timeScale across scene loads, so it is reset to 1 before the scene
            // changes.
            Time.timeScale = 1;
            StartCoroutine(IEnumeratorOpenCurrentScene());
        }
    }

    public void m_OpenLevels(bool IsAccept)
    {
        if (!IsAccept) return;

        if (GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
        {
            // The level's pause flag is cleared only when the current scene is a game scene.
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        }

        Time.timeScale = 1;
        StartCoroutine(IEnumeratorOpenMetaMap());
    }

    public void m_OpenMainMenu(bool IsAccept)
    {
        if (!IsAccept) return;

        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        StartCoroutine(IEnumeratorOpenMainMenu());

        if (GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
        {
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        }

        Time.timeScale = 1;
        StartCoroutine(IEnumeratorOpenMainMenu());
    }

    /*IEnumerators*/

    private IEnumerator IEnumeratorOpenMainMenu()
    {
        // The flag is set before the first yield, so a second start in the same frame also sees it
        // and stops.
        if (transit) yield break;

        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();

        // Music is stopped and the load is requested only after the fade effects report that they
        // have ended.
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        StopAllMusic();
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu();
    }

    private IEnumerator IEnumeratorOpenMetaMap()
    {
        if (transit) yield break;

        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();

        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        StopAllMusic();
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMetaMap();
    }

    private IEnumerator IEnumeratorOpenCurrentScene()
    {
        if (transit) yield break;

        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();

        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        StopAllMusic();
        // Reloads the scene using the ID that TransitionManager reports for the scene now open.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadScene(GlobalSingletonBehaviour<TransitionManager>.I.GetIDCurrentScene());
    }

        /// <summary>
        /// Stops eleven named music tracks fetched from ResourcesManager before a scene load.
        /// </summary>
        private void StopAllMusic()
        {
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world04"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld01"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld02"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld03"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("minigame"));
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"));
        }
}
