/*
 * LevelInfo pairs a level's static definition (goal, expert score, bonus tasks) with the player's
 * saved dump, and answers pass and task-completion questions. UILevelSelection is the map marker
 * that responds to the "SetSelection" notification. It moves onto the sending level button and
 * builds up to two bonus-task entries from the level and dump. It then fills and opens the
 * "PanelStart" window through UIPanelLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo
{
    public Level Level;
    public DumpLevel DumpLevel;
    public LevelInfo()
    {
    }


    public LevelInfo(Level level, DumpLevel dumpLevel)
    {
        Level = level;
        DumpLevel = dumpLevel;
    }


    /// <summary>
    /// Passed means both parts are present and the saved score reaches Goal; a missing level or
    /// dump counts as not passed.
    /// </summary>
    public bool IsPassed()
    {
        if (DumpLevel != null && Level != null)
        {
            if (DumpLevel.Scores < Level.Goal)
            {
                return false;
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns -1 when either part is missing, 2 at or above Expert, 1 at or above Goal, and 0
    /// otherwise. E.g. Goal 100, Expert 200 and score 150 gives 1.
    /// </summary>
    public int GetLevelPassed()
    {
        if (Level == null || DumpLevel == null)
        {
            return -1;
        }

        if (DumpLevel != null)
        {
            if (DumpLevel.Scores >= Level.Expert)
            {
                return 2;
            }
            if (DumpLevel.Scores >= Level.Goal)
            {
                return 1;
            }
            return 0;
        }
        return -1;
    }


    /// <summary>
    /// A level with no bonus tasks counts as fully done. Otherwise the method counts the true
    /// entries in the saved progress and compares that count with the number of bonus tasks. E.g.
    /// two tasks with progress {a: true, b: false} gives 1 of 2, so false.
    /// </summary>
    public bool AllTasksDone()
    {
        if (Level.BonusTasks.Count.Equals(0))
        {
            return true;
        }

        if (DumpLevel.ProgressTasks.Count.Equals(0))
        {
            return false;
        }

        int count = 0;
        foreach (string task in DumpLevel.ProgressTasks.Keys)
        {
            if (DumpLevel.ProgressTasks[task])
            {
                count++;
            }
        }

        if (count.Equals(Level.BonusTasks.Count))
        {
            return true;
        }
        return false;
    }
}


public class UILevelSelection : MonoBehaviour
{
    [SerializeField] ParticleSystem burst;


    /// <summary>
    /// TargetLevel, LevelInfo and LevelButton describe the last selected level; MetaMapManager and
    /// UIPanelLevel read them when starting play or drawing task state.
    /// </summary>
    public int TargetLevel
    {
        get;
        set;
    }


    public LevelInfo LevelInfo
    {
        get;
        set;
    }


    public UILevelButton LevelButton
    {
        get;
        set;
    }


    void Awake()
    {
        // Registers for "SetSelection", which invokes the matching method below by name.
        NotificationCenter.DefaultCenter().AddObserver(this, "SetSelection");
    }


    void SetSelection(Notification notification)
    {
        // Stopping and clearing before Play restarts the burst at the new spot, even if it was
        // still playing.
        burst.Stop();
        burst.Clear();
        burst.Play();
        // The sender is expected to be the level button being selected; its position, number and
        // info are copied here.
        UILevelButton button = notification.sender as UILevelButton;
        LevelButton = button;
        transform.position = button.GetComponent<RectTransform>().position;
        TargetLevel = button.numberLevel;
        LevelInfo = button.levelInfo;
        List<TaskGame> objectTasks = new List<TaskGame>();
        foreach (string keyTask in LevelInfo.Level.BonusTasks.Keys)
        {
            TaskGame task = new TaskGame(LevelInfo.Level.BonusTasks[keyTask]);
            // The localized text for the task key is used as a format string, with the task's
            // value inserted, e.g. a "{0}" in the text becomes that value.
            task.MessageTask = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(keyTask), LevelInfo.Level.BonusTasks[keyTask]);
            task.KeyTask = keyTask;
            objectTasks.Add(task);
        }
        TaskGame task1 = null;
        TaskGame task2 = null;
        // Only the first two tasks in the dictionary's enumeration order are shown. A task is
        // marked done only when the dump has its key set to true; a missing dump or key leaves the
        // default state.
        if (objectTasks.Count >= 2)
        {
            task1 = objectTasks[0];
            task2 = objectTasks[1];
            if (LevelInfo.DumpLevel != null)
            {
                if (LevelInfo.DumpLevel.ProgressTasks.ContainsKey(task1.KeyTask))
                {
                    if (LevelInfo.DumpLevel.ProgressTasks[task1.KeyTask])
                    {
                        task1.CurrentState = TaskGame.StateTask.IsDone;
                    }
                }
                if (LevelInfo.DumpLevel.ProgressTasks.ContainsKey(task2.KeyTask))
                {
                    if (LevelInfo.DumpLevel.ProgressTasks[task2.KeyTask])
                    {
                        task2.CurrentState = TaskGame.StateTask.IsDone;
                    }
                }
            }
        }
        else if (objectTasks.Count >= 1)
        {
            task1 = objectTasks[0];
            if (LevelInfo.DumpLevel != null)
            {
                if (LevelInfo.DumpLevel.ProgressTasks.ContainsKey(task1.KeyTask))
                {
                    if (LevelInfo.DumpLevel.ProgressTasks[task1.KeyTask])
                    {
                        task1.CurrentState = TaskGame.StateTask.IsDone;
                    }
                }
            }
        }
        UIPanelLevel panelLevel = RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelStart").GetComponent<UIPanelLevel>();
        // DoInit must come before Init, because Init builds the texts from the values stored here.
        panelLevel.DoInit(TargetLevel, LevelInfo.Level.Goal, LevelInfo.Level.Expert, LevelInfo.DumpLevel.Scores, task1, task2);
        panelLevel.Init();
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelStart", false, true);
    }
}
