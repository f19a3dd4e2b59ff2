/*
 * Builds one level's guide as a single text: the localized level heading, the goal and expert
 * sums, the client types and dishes from GuideData, and a line per bonus task, all joined by line
 * breaks.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GuideWindow : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textGuide;

    public void OpenGuideWindow(Level level, GuideGameManager.GuideData data)
    {
        List<string> lines = new List<string>();
        lines.Add(string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("levelpanel_txt1"), level.Number));
        lines.Add(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt01") + string.Format(" ${0}, ", level.Goal)
                  + GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt02") + string.Format(" ${0}", level.Expert));
        lines.Add("Customers: " + string.Join(", ", data.ClientTypes));
        lines.Add("Orders: " + string.Join(", ", data.Dishes));
        // Each bonus task key is a localization key whose text receives the task's value as its
        // {0}.
        foreach (string keyTask in level.BonusTasks.Keys)
        {
            lines.Add(string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(keyTask), level.BonusTasks[keyTask]));
        }
        textGuide.text = string.Join("\n", lines);
    }
}
