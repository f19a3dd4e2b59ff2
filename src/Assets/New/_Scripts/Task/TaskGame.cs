/*
 * Tracks one task's progress toward a target fixed at construction. Setting Progress clamps it and
 * re-evaluates the task. The first time progress reaches the target in the IsProgress state, the
 * task becomes IsDone; unless DoneInStart is set, that also plays a sound, posts "TaskWasComplete"
 * and adds 5 to local earnings. The status panel is refreshed on each evaluation while the task is
 * still in progress.
 */
using System;
using UnityEngine;

public class TaskGame
{
    public string KeyTask { get; set; }
    public bool TaskIsDoneBefore { get; set; }

    private StateTask currentState;
    private int progress;
    private int target;
    private int id;
    private string messageTask;
    private string progressMessageTask;

    public string ProgressMessageTask
    {
        get { return progressMessageTask; }
        set
        {
            progressMessageTask = value;
        }
    }

    public string MessageTask
    {
        get { return messageTask; }
        set
        {
            messageTask = value;
        }
    }

    public int ID
    {
        get { return id; }
        set
        {
            id = value;
        }
    }

    public StateTask CurrentState
    {
        get { return currentState; }
        set
        {
            currentState = value;
        }
    }

    public int Progress
    {
        get { return progress; }
        set
        {
            // The current value is the lower bound, so progress never decreases or exceeds Target.
            // For example, with progress 2 and target 5, setting 1 keeps 2 and setting 7 gives 5.
            progress = Mathf.Clamp(value, progress, Target);
            CheckTask();
        }
    }

    public int Target
    {
        get { return target; }
        private set
        {
            target = value;
        }
    }

    public bool DoneInStart { get; set; }

    public void Init(int ID, string MessageTask, string ProgressMessageTask)
    {
        this.ID = ID;
        this.MessageTask = MessageTask;
        this.ProgressMessageTask = ProgressMessageTask;
    }

    public TaskGame(int target)
    {
        Target = target;
    }

    private void CheckTask()
    {
        // Finished or failed tasks return early, so the reward and sound happen at most once and
        // the panel is not refreshed.
        if (CurrentState == StateTask.IsDone || CurrentState == StateTask.IsFail)
            return;

        if (Progress >= Target)
        {
            CurrentState = StateTask.IsDone;

            if (!DoneInStart)
            {
                Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_task"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
                NotificationCenter.DefaultCenter().PostNotification(null, "TaskWasComplete");
                LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters += 5;
            }
        }
        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
    }

    /// <summary>
    /// DoneInStart is set before Progress so that CheckTask sees it; passing true completes the
    /// task without the sound, notification or reward.
    /// </summary>
    public void CompleteTask(bool doneInStart = false)
    {
        DoneInStart = doneInStart;
        Progress = Target;
        // Forces IsDone even for a failed task, where CheckTask returned early.
        CurrentState = StateTask.IsDone;
    }

    public enum StateTask
    {
        IsProgress, IsDone, IsFail
    }
}
