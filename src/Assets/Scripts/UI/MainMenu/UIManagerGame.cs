/*
 * Scene-local hub for in-level UI, reached as the LocalSingletonBehaviour instance. Awake caches
 * the status panel and the money bar transform, and DoInit subscribes to notifications. The class
 * creates progress bars from ResourcesManager prefabs and opens one of three finish panels by
 * comparing the level's money with its thresholds. It also drives the tutorial hint window. It
 * opens or closes the pause window while setting LevelLoopManager's pause flag and pausing or
 * resuming sound effects.
 */
using UnityEngine;
using TMPro;
using System;
using Cyvatix.Core;

public class UIManagerGame : LocalSingletonBehaviour<UIManagerGame>
{
    /*InfoPlate*/
    [HideInInspector] public Transform MoneyBar;

    /*InfoDialog*/
    [HideInInspector] public UIPanelStatus UIPanelStatus;

    private void Awake()
    {
        /*InfoDialog*/
        UIPanelStatus = FindObjectOfType<UIPanelStatus>();

        /*InfoPlate*/
        MoneyBar = GameObject.Find("PanelPigText").GetComponent<Transform>();
    }

    public void DoInit()
    {
        // Subscribes this object to three named notifications posted through NotificationCenter.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnLevelEnd");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnLevelStart");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyPickedUp");
    }

    public GameObject GetBurnerProgressBar() => GetProgressBar("BurnerProgressBar");
    public GameObject GetBlenderProgressBar() => GetProgressBar("BlenderProgressBar");
    public GameObject GetFreezerProgressBar() => GetProgressBar("FreezerProgressBar");
    public GameObject GetFireworkProgressBar() => GetProgressBar("FireworkProgressBar");

    private GameObject GetProgressBar(string name)
    {
        // Each call makes a new, unparented instance at the world origin, so the caller must
        // parent and place it.
        return Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetUIPrefab(name), Vector3.zero, Quaternion.identity);
    }

    public void ShowPanelFinish()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.GetAudioSource(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic(LocalSingletonBehaviour<LevelInitManager>.I.currentWorld.ToString().ToLower()));

        // Thresholds are tested highest first. With Goal 100 and Expert 200, money of 250 opens
        // the expert panel, 150 opens the goal panel and 90 opens the fail panel.
        if (LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel >= LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Expert)
        {
            // Each finish panel is filled before OpenWindow, so it opens already showing the final
            // score and tasks. The method passed to OpenWindow plays the matching sound effect.
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelFinishExpert").GetComponent<UIPanelFinish>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(OnPanelFinishOpenedExpert, null, "PanelFinishExpert", false);
        }
        else if (LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel >= LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Goal)
        {
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelFinishGoal").GetComponent<UIPanelFinish>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(OnPanelFinishOpenedGoal, null, "PanelFinishGoal", false);
        }
        else
        {
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelFinishFail").GetComponent<UIPanelFinish>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(OnPanelFinishOpenedFail, null, "PanelFinishFail", false);
        }
    }

    public System.Collections.IEnumerator WaitForClosePanelHint()
    {
        // Checks once per frame until the window manager reports the hint window as neither open
        // nor opening, so a caller can yield on it.
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
        {
            yield return null;
        }
    }

    public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen,
        System.Action onAfterPanelClose, System.Action onBeforePanelClose, Vector3 position,
        bool canClickClose = false, bool timeClose = false, float delayClose = 1f)
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<UIPanelHint>().Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, position, canClickClose, timeClose, delayClose);
        // This overload places the hint at the given position and passes 0 as the last OpenWindow
        // argument. The overload without a position uses Vector3.zero and 1 instead.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false, 0);
        // The tutorial arrow's sibling index is updated after each hint opens.
        LocalSingletonBehaviour<TutorialManager>.I.UpdateSiblingIndexArrow();
    }

    public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen, 
        System.Action onAfterPanelClose, System.Action onBeforePanelClose,
        bool canClickClose = false, bool timeClose = false, float delayClose = 1f)
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<UIPanelHint>().Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, Vector3.zero, canClickClose, timeClose, delayClose);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false, 1);
        LocalSingletonBehaviour<TutorialManager>.I.UpdateSiblingIndexArrow();
    }

    public void MovePanelHint(Vector3 offset)
    {
        RectTransform panelHint = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<UIPanelHint>().GetComponent<RectTransform>();
        // Shifts the hint by the offset in world space from wherever it currently sits.
        panelHint.position += offset;
    }

    public void ClosePanelHint()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false);
    }

    public Vector3 GetSizePanelHint()
    {
        UIPanelHint panelHint = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<UIPanelHint>();

        // Puts three quarters of the hint's width into x and three quarters of its height into z,
        // with y set to zero. For example, a 400 by 200 panel gives (300, 0, 150).
        return new Vector3(panelHint.GetComponent<RectTransform>().sizeDelta.x * 0.75f, 0, panelHint.GetComponent<RectTransform>().sizeDelta.y * 0.75f);
    }

    private void OnPanelFinishOpenedExpert()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_expert"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    }

    private void OnPanelFinishOpenedGoal()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_goal"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    }

    private void OnPanelFinishOpenedFail()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_fail"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    }

    public void SetPause(bool value, bool sfxClick = false)
    {
        if (sfxClick)
        {
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        }

        if (value)
        {
            // Pausing opens the window before raising the flag, and unpausing closes the window
            // before clearing the flag.
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelPause", false);
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = true;
            SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PauseSFX();
        }
        else
        {
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelPause", false);
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        }
    }
    public void Pause(bool sfxClick)
    {
        SetPause(true, sfxClick);
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PauseSFX();
    }

    public void Unpause(bool sfxClick)
    {
        SetPause(false, sfxClick);
        // Sound effects are resumed only here, after the pause window has been closed.
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.ResumeSFX();
    }

    public void OpenMainMenu()
    {
        LocalSingletonBehaviour<LevelInitManager>.I.OpenMainMenu();
    }
}
