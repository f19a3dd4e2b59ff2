/*
 * Fills the level-start panel with the level number, the goal and expert amounts and the first two
 * bonus tasks, then starts the level on confirmation. Tasks are read through GetTask(0) and
 * GetTask(1), so a missing task hides its line. StartLevel closes the window and posts
 * "SetActiveAllObjects" with true. When the panel has closed, OnPanelClose initialises the siren
 * upgrades, the customers and the level loop with the stored level.
 */
using Cyvatix.Audio;
using TMPro;
using UnityEngine;

public class UIPanelStart : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI titleText;

	[SerializeField]
	private TextMeshProUGUI goalText;

	[SerializeField]
	private TextMeshProUGUI expertText;

	[SerializeField]
	private TextMeshProUGUI textTaskTitle;

	[SerializeField]
	private TextMeshProUGUI textTask1;

	[SerializeField]
	private TextMeshProUGUI textTask2;

	private Level level;

	public void Init(Level level)
	{
		this.level = level;
		titleText.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt7") + " " + level.Number;
		// Amounts get a "$" prefix, e.g. Goal 500 shows "$500".
		goalText.text = string.Format("${0}", level.Goal.ToString());
		expertText.text = string.Format("${0}", level.Expert.ToString());
		TaskGame task = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(0);
		TaskGame task2 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(1);
		bool noTasks = true;
		if (task != null)
		{
			textTask1.gameObject.SetActive(true);
			// MessageTask is a format string whose {0} becomes the task target.
			textTask1.text = string.Format(task.MessageTask, task.Target);
			noTasks = false;
		}
		else
		{
			textTask1.gameObject.SetActive(false);
		}
		if (task2 != null)
		{
			textTask2.gameObject.SetActive(true);
			textTask2.text = string.Format(task2.MessageTask, task2.Target);
			noTasks = false;
		}
		else
		{
			textTask2.gameObject.SetActive(false);
		}
		// The task title is hidden only when neither task exists.
		if (noTasks)
		{
			textTaskTitle.gameObject.SetActive(false);
		}
	}

	public void StartLevel()
	{
		Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(OnPanelClose, null, "PanelStart", false, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
	}

	private void OnPanelClose()
	{
		// The coroutine runs on SirenUpgradesManager, so its lifetime follows that manager rather
		// than this closed panel.
		LocalSingletonBehaviour<SirenUpgradesManager>.I.StartCoroutine(LocalSingletonBehaviour<SirenUpgradesManager>.I.DoInit());
		LocalSingletonBehaviour<CustomerManager>.I.DoInit();
		LocalSingletonBehaviour<LevelLoopManager>.I.DoInit(level);
	}
}
