/*
 * Shows the in-level status: the target amount, the day number and the two bonus task lines with
 * state icons and colours. Start registers for "OnMoneyCountChanged", which switches the target
 * text to the expert amount once money reaches the goal. It also registers for "TaskWasComplete",
 * which replays the piaster particle burst. BonusTaskManager calls UpdateTasks after each change,
 * and it redraws both lines from GetTask(0) and GetTask(1).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelStatus : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI textTask1;

	[SerializeField]
	private TextMeshProUGUI textTask2;

	[SerializeField]
	private Image imageTask1Icon;

	[SerializeField]
	private Image imageTask2Icon;

	[SerializeField]
	private Color colorCompleteTask;

	[SerializeField]
	private Color colorUncompleteTask;

	[SerializeField]
	private Color colorFailTask;

	[SerializeField]
	private Sprite CompleteTask;

	[SerializeField]
	private Sprite FailTask;

	[SerializeField]
	private TextMeshProUGUI textTargetLevel;

	[SerializeField]
	private TextMeshProUGUI textDayNumber;

	[SerializeField]
	private ParticleSystem poofPiastersEffect;

	/// <summary>
	/// Filled lazily from LevelInitManager on the first money notification.
	/// </summary>
	private Level level;

	private void Start()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
		NotificationCenter.DefaultCenter().AddObserver(this, "TaskWasComplete");
	}

	public void SetTargetLevel(int goal)
	{
		textTargetLevel.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt01") + string.Format(" ${0}", goal);
	}

	public void SetExpertTargetLevel(int expert)
	{
		textTargetLevel.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt02") + string.Format(" ${0}", expert);
	}

	public void SetDayNumber(int number)
	{
		if (textDayNumber == null)
		{
			// Falls back to a scene search for the object named "TextClock" when none was
			// assigned.
			textDayNumber = GameObject.Find("TextClock").GetComponent<TextMeshProUGUI>();
		}
		textDayNumber.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt7") + " " + number;
	}

	private void OnMoneyCountChanged(Notification notification)
	{
		if (level == null)
		{
			level = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
		}
		// Reaching the goal exactly counts, e.g. Goal 300 and money 300 switches the text to the
		// expert target.
		if ((int)notification.data >= level.Goal)
		{
			SetExpertTargetLevel(level.Expert);
		}
	}

	private void TaskWasComplete(Notification notification)
	{
		// Stopping first makes the burst restart from its beginning even if it is still playing.
		poofPiastersEffect.Stop();
		poofPiastersEffect.Play();
	}

	public void UpdateTasks()
	{
		TaskGame task = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(0);
		TaskGame task2 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(1);
		if (task != null)
		{
			textTask1.gameObject.SetActive(true);
			textTask1.text = string.Format(task.MessageTask, task.Target);
			// Done and failed show an icon and colour; in progress hides the icon. Any other state
			// leaves icon and colour as they were.
			switch (task.CurrentState)
			{
			case TaskGame.StateTask.IsDone:
				imageTask1Icon.gameObject.SetActive(true);
				imageTask1Icon.sprite = CompleteTask;
				textTask1.color = colorCompleteTask;
				break;
			case TaskGame.StateTask.IsFail:
				imageTask1Icon.gameObject.SetActive(true);
				imageTask1Icon.sprite = FailTask;
				textTask1.color = colorFailTask;
				break;
			case TaskGame.StateTask.IsProgress:
				imageTask1Icon.gameObject.SetActive(false);
				textTask1.color = colorUncompleteTask;
				break;
			}
		}
		else
		{
			// Without a task both its text and icon are hidden.
			imageTask1Icon.gameObject.SetActive(false);
			textTask1.gameObject.SetActive(false);
		}
		if (task2 != null)
		{
			textTask2.gameObject.SetActive(true);
			textTask2.text = string.Format(task2.MessageTask, task2.Target);
			switch (task2.CurrentState)
			{
			case TaskGame.StateTask.IsDone:
				imageTask2Icon.gameObject.SetActive(true);
				imageTask2Icon.sprite = CompleteTask;
				textTask2.color = colorCompleteTask;
				break;
			case TaskGame.StateTask.IsFail:
				imageTask2Icon.gameObject.SetActive(true);
				imageTask2Icon.sprite = FailTask;
				textTask2.color = colorFailTask;
				break;
			case TaskGame.StateTask.IsProgress:
				imageTask2Icon.gameObject.SetActive(false);
				textTask2.color = colorUncompleteTask;
				break;
			}
		}
		else
		{
			imageTask2Icon.gameObject.SetActive(false);
			textTask2.gameObject.SetActive(false);
		}
	}
}
