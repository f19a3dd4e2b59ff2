/*
 * Tracks a level's bonus tasks, built from a map of task name to target, and updates their
 * progress from NotificationCenter messages. DoInit creates a TaskGame per entry. It gives each
 * task a sequential ID from 0 in enumeration order and localises its texts through a fixed
 * name-to-key table. It marks tasks already done in the saved level dump and registers this object
 * as observer under the task name. The private handlers below carry the same names as those
 * notifications, so task name, dictionary key and handler name must match. Each handler changes
 * the stored task and then refreshes the status panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusTaskManager : LocalSingletonBehaviour<BonusTaskManager>
{
	/// <summary>
	/// Keyed by task name and filled only by DoInit; it is never cleared, so a second DoInit with
	/// an already present name throws in Add.
	/// </summary>
	private Dictionary<string, TaskGame> tasks = new Dictionary<string, TaskGame>();

	public int CountTasks => tasks.Count;

    /// <summary>
    /// The parameter shadows the field: inside this method "tasks" is the argument and "this.tasks"
    /// is the field.
    /// </summary>
    public void DoInit(Dictionary<string, int> tasks)
	{
		int id = 0;
		int target = 0;
		// Declared outside the loop, so a name matching no case below keeps the previous entry's
		// keys, or empty strings on the first entry.
		string titleKey = string.Empty;
		string progressKey = string.Empty;		
		foreach (string taskName in tasks.Keys)
		{
			target = 0;
			// The key comes from the same dictionary being enumerated, so the lookup always
			// succeeds and target is the entry's value.
			tasks.TryGetValue(taskName, out target);
			TaskGame taskGame = new TaskGame(target);
			switch (taskName)
			{
			case "FireworkTask":
				titleKey = "game_txt_task01_title";
				progressKey = "game_txt_task01_progress";
				break;
			case "SnapshotTask":
				titleKey = "game_txt_task02_title";
				progressKey = "game_txt_task02_progress";
				break;
			case "NotToMissTask":
				titleKey = "game_txt_task03_title";
				progressKey = "game_txt_task03_progress";
				break;
			case "TakeMoneyTask":
				titleKey = "game_txt_task04_title";
				progressKey = "game_txt_task04_progress";
				break;
			case "GiveOrderTask":
				titleKey = "game_txt_task05_title";
				progressKey = "game_txt_task05_progress";
				break;
			case "GiveMenuTask":
				titleKey = "game_txt_task06_title";
				progressKey = "game_txt_task06_progress";
				break;
			case "ServeCustomersTask":
				titleKey = "game_txt_task07_title";
				progressKey = "game_txt_task07_progress";
				break;
			case "EarnTask":
				titleKey = "game_txt_task08_title";
				progressKey = "game_txt_task08_progress";
				break;
			case "GiveMainMenuTask":
				titleKey = "game_txt_task09_title";
				progressKey = "game_txt_task09_progress";
				break;
			case "GiveAdditionalMenuTask":
				titleKey = "game_txt_task10_title";
				progressKey = "game_txt_task10_progress";
				break;
			}
			taskGame.Init(id, GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(titleKey), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(progressKey));
			// Saved state for the current level number; null when nothing has been stored for it.
			DumpLevel dumpLevel = GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number);
			if (dumpLevel != null)
			{
				Dictionary<string, bool> progressTasks = dumpLevel.ProgressTasks;
				foreach (string savedTaskName in progressTasks.Keys)
				{
					// A saved true entry for this name completes the task and flags it as done
					// before, which GetRewardSum uses to leave it out of the reward.
					if (progressTasks[savedTaskName] && savedTaskName == taskName)
					{
						taskGame.CompleteTask(true);
						taskGame.TaskIsDoneBefore = true;
					}
				}
			}
			this.tasks.Add(taskName, taskGame);
			NotificationCenter.DefaultCenter().AddObserver(this, taskName);
			// IDs run 0, 1, 2 and so on; the start and status panels only ever display IDs 0 and
			// 1.
			id++;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void FireworkTask(Notification notification)
	{
		// The payload is cast to int and added to progress, so it carries an increment.
		int data = (int)notification.data;
		if (tasks.ContainsKey("FireworkTask"))
		{
			tasks["FireworkTask"].Progress += data;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void SnapshotTask(Notification notification)
	{
		int data = (int)notification.data;
		if (tasks.ContainsKey("SnapshotTask"))
		{
			tasks["SnapshotTask"].Progress += data;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void NotToMissTask(Notification notification)
	{
		// A false payload marks the task failed. A true payload completes it only if it has not
		// failed, so once failed it stays failed for the level.
		if (!(bool)notification.data)
		{
			if (tasks.ContainsKey("NotToMissTask"))
			{
				tasks["NotToMissTask"].CurrentState = TaskGame.StateTask.IsFail;
			}
		}
		else if (tasks.ContainsKey("NotToMissTask") && tasks["NotToMissTask"].CurrentState != TaskGame.StateTask.IsFail)
		{
			tasks["NotToMissTask"].CompleteTask(false);
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void TakeMoneyTask(Notification notification)
	{
		DataCombo dataCombo = (DataCombo)notification.data;
		// Streak task: any other action type resets progress to 0, while a payment sets progress
		// to ValueCombo + 1, e.g. ValueCombo 2 gives Progress 3.
		if (dataCombo.ActionTypes != ComboManager.ActionTypes.TakePayment)
		{
			if (tasks.ContainsKey("TakeMoneyTask"))
			{
				tasks["TakeMoneyTask"].Progress = 0;
			}
		}
		else if (tasks.ContainsKey("TakeMoneyTask"))
		{
			tasks["TakeMoneyTask"].Progress = dataCombo.ValueCombo + 1;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void GiveOrderTask(Notification notification)
	{
		DataCombo dataCombo = (DataCombo)notification.data;
		// Same streak rule as TakeMoneyTask, counted on completed orders.
		if (dataCombo.ActionTypes != ComboManager.ActionTypes.CompleteOrder)
		{
			if (tasks.ContainsKey("GiveOrderTask"))
			{
				tasks["GiveOrderTask"].Progress = 0;
			}
		}
		else if (tasks.ContainsKey("GiveOrderTask"))
		{
			tasks["GiveOrderTask"].Progress = dataCombo.ValueCombo + 1;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void GiveMenuTask(Notification notification)
	{
		DataCombo dataCombo = (DataCombo)notification.data;
		// Same streak rule, counted on menus given.
		if (dataCombo.ActionTypes != ComboManager.ActionTypes.GiveMenu)
		{
			if (tasks.ContainsKey("GiveMenuTask"))
			{
				tasks["GiveMenuTask"].Progress = 0;
			}
		}
		else if (tasks.ContainsKey("GiveMenuTask"))
		{
			tasks["GiveMenuTask"].Progress = dataCombo.ValueCombo + 1;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void ServeCustomersTask(Notification notification)
	{
		// Adds the int payload, like FireworkTask.
		int data = (int)notification.data;
		if (tasks.ContainsKey("ServeCustomersTask"))
		{
			tasks["ServeCustomersTask"].Progress += data;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void EarnTask(Notification notification)
	{
		int data = (int)notification.data;
		if (tasks.ContainsKey("EarnTask"))
		{
			// Assigns rather than adds, so progress equals the last value received.
			tasks["EarnTask"].Progress = data;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	/// <summary>
	/// Linear search by ID; returns null when no task has that ID, e.g. ID 1 when the level has a
	/// single task.
	/// </summary>
	public TaskGame GetTask(int ID)
	{
		foreach (TaskGame value in tasks.Values)
		{
			if (value.ID.Equals(ID))
			{
				return value;
			}
		}
		return null;
	}

	public int GetRewardSum()
    {
		int sum = 0;
		foreach (TaskGame value in tasks.Values)
		{
			// Each task done in this session is worth 5; tasks restored as done from the save add
			// nothing. For example, two done tasks with one done before gives 5.
			sum = ((value.CurrentState == TaskGame.StateTask.IsDone && !value.TaskIsDoneBefore) ? (sum + 5) : sum);
		}
		return sum;
	}

	/// <summary>
	/// Calls CompleteTask(true) on every task whatever its current state.
	/// </summary>
	public void DoneTask()
    {
		foreach (TaskGame value in tasks.Values)
		{
			value.CompleteTask(true);
		}
	}

	public Dictionary<string, bool> GetDoneTasks()
	{
		// Contains only tasks currently in the done state, each mapped to true.
		Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
		foreach (string taskName in tasks.Keys)
		{
			bool isDone = tasks[taskName].CurrentState == TaskGame.StateTask.IsDone;
			if (isDone)
			{
				dictionary.Add(taskName, isDone);
			}
		}
		return dictionary;
	}

	private void GiveAdditionalMenuTask(Notification notification)
	{
		if (tasks.ContainsKey("GiveAdditionalMenuTask"))
		{
			TaskGame taskGame = tasks["GiveAdditionalMenuTask"];
			// Adds one per notification; the payload is not read.
			int progress = taskGame.Progress + 1;
			taskGame.Progress = progress;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}

	private void GiveMainMenuTask(Notification notification)
	{
		if (tasks.ContainsKey("GiveMainMenuTask"))
		{
			TaskGame taskGame = tasks["GiveMainMenuTask"];
			// Adds one per notification; the payload is not read.
			int progress = taskGame.Progress + 1;
			taskGame.Progress = progress;
		}
		LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.UpdateTasks();
	}
}
