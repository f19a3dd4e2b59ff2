/*
 * Shows a single hint at level start pointing at "Firework1", while the level cannot end, orders
 * are closed and the timer is frozen; closing the hint stops the tutorial.
 */
using UnityEngine;

public class TutorialImplementation15 : TutorialImplementation {

    private Transform pointFirework;

    public override void Launch()
    {
        base.Launch();
        // "Firework1" is looked up at launch, before the level starts, so it must exist in the
        // scene by then.
        pointFirework = GameObject.Find("Firework1").transform;
        StartObserve("OnLevelStart");
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    private void OnLevelStart(Notification notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        //Скрыть все объекты
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pointFirework.position, SidesTutorialArrow.Top, 150f);
        // The offset given to GetPositionPanelHint uses the hint width and -100 on z, and another
        // 250 on z is added to the result.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level15_hint1"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, -100f), SidesTutorialArrow.Top) + new Vector3(0f, 0f, 250f), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }

}
