/*
 * Shows one hint at level start: it hides all objects, points the arrow at "Tray01", and stops the
 * tutorial when the hint is closed; clients cannot leave from launch, and the timer stays frozen
 * while the hint is open.
 */
using UnityEngine;

public class TutorialImplementation02 : TutorialImplementation
{
    //Point HelpTray in world space
    private Transform pointTray;

    public override void Launch()
    {
        base.Launch();
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        StartObserve("OnLevelStart");
    }

    private void OnLevelStart(Notification notification)
    {
        // GameObject.Find returns null when no object has this name, so "Tray01" must exist in the
        // scene when the level starts.
        pointTray = GameObject.Find("Tray01").transform;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pointTray.position, SidesTutorialArrow.Bot, 150f);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint1"), true, null, CloseTutor, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot), true);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    private void CloseTutor()
    {
        StopTutorial();
    }

}
