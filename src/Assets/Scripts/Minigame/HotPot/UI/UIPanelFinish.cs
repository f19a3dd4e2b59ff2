/*
 * Fills an end-of-level panel with the level's money as a dollar score and up to two bonus tasks
 * from BonusTaskManager. Each task is shown with a complete or fail icon and a matching text
 * color. A slot whose task is null is hidden, and the task title is hidden only when both tasks
 * are null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIPanelFinish : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textScore;

    [SerializeField] private TextMeshProUGUI textTaskTitle;
    [SerializeField] private TextMeshProUGUI textTask1;
    [SerializeField] private TextMeshProUGUI textTask2;

    [SerializeField] private Image imageTask1Icon;
    [SerializeField] private Image imageTask2Icon;

    [SerializeField] private Sprite TaskCompleteIcon;
    [SerializeField] private Sprite TaskFailIcon;

    [SerializeField] private Color FailColor = Color.red;
    [SerializeField] private Color CompleteColor = Color.green;

    public void Init()
    {
        // For example, a MoneyLevel of 250 is shown as "$250".
        textScore.text = string.Format("${0}", LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel.ToString());

        TaskGame task0 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(0);
        TaskGame task1 = LocalSingletonBehaviour<BonusTaskManager>.I.GetTask(1);

        bool putTitle = true;

        if(task0 != null)
        {
            imageTask1Icon.gameObject.SetActive(true);
            // Only the IsDone state counts as complete; any other state gets the fail icon and the
            // fail color.
            imageTask1Icon.sprite = task0.CurrentState == TaskGame.StateTask.IsDone ? TaskCompleteIcon : TaskFailIcon;

            textTask1.gameObject.SetActive(true);
            textTask1.color = task0.CurrentState == TaskGame.StateTask.IsDone ? CompleteColor : FailColor;
            // MessageTask is used as a format string, with Target filling its {0} placeholder.
            textTask1.text = string.Format(task0.MessageTask, task0.Target);
            putTitle = false;
        }
        else
        {
            textTask1.gameObject.SetActive(false);
            imageTask1Icon.gameObject.SetActive(false);
        }

        if (task1 != null)
        {
            imageTask2Icon.gameObject.SetActive(true);
            imageTask2Icon.sprite = task1.CurrentState == TaskGame.StateTask.IsDone ? TaskCompleteIcon : TaskFailIcon;

            textTask2.gameObject.SetActive(true);
            textTask2.color = task1.CurrentState == TaskGame.StateTask.IsDone ? CompleteColor : FailColor;
            textTask2.text = string.Format(task1.MessageTask, task1.Target);
            putTitle = false;
        }
        else
        {
            textTask2.gameObject.SetActive(false);
            imageTask2Icon.gameObject.SetActive(false);
        }

        // If either task exists, the title's active state is left as it was, so Init can only hide
        // the title, never show it.
        if(putTitle)
        {
            textTaskTitle.gameObject.SetActive(false);
        }
    }
}
