/*
 * Shows one hint with the arrow at a world point given by the caller, freezes the timer, closes
 * orders and keeps clients; closing the hint stops the tutorial. It has no observers, so the
 * public OnClientAppear must be called from outside.
 */
using UnityEngine;

public class TutorialImplementation5 : TutorialImplementation
{
    //Client appear
    public void OnClientAppear(Vector3 point)
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(point, SidesTutorialArrow.Right, 200f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level5_hint1"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 200f, 0f, 0f), SidesTutorialArrow.Right), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }
}
