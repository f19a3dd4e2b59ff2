/*
 * Sets up a gameplay scene and drives every transition out of it. Start covers the screen and runs
 * DoStart, which waits frame by frame for each scene and global singleton to exist, initialises
 * them in a fixed order, and loads the level chosen by TransitionManager.TargetLevel; Start then
 * plays the fade-out effect. Replay, Continue and OpenMainMenu each start a coroutine that plays
 * the fade-in effect, stops music and hands off to TransitionManager. The shared transit flag lets
 * only one of these transitions start, and it blocks them all until scene setup has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class LevelInitManager : LocalSingletonBehaviour<LevelInitManager>
{
    [SerializeField] private LevelLoopManager levelLoopManager;
    [SerializeField] private EffectsManager effectsManager;

    public CharacterSpriteController CharacterSpriteController;

    public DogController DogController;

    [SerializeField] private IngredientsTableController ingredientsTable;
    [SerializeField] private AdditionalTableController additionalTable;

    /// <summary>
    /// Assigned in DoStart from TransitionManager.TargetLevel. Continue, StartLevel and
    /// RestartLevel read its Number, so they depend on DoStart having run.
    /// </summary>
    public Level CurrentLevel;

    /// <summary>
    /// FormerlySerializedAs lets values serialized under the name CurrentWorld load into this
    /// field.
    /// </summary>
    [FormerlySerializedAs("CurrentWorld")] public Worlds currentWorld;

    /// <summary>
    /// True while the scene is setting up or a transition is running. The transition coroutines set
    /// it and never clear it, so after the first one starts, later button presses on this instance
    /// do nothing.
    /// </summary>
    private bool transit;

    public void Replay()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        StartCoroutine(RestartLevel());
    }

    public void Continue()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));

        // Special COMICS locations :)
        if (CurrentLevel.Number.Equals(20)) { TransitionManager.I.LoadComics(4); return; }
        if (CurrentLevel.Number.Equals(40)) { TransitionManager.I.LoadComics(6); return; }
        if (CurrentLevel.Number.Equals(60)) { TransitionManager.I.LoadComics(8); return; }
        if (CurrentLevel.Number.Equals(70)) { TransitionManager.I.LoadComics(10); return; }

        // Only levels other than 20, 40, 60 and 70 reach this line, because those four return
        // after opening a comics scene. For example, finishing level 40 calls LoadComics(6)
        // instead of NextLevel.
        StartCoroutine(NextLevel());
    }

    public void StartLevel(int number)
    {
        // load dump level
        DumpLevel currentDump = UserData.I.GetDumpLevel(number - 1);

        // DoStart reads TargetLevel to choose both the level to load and the world number.
        TransitionManager.I.TargetLevel = number;

        TransitionManager.I.LoadShop(number, true, CurrentLevel.Number);
    }

    public void OpenMainMenu()
    {
        StartCoroutine(CoroutineOpenMainMenu());
    }

    private IEnumerator NextLevel()
    {
        // A repeated click while a transition is under way exits here, so only one scene load is
        // requested.
        if (transit) yield break;
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        // The load waits until the fade effect ends, so the scene switch happens behind the
        // covered screen.
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();

        StopAllMusic();
        GC.Collect();

        // Moves on when the next level exists; otherwise the current level is loaded again. For
        // example, on level 12 with no level 13 defined, StartLevel(12) runs.
        if (GlobalSingletonBehaviour<LevelsData>.I.IsExist(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number + 1))
        {
            StartLevel(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number + 1);
        }
        else
        {
            StartLevel(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number);
        }
    }

    private IEnumerator CoroutineOpenMainMenu()
    {
        if (transit) yield break;
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();

        GC.Collect();
        TransitionManager.I.LoadMainMenu(true);
    }

    private IEnumerator RestartLevel()
    {
        if (transit) yield break;
        transit = true;
        // The IsPause setter puts Time.timeScale back to 1. Because timeScale is global, a restart
        // from the pause menu would otherwise carry the frozen time into the fade and the next
        // scene.
        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();

        StopAllMusic();
        GC.Collect();

        TransitionManager.I.LoadShop(CurrentLevel.Number, false);
    }

    private IEnumerator PreStartLevel(Level level)
    {
        // Bonus tasks and tables come from the level data first, so RemainedClients reflects this
        // level when the clocks read it.
        LocalSingletonBehaviour<BonusTaskManager>.I.DoInit(level.BonusTasks);
        LocalSingletonBehaviour<CustomerManager>.I.CheckTables(level.Tables);

        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());

        var panelStart = (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelStart").GetComponent<UIPanelStart>());
        panelStart.Init(level);
        // WaitForSeconds counts scaled time, so this delay does not finish while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(0.5f);
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelStart", false, true, false);
    }

    // Use this for initialization
    private IEnumerator Start()
    {
        // Blocks Replay, Continue and OpenMainMenu until setup and the fade-out are complete.
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
        // Waits for the whole DoStart sequence before the screen is revealed.
        yield return StartCoroutine(DoStart());
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
        transit = false;
    }

    private IEnumerator DoStart()
    {
        while (GlobalSingletonBehaviour<ConfigsData>.I == null) yield return null;
        GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();

        while (GlobalSingletonBehaviour<LevelsData>.I == null) yield return null;
        GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();

        while (GlobalSingletonBehaviour<UserData>.I == null) yield return null;

        // UserData is initialised with the "default" profile only when no profile name is set;
        // otherwise it is left as it is here.
        if (string.IsNullOrEmpty(Cyvatix.Profiles.ProfilesManager.Instance.CurrentProfileName))
            GlobalSingletonBehaviour<UserData>.I.DoInit("default");

        while (LocalSingletonBehaviour<ResourcesManager>.I == null) yield return null;
        LocalSingletonBehaviour<ResourcesManager>.I.DoInit();

        while (LocalSingletonBehaviour<InventoryManager>.I == null) yield return null;

        while (LocalSingletonBehaviour<OrdersManager>.I == null) yield return null;
        LocalSingletonBehaviour<OrdersManager>.I.DoInit();

        while (LocalSingletonBehaviour<UIManagerGame>.I == null) yield return null;
        LocalSingletonBehaviour<UIManagerGame>.I.DoInit();

        while (LocalSingletonBehaviour<UpgradesManager>.I == null) yield return null;
        while (LocalSingletonBehaviour<EnvironmentManager>.I == null) yield return null;
        while (LocalSingletonBehaviour<CustomerManager>.I == null) yield return null;
        while (TransitionManager.I == null) yield return null;
        while (LocalSingletonBehaviour<BonusTaskManager>.I == null) yield return null;
        while (LocalSingletonBehaviour<AchievementManager>.I == null) yield return null;

        LocalSingletonBehaviour<AchievementManager>.I.DoInit();

        // A TargetLevel of 0 means no level was requested, so level 1 is loaded.
        if (!TransitionManager.I.TargetLevel.Equals(0))
        {
            CurrentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(TransitionManager.I.TargetLevel);
        }
        else
        {
            CurrentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(1);
        }

        while (LocalSingletonBehaviour<TutorialManager>.I == null) yield return null;

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.SetTargetLevel(CurrentLevel.Goal);
        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.SetDayNumber(CurrentLevel.Number);

        // Goes through the LevelLoopManager setter, which also posts the money notifications.
        levelLoopManager.MoneyLevel = 0;

        GlobalSingletonBehaviour<UserData>.I.LoadPiasters();

        // Defining current world
        int worldnum = TransitionManager.I.GetWorldNum(TransitionManager.I.TargetLevel);

        // The world number from TargetLevel is cast straight to the Worlds enum, so the enum
        // values must match the numbers GetWorldNum returns.
        currentWorld = (Worlds)worldnum;

        // Upgrades and environment both take the final upgrades for the scene's world, while the
        // environment also receives the world number.
        LocalSingletonBehaviour<UpgradesManager>.I.DoInit(
            GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(TransitionManager.I.GetCurrentSceneWorld()),
            false
        );

        LocalSingletonBehaviour<EnvironmentManager>.I.DoInit(
            worldnum,
            GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(TransitionManager.I.GetCurrentSceneWorld())
        );

        // The first three worlds pass their own enum value to the inventory; every other world
        // passes 4.
        if (currentWorld == Worlds.World01 || currentWorld == Worlds.World02 || currentWorld == Worlds.World03)
        {
            LocalSingletonBehaviour<InventoryManager>.I.Init((int)currentWorld);
        }
        else
        {
            LocalSingletonBehaviour<InventoryManager>.I.Init(4); // for all locations after 1, 2 and 3
        }

        ingredientsTable.Init();
        additionalTable.Init();

        // Started as a separate coroutine and not awaited, so DoStart keeps going while the start
        // panel waits its 0.5 s before opening.
        StartCoroutine(PreStartLevel(CurrentLevel));
        effectsManager.StartFadeOut();

        // For an int, "f0" yields plain digits; for example, level 12 gives "12".
        LocalSingletonBehaviour<TutorialManager>.I.DoInit(CurrentLevel.Number.ToString("f0"));
        string result = "";
        // Joins every digit in the active scene's name into one string. For example, a scene named
        // "Game04" gives "04", which converts to 4, and the tutorial is skipped for that scene
        // number.
        string currentSceneName = SceneManager.GetActiveScene().name;
        for (int i = 0; i < currentSceneName.Length; i++)
        {
            if (char.IsDigit(currentSceneName[i]))
            {
                result += currentSceneName[i];
            }
        }
        if (Convert.ToInt32(result) != 4)
        {
            LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        }
        // The music key is built from the world number padded to two digits; for example, world 2
        // plays "world02".
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetMusic($"world{(worldnum):00}"), AudioManager.TypesAudioSource.Music, true);

        LocalSingletonBehaviour<ResourcesManager>.I.LoadAllAnimatorsToCache();
    }

    /// <summary>
    /// Stops every known track by name, so whichever one is playing does not continue into the next
    /// scene.
    /// </summary>
    private void StopAllMusic()
    {
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("world01"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("world02"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("world03"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("world04"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("CollectorWorld01"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("CollectorWorld02"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("CollectorWorld03"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("shop"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("mainmenu"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("minigame"));
        AudioManager.Instance.StopSound(ResourcesManager.I.GetMusic("comics"));
    }
}
