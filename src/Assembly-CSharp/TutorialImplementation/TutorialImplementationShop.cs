/*
 * Walks the player through buying one upgrade in the shop as a chain of hints, where each step
 * arms the next: an intro hint, an arrow at a stove upgrade, an arrow at the accept button once
 * the buy panel opens, and cleanup after the purchase. The start and artifact buttons, and closing
 * the buy panel, stay blocked until StopTutorial restores them. Every step after the intro checks
 * IsWork first.
 */
using Cyvatix.Audio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialImplementationShop : TutorialImplementation
{
    public override void Launch()
    {
        base.Launch();
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = false;
        // The first hint waits half a second in DelayLaunch, but collider 0 is disabled at once.
        StartCoroutine(DelayLaunch());
        EnableCollider(0, false);
    }

    private IEnumerator DelayLaunch()
    {
        yield return new WaitForSeconds(.5f);
        OnEnterUpgradesShop();
    }

    private void OnEnterUpgradesShop()
    {
        GameObject.Find("ButtonStart").GetComponent<Button>().interactable = false;
        GameObject.Find("ButtonArtifact").GetComponent<Button>().interactable = false;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7.0f);

        StopObserve("OnEnterUpgradesShop");
    }

    private void OnPanelHintAfterClose01()
    {
        // Returns early when IsWork is false, so no further arrow or hint is shown.
        if (!IsWork)
            return;

        SendEventRotateArrow("UpgradeKitchenStove1TraiesNum", 170f, SidesTutorialArrow.Bot);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "UpgradeKitchenStove1TraiesNum");
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint2"), true, null, null, null,
            LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot),
            false, false, 1f);

        // The buy-panel handler is registered only now, so the chain cannot skip ahead before this
        // hint. Collider 11 is re-enabled for this step.
        StartObserve("OnPanelBuyOpen");

        EnableCollider(11, true);
    }

    private void OnPanelBuyOpen()
    {
        if (!IsWork)
            return;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
        // The next hint is shown from WaitOpen, after the hint being closed has finished.
        StartCoroutine(WaitOpen());
    }

    private IEnumerator WaitOpen()
    {
        // Polls once per frame until the PanelHint window is neither open nor opening, so the new
        // hint does not collide with the one still closing.
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
        {
            yield return null;
        }
        var pos = GameObject.Find("AcceptBuy");
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(pos, SidesTutorialArrow.Left, 300f);
        // The hint offset.x is the hint width minus 300. The hint is placed to the left of the
        // arrow, with the extra 100-unit margin that GetPositionPanelHint adds.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_shop_hint3"), true, null, null, null,
            LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 300f, 0f, 0f), SidesTutorialArrow.Left),
            false, false, 1f);
        StartObserve("OnUpgradeBought");
        StopObserve("OnPanelBuyOpen");
    }

    private void OnUpgradeBought(Notification notification)
    {
        if (!IsWork)
            return;

        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        // All objects are shown again before the half-second delay that ends the tutorial.
        StartCoroutine(DelayStartCollectionTutorial());

        StopObserve("OnUpgradeBought");
    }

    private IEnumerator DelayStartCollectionTutorial()
    {
        yield return new WaitForSeconds(.5f);

        // After the delay, the tutorial is stopped and the "speedwaiter" artifact is requested
        // from UserData.
        StopTutorial();
        GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter");
    }

    public override void StopTutorial()
    {
        // Restores what Launch and OnEnterUpgradesShop blocked, then lets the base class finish
        // stopping.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = true;

        GameObject.Find("ButtonStart").GetComponent<Button>().interactable = true;
        GameObject.Find("ButtonArtifact").GetComponent<Button>().interactable = true;

        base.StopTutorial();
    }
}
