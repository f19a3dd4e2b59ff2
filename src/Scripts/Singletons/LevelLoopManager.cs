/*
 * Runs the timed play loop of one level and settles its result. DoInit stores the level and starts
 * GameCycle. Each frame, GameCycle advances level time and feeds clients through CustomerManager
 * until no clients remain and the tables are empty. It then banks earnings, posts achievements,
 * saves a DumpLevel and shows the finish panel. MoneyLevel holds the running score; its setter
 * plays goal and expert sounds and broadcasts every change. Public flags, all set true in DoAwake,
 * let other code lock the clock, close orders or hold back the end. IsPause also drives
 * Time.timeScale and the effect camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Audio;
using UnityEngine;

public class LevelLoopManager : LocalSingletonBehaviour<LevelLoopManager>
{
    /// <summary>
    /// Assigned only in DoInit. Until then it is null, which the MoneyLevel setter checks before
    /// comparing against Goal and Expert.
    /// </summary>
    private Level Level;

    // Time of level
    // Level end when level time > Level Time
    private float timeLevel;

    public float TimeLevel
    {
        get { return timeLevel; }
        set { timeLevel = value; }
    }

    /// <summary>
    /// Found by name in DoAwake and switched off while the game is paused.
    /// </summary>
    private GameObject _effectCamera;

    private bool isPause;

    public bool IsPause
    {
        get { return isPause; }
        // A timeScale of 0 also stops Time.deltaTime from advancing TimeLevel and stalls
        // scaled-time waits such as WaitForSeconds.
        set
        {
            isPause = value;
            if (value)
            {
                _effectCamera.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                _effectCamera.SetActive(true);
                Time.timeScale = 1;
            }
        }
    }

    [SerializeField] private SpriteProgressBarController clocks;

    /// <summary>
    /// Played only when a finished level reaches the Expert score.
    /// </summary>
    [SerializeField] private ParticleSystem[] expertEffects;

    public SpriteProgressBarController Clocks
    {
        get { return clocks; }
    }

    private int moneyLevel;
    private int localEarnedPiasters;

    /// <summary>
    /// Starts as an empty lambda, so the setter can invoke it without a null check.
    /// </summary>
    public Action<int> OnLocalEarnedPiastersChanged = (i) => { };

    public int LocalEarnedPiasters
    {
        get { return localEarnedPiasters; }
        set
        {
            localEarnedPiasters = value;
            OnLocalEarnedPiastersChanged(value);
        }
    }

    public int MoneyLevel
    {
        get { return moneyLevel; }
        // Each sound plays at most once per instance, because its flag is only ever set. For
        // example, with Goal 100 and Expert 200, a score of 150 plays the goal sound and a later
        // 250 plays the expert sound. A jump straight from 50 to 250 plays only the expert sound.
        set
        {
            moneyLevel = value;
            if (Level != null)
            {
                if (value >= Level.Goal && value < Level.Expert)
                {
                    if (!goalSfxPlayed)
                    {
                        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("complete_goal"));
                        goalSfxPlayed = true;
                    }
                }
                else if (value >= Level.Expert)
                {
                    if (!expertSfxPlayed)
                    {
                        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("complete_expert"));
                        expertSfxPlayed = true;
                    }
                }
            }
            Debug.Log("OnMoneyCountChanged");
            // Both notifications are posted on every assignment, including the reset to 0 in
            // DoInit and while Level is still null.
            NotificationCenter.DefaultCenter().PostNotification(this, "EarnTask", moneyLevel);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnMoneyCountChanged", value);
        }
    }

    // Is open or close order
    public bool OrderIsOpen { get; set; }

    // Is level time going to end
    public bool TimerIsUnlock { get; set; }

    // Is can end Level in current time ( WORLD BLOCK )
    public bool CanEnd { get; set; }

    public bool CanClientLeave { get; set; }

    // Is can drop taked product (WORLD BLOCK)
    public bool CanDropTakedInFly { get; set; }

    // Can player take loot (WORLD BLOCK)
    public bool CanTakeLoot { get; set; }

    /// <summary>
    /// Every gameplay flag starts permissive; other code switches individual flags off to lock
    /// parts of the level.
    /// </summary>
    public override void DoAwake()
    {
        base.DoAwake();

        OrderIsOpen = true;
        TimerIsUnlock = true;
        CanDropTakedInFly = true;
        CanEnd = true;
        CanClientLeave = true;
        CanTakeLoot = true;
        _effectCamera = GameObject.Find("EffectCamera");
    }

    public void DoInit(Level Level)
    {
        // Stops the previous cycle so that only one GameCycle advances time for the new level.
        if (coroutineGameCycle != null)
        {
            StopCoroutine(coroutineGameCycle);
        }

        // Level must be assigned before the achievement infos below, because GetCurrentLevel
        // returns this field.
        this.Level = Level;
        MoneyLevel = 0;
        TimeLevel = 0;

        coroutineGameCycle = GameCycle();
        StartCoroutine(coroutineGameCycle);
        achievmentInfoLevels = new AchievmentInfo("passlevels", GetCurrentLevel().Number);
        achievmentInfoTasks = new AchievmentInfo("passtasks", GetCurrentLevel().Number);
    }

    public void StopGameCycle()
    {
        // This stops every coroutine on this behaviour, including GameCycle.
        StopAllCoroutines();
    }

    private AchievmentInfo achievmentInfoLevels;
    private AchievmentInfo achievmentInfoTasks;
    public bool GameCycleStarted = false;

    private IEnumerator GameCycle()
    {
        GameCycleStarted = true;
        NotificationCenter.DefaultCenter().PostNotification(this, "OnLevelStart", Level.Number);

        // Runs while clients are still due or any table is still occupied; it ends only when both
        // are done.
        while (LocalSingletonBehaviour<CustomerManager>.I.RemainedClients() > 0 ||
            !LocalSingletonBehaviour<CustomerManager>.I.AreTablesEmpty())
        {
            // Each wait yields a frame without adding time, so a locked timer or a pause freezes
            // the level clock.
            while (!TimerIsUnlock)
                yield return null;

            while (IsPause)
                yield return null;

            // While CanEnd is false, time stops growing once it reaches 95% of the level time,
            // floored. For example, Time 120 gives a cap of 114. The check comes before the add,
            // so the value can pass the cap by one frame's delta.
            if (!CanEnd)
            {
                if (TimeLevel < Mathf.FloorToInt(Level.Time * 0.95f))
                    TimeLevel += Time.deltaTime;
            }
            else
            {
                TimeLevel += Time.deltaTime;
            }

            // add client to queue
            if (OrderIsOpen)
            {
                // Both calls receive the elapsed level time, so client arrival depends on
                // TimeLevel and not on real time.
                LocalSingletonBehaviour<CustomerManager>.I.AddClientInQueue(TimeLevel);
                // activate client who came
                LocalSingletonBehaviour<CustomerManager>.I.ActivateClient(TimeLevel);
            }

            yield return null;
        }

        while (LocalSingletonBehaviour<CustomerManager>.I.AreTablesEmpty())
            yield return null;

        LocalSingletonBehaviour<EffectsManager>.I.ShowAchievments();

        yield return new WaitForSeconds(0.1f);

        // The result is settled only after the achievement effects have finished.
        while (LocalSingletonBehaviour<EffectsManager>.I.EffectsIsExist(true))
            yield return null;

        NotificationCenter.DefaultCenter().PostNotification(this, "NotToMissTask", true);

        // Reaching Goal counts as success. On failure, earnings are not banked and no dump is
        // saved.
        if (MoneyLevel >= GetCurrentLevel().Goal)
        {
            // Moves this level's earned piasters into the saved total. The local count is then
            // zeroed through its setter, which fires the change callback with 0.
            UserData.I.Piasters += LocalEarnedPiasters;
            LocalEarnedPiasters = 0;
            UserData.I.SavePiasters();

            AchievmentHandlerWorlds();

            if (MoneyLevel >= GetCurrentLevel().Expert)
            {
                foreach (var effect in expertEffects)
                {
                    effect.Play();
                }
                // Gives the expert particle effects time to play before the level achievement is
                // posted.
                yield return new WaitForSeconds(2f);

                achievmentInfoLevels.DeltaProgress = Level.Number;
                AchievmentHandlerLevels();
            }

            var tasks = LocalSingletonBehaviour<BonusTaskManager>.I.GetDoneTasks();
            int numberOfTasksPlayerDo = tasks.Count;

            // The task achievement is posted only when the number of completed tasks equals the
            // total task count.
            if (numberOfTasksPlayerDo.Equals(LocalSingletonBehaviour<BonusTaskManager>.I.CountTasks))
            {
                AchievmentHandlerTasks();
            }

            // The saved record holds the level number, the final score and the completed tasks.
            CurrentDump = new DumpLevel();
            var curLevel = GetCurrentLevel();
            CurrentDump.Number = curLevel.Number;
            CurrentDump.Scores = MoneyLevel;
            CurrentDump.ProgressTasks = tasks;

            UserData.I.SaveDump(CurrentDump);
        }
        else
        {
            AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("time_is_up"));
        }

        yield return new WaitForSeconds(0.3f);
        // With the survey setting on, level 16 opens the meta map with the demo window and
        // returns, skipping the finish panel.
        if (ProjectSettings.I.isLORVOZA_Survey)
            switch (Level.Number)
            {
                case 16:
                    TransitionManager.I.MustOpenDemoWindow = true;
                    TransitionManager.I.LoadMetaMap(true);
                    yield break;
            }

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelFinish();
    }

    public void AchievmentHandlerLevels()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfoLevels);
    }

    public void AchievmentHandlerTasks()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfoTasks);
    }

    public void AchievmentHandlerWorlds()
    {
        // Only levels 20, 40 and 60 post a world achievement, numbered 1 to 3; any other level
        // posts nothing.
        switch(GetCurrentLevel().Number)
        {
            case 20:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld1", 1));
                break;
            case 40:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld2", 2));
                break;
            case 60:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld3", 3));
                break;
        }
    }

    public Level GetCurrentLevel()
    {
        return Level;
    }

    // Actually when user switch windows (ALT + TAB)
    private void OnApplicationFocus(bool focus)
    {
        // Focus changes outside a game scene are ignored.
        if (!TransitionManager.I.CurrentSceneIsGame())
            return;

        if (!focus)
        {
            if (!IsPause)
            {
                if (!LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishExpert") 
                    && !LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishGoal")
                    && !LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishFail"))
                {
                    LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelStart");
                }

                return;
            }

            return;
        }

        // When focus returns while the level is paused, sound effects are paused as well.
        if (isPause)
        {
            AudioManager.Instance.PauseSFX();
        }
    }

    public bool CanClosePanelBuy = true;

    /// <summary>
    /// Replaced only when GameCycle finishes a level at or above Goal.
    /// </summary>
    public DumpLevel CurrentDump;

    /// <summary>
    /// Keeps the running GameCycle enumerator so that DoInit can stop it before starting a new one.
    /// </summary>
    private IEnumerator coroutineGameCycle;

    private bool goalSfxPlayed;
    private bool expertSfxPlayed;
}
