/*
 * Shows one tutorial hint when ClientCritick is called from outside: an arrow to the right of the
 * given point, a hint beside it, and the timer, orders and client leaving all frozen.
 */
using UnityEngine;

public class TutorialImplementation9 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();
    }

    public void ClientCritick(Vector3 point)
    {
        // SetArrow must come before GetPositionPanelHint, which reads the arrow position that
        // SetArrow stores.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(point, SidesTutorialArrow.Right, 150f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level9_hint1"), true, null, CloseTutor, null,
            LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 200f, 0f, 0f), SidesTutorialArrow.Right), true, false, 1f);


        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }
}
