/*
 * Shows up to two hints, each of which freezes the timer, closes orders and keeps clients from
 * leaving, and stops the tutorial when closed. The first points at "PointTask" when a client
 * appears; "PointTask" is looked up in Launch, so it must exist then. The second comes from
 * ShowJuicer, which is public and called from outside, and looks up "PointJuser" only at call
 * time.
 */
using UnityEngine;

public class TutorialImplementation07 : TutorialImplementation
{
    //Point on Task clientWand in world space
    private Transform pointTask;
    //Point on Juser in world space
    private Transform pointJuser;

    public override void Launch()
    {
        base.Launch();
        //Pints
        pointTask = GameObject.Find("PointTask").transform;
        //Скрыть все объекты
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        // OnClientAppear is not stopped here, so each client notification while observing shows
        // the hint again.
        StartObserve("OnClientAppear");
    }

    private void OnClientAppear(Notification notification)
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pointTask.position, SidesTutorialArrow.Top, 200f);
        // The panel is placed from the hint width on x and then moved by a further 200 on z after
        // GetPositionPanelHint.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level3_hint1"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Top) + new Vector3(0f, 0f, 200f), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }

    public void ShowJuicer()
    {
        pointJuser = GameObject.Find("PointJuser").transform;
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pointJuser.position, SidesTutorialArrow.Left, 200f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level3_hint2"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 200f, 0f, 0f), SidesTutorialArrow.Left), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }
}
