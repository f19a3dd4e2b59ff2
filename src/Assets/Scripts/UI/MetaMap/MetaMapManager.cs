/*
 * Drives the level map. Start fades the scene in while DoStart waits for the global config, user
 * and level data, loads them, and unlocks each world's level buttons in order from the saved
 * results. The result then picks the level to highlight and decides whether the collector map
 * button is enabled. Play, BackToMainMenu and OpenStandartMap each fade out and leave the scene.
 * They share the transit flag, so no second transition can start while a fade is running or after
 * a transition has begun.
 */
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using Cyvatix.Profiles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MetaMapManager : LocalSingletonBehaviour<MetaMapManager>
{
    /// <summary>
    /// Each array is indexed from 0 within its world; SetSelectionTemp maps overall progress onto
    /// them with offsets of 0, 20 and 40.
    /// </summary>
    [SerializeField] UILevelButton[] world01_levels;
    [SerializeField] UILevelButton[] world02_levels;
    [SerializeField] UILevelButton[] world03_levels;

    public UILevelSelection UILevelFlag;

    [SerializeField] Button collectorMapButton;
    Image image_Coll_Butt;
    /// <summary>
    /// True while the opening fade runs and from the moment a leaving transition starts. Every
    /// scene-leaving coroutine checks this flag first and does nothing while it is set.
    /// </summary>
    bool transit;
    int saveSetSelect;

    [Header("Колекционные уровни")]
    [SerializeField] RectTransform coll_MetaMap;
    MetamapCollectorManager metamapCollectorManager;

    IEnumerator Start()
    {
        collectorMapButton.gameObject.SetActive(true);
        collectorMapButton.transition = Selectable.Transition.None;
        image_Coll_Butt = collectorMapButton.GetComponent<Image>();
        // The collector button starts grey with no transition effect and no click listener;
        // SetSelectionTemp enables it only after enough progress.
        image_Coll_Butt.color = Color.gray;

        transit = true;
        LocalSingletonBehaviour<AchievementManager>.I.DoInit();
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
        // DoStart runs as its own coroutine and is not awaited, so data loading and the fade-in
        // overlap.
        StartCoroutine(DoStart());
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        // Clearing the flag after the fade is what lets the leaving buttons work.
        transit = false;
    }
    IEnumerator DoStart()
    {
        // Polls once per frame until all three global data singletons exist, because everything
        // below reads from them.
        while (GlobalSingletonBehaviour<ConfigsData>.I == null || GlobalSingletonBehaviour<UserData>.I == null || GlobalSingletonBehaviour<LevelsData>.I == null)
        {
            yield return null;
        }
        GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();
        // With no current profile name, user data is initialised under a "default" profile before
        // the dumps are read.
        if (string.IsNullOrEmpty(ProfilesManager.Instance.CurrentProfileName))
        {
            GlobalSingletonBehaviour<UserData>.I.DoInit("default");
        }
        GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();
        GlobalSingletonBehaviour<UserData>.I.LoadDumps();
        DumpLevel[] dumps = GlobalSingletonBehaviour<UserData>.I.LoadedDumps;
        // Buttons are only initialised on the "metaMap" scene, but the highlight below is still
        // set in any scene using this manager.
        if (SceneManager.GetActiveScene().name == "metaMap")
        {
            // Unlocking is chained across worlds. World 1 starts unlocked, and each later world
            // starts unlocked only if the last button of the previous world ended with a passed
            // level.
            bool isPassed = InitLevels(world01_levels, dumps, Worlds.World01, true);
            isPassed = InitLevels(world02_levels, dumps, Worlds.World02, isPassed);
            InitLevels(world03_levels, dumps, Worlds.World03, isPassed);
        }

        // The highlight must come after InitLevels, because it relies on the buttons' level info
        // that Init sets.
        SetSelectionTemp(dumps);

        if (!SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), AudioManager.TypesAudioSource.Music, true);
        }
        if (GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow)
        {
            OpenDemoWindow();
        }
    }
    public void SetSelectionTemp(DumpLevel[] dumps)
    {
        // The result is the index of the first unpassed dump, or the last index when all are
        // passed. With the survey setting, a result of 16 or more is capped at 15.
        int levelPassed = GetLastPassedLevel(dumps);
        if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey)
        {
            if (levelPassed >= 16)
            {
                levelPassed = 15;
            }
        }
        // The index is converted to a 1-based level number to pick the world. Within that world,
        // the offset is subtracted to index its array, e.g. 23 in world 2 selects
        // world02_levels[3].
        switch (GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(levelPassed + 1))
        {
            // Выбор битого проходимого уровня
            case 1:
                world01_levels[levelPassed].SendSetSelection();
                break;
            case 2:
                world02_levels[levelPassed - 20].SendSetSelection();
                break;
            case 3:
                world03_levels[levelPassed - 40].SendSetSelection();
                break;
        }

        // From 60 onward, the collector map button is enabled with a click handler and animated
        // transitions, and the highlight moves to world03_levels[19].
        if (levelPassed >= 60)
        {
            image_Coll_Butt.color = Color.white;
            collectorMapButton.onClick.AddListener(OpenCollectorMap);
            collectorMapButton.transition = Selectable.Transition.Animation;
            collectorMapButton.interactable = true;
            world03_levels[19].SendSetSelection();
        }
    }
    void OpenDemoWindow()
    {
        RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelDemo", false, true);
        // The flag is cleared so the demo window is shown once per request.
        GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow = false;
    }


    /// <summary>
    /// Walks the dumps in order and stops at the first one not passed; empty input gives 0. E.g.
    /// passed, passed, failed gives 2, and three passed dumps also give 2.
    /// </summary>
    public int GetLastPassedLevel(DumpLevel[] dumps)
    {
        int lastPassed = 0;
        for (int i = 0; i < dumps.Length; i++)
        {
            lastPassed = i;
            if (!CheckLevelPassed(dumps[i]))
            {
                break;
            }
        }
        return lastPassed;
    }


    /// <summary>
    /// A null dump counts as not passed. Otherwise the saved score must reach the level's Goal from
    /// LevelsData.
    /// </summary>
    bool CheckLevelPassed(DumpLevel dump)
    {
        if (dump == null)
        {
            return false;
        }
        if (dump != null)
        {
            if (dump.Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(dump.Number).Goal)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The isPassed argument tells whether the level before this array's first button was passed.
    /// Each button is initialised with the result of the button before it, and the method returns
    /// the state after its last button; a null array returns false.
    /// </summary>
    bool InitLevels(UILevelButton[] levels, DumpLevel[] dumps, Worlds world, bool isPassed)
    {
        if (levels == null)
        {
            return false;
        }
        bool localIsPassed = isPassed;
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].LevelExist(i, world))
            {
                // Each button gets the previous level's pass state and its own dump, looked up by
                // its level number; GetDump returns null for a level never played.
                levels[i].Init(localIsPassed, GetDump(levels[i].numberLevel, dumps));
                if (levels[i].levelInfo.IsPassed())
                {
                    // In survey mode, passing level 16 is a stop: that button is highlighted and
                    // the next level stays locked. Levels above 16 never unlock the one after
                    // them.
                    if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey)
                    {
                        if (levels[i].numberLevel.Equals(16))
                        {
                            localIsPassed = false;
                            levels[i].SendSetSelection();
                        }
                        else
                        {
                            localIsPassed = levels[i].numberLevel < 16;
                        }
                    }
                    else
                    {
                        localIsPassed = true;
                    }
                }
                else
                {
                    localIsPassed = false;
                }
            }
            else
            {
                // A slot with no level behind it is hidden and also locks every slot after it.
                levels[i].gameObject.SetActive(false);
                localIsPassed = false;
            }
        }
        return localIsPassed;
    }
    /// <summary>
    /// Returns null when the index is out of range for that world's array, or for any other world.
    /// </summary>
    public UILevelButton GetLevelButton(int index, Worlds world)
    {
        switch (world)
        {
            case Worlds.World01:
                if (index >= 0 && index < world01_levels.Length)
                {
                    return world01_levels[index];
                }
                return null;
            case Worlds.World02:
                if (index >= 0 && index < world02_levels.Length)
                {
                    return world02_levels[index];
                }
                return null;
            case Worlds.World03:
                if (index >= 0 && index < world03_levels.Length)
                {
                    return world03_levels[index];
                }
                return null;
        }
        return null;
    }
    public void BackToMainMenu()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        StartCoroutine(IEnumeratorOpenMainMenu());
    }


    public void Play()
    {
        StartCoroutine(IEPlay());
    }

    public void OpenCollectorMap()
    {
        // The collector manager component is looked up once and cached.
        if (metamapCollectorManager == null)
        {
            metamapCollectorManager = coll_MetaMap.GetComponent<MetamapCollectorManager>();
        }
        if (!coll_MetaMap.gameObject.activeInHierarchy)
        {
            coll_MetaMap.gameObject.SetActive(true);
            collectorMapButton.onClick.RemoveAllListeners();
            // While the collector map is open, the same button is rewired to close it; the map
            // manager is passed so the close handler can act on it.
            collectorMapButton.onClick.AddListener(() => metamapCollectorManager.Close_Coll_MetaMap(collectorMapButton, this));
        }

    }
    public void OpenStandartMap()
    {
        StartCoroutine(StandartMap());
    }

    IEnumerator StandartMap()
    {
        if (transit)
        {
            yield break;
        }
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        // transit is never cleared here, because the scene is replaced once the fade ends.
        SceneManager.LoadScene("metaMap");
    }

    /// <summary>
    /// Stops the menu music if it is playing, then fades out and loads the shop for the level
    /// currently held by UILevelFlag.
    /// </summary>
    IEnumerator IEPlay()
    {
        if (transit)
        {
            yield break;
        }
        transit = true;
        if (SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")))
        {
            SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
        }
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(UILevelFlag.TargetLevel, true);
    }
    /// <summary>
    /// Linear search by level number; returns null when no dump has that number.
    /// </summary>
    public DumpLevel GetDump(int numberLevel, DumpLevel[] dumps)
    {
        for (int i = 0; i < dumps.Length; i++)
        {
            if (dumps[i].Number.Equals(numberLevel))
            {
                return dumps[i];
            }
        }
        return null;
    }
    IEnumerator IEnumeratorOpenMainMenu()
    {
        if (transit)
        {
            yield break;
        }
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu(true);
    }
}
