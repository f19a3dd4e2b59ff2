/*
 * Runs a tutorial that freezes the level when it starts and shows a hint. A later call from
 * outside points an arrow at a given point and shows a second hint. Closing either hint stops the
 * tutorial.
 */
using Cyvatix.Audio;
using UnityEngine;

public class TutorialImplementation7 : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();

        StartObserve("OnLevelStart");

        // Set in Launch rather than in OnLevelStart, so it already holds before the level-start
        // notification arrives.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void OnLevelStart(Notification notification)
    {
        // Level end, new orders and the timer are all blocked while the first hint is up.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level7_hint1"), true, null, CloseTutor, null, true, true, 7.0f);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    public void ClientManager(Vector3 point)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        // The arrow sits 150 units right of the point. The hint is then placed to the right of the
        // arrow using the position SetArrow just stored, so SetArrow must run first. With a hint
        // width of 600, offset.x is 400 and the hint lands 500 units right of the arrow.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(point, SidesTutorialArrow.Right, 150f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level7_hint2"), true, null, CloseTutor, null,
            LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 200f, 0f, 0f), SidesTutorialArrow.Right), true, false, 1f);
    }

    private void CloseTutor()
    {
        StopTutorial();
    }
}
