/*
 * Shows one hint pointing at the "Freezer lvl 1" object, freezes the timer, closes orders and
 * keeps clients, and stops the tutorial when the hint is closed. There is no Launch override or
 * observer, so the public OnClientAppear must be called from outside, and it looks up the freezer
 * on each call.
 */
using UnityEngine;

public class TutorialImplementation4 : TutorialImplementation
{
    //Point on Frizzer in world space
    private Transform pointFrizzer;

    //Client appear
    public void OnClientAppear()
    {
        //Pints
        pointFrizzer = GameObject.Find("Freezer lvl 1").transform;
        // The arrow points left at the freezer, and the panel is offset by the hint width minus
        // 250 on x.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pointFrizzer.position, SidesTutorialArrow.Left, 200f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level4_hint1"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 250f, 0f, 0f), SidesTutorialArrow.Left), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }
}
