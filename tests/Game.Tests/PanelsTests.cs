// The panel library's own example (--panels): a page of two panels opened and closed through UiController; pages
// opened and closed by some of their panels, and modal pages, in probes built of the example's parts.
using System.Collections;
using System.Collections.Generic;
using Cyvatix.PanelSystem;
using UnityEngine;
using Xunit;

public class PanelsTests
{
    [Fact]
    public void ThePageOpensAndClosesAndReportsItsStateOnTheWay()
    {
        using var run = new GameRun();
        // The output is compared whole, so any extra or reordered log line fails. After the close
        // the canvas lists no panel.
        string output = run.PlayWith(["--panels"], "wait 2", "show Canvas");
        Assert.Equal("opening: page Main open False, opening True, closing False\n"
            + "PanelLeft opened\nPanelRight opened\n"
            + "after open: page Main open True, opening False, closing False\n"
            + "open: page Main open True, opening False, closing False\n"
            + "closing: page Main open True, opening False, closing True\n"
            + "PanelLeft closed\nPanelRight closed\n"
            + "after close: page Main open False, opening False, closing False\n"
            + "closed: page Main open False, opening False, closing False\n"
            + "Canvas\n", output);
    }

    // The page "Main" opened by triggers for PanelLeft and a panel it has not, closed by triggers for all its panels and
    // that one, then opened whole.
    public static IEnumerator SomePanels()
    {
        GameObject canvas = Make.Object("Canvas");
        PanelsExample.Controller(PanelsExample.Page("Main", PanelsExample.Panel(canvas, "PanelLeft"), PanelsExample.Panel(canvas, "PanelRight")));
        // PanelNone is not on the page. The open goes on with PanelLeft alone, and the callback
        // runs after it.
        UiController.Open("Main", new Dictionary<string, string> { ["PanelNone"] = "Open", ["PanelLeft"] = "Open" }, () => Debug.Log("after open"));
        yield return new WaitForSeconds(1f);
        // PanelRight was never opened and logs no closing.
        UiController.Close("Main", new Dictionary<string, string> { ["PanelNone"] = "Close", ["PanelLeft"] = "Close", ["PanelRight"] = "Close" }, () => Debug.Log("after close"));
        yield return new WaitForSeconds(1f);
        // One trigger for the whole page opens every panel.
        UiController.Open("Main", "Open");
        yield return new WaitForSeconds(1f);
    }

    [Fact]
    public void APageOpensAndClosesBySomeOfItsPanelsAndStillOpensWhole()
    {
        using var run = new GameRun();
        // Only the tail is compared, past anything logged while the objects are made.
        Assert.EndsWith("PanelLeft opened\nafter open\nPanelLeft closed\nafter close\nPanelLeft opened\nPanelRight opened\n",
            run.Probe("PanelsTests.SomePanels"));
    }

    // A page under two modal ones, the top one's panel inactive in the scene until it is shown; the top one closes.
    public static IEnumerator ModalOverModal()
    {
        GameObject canvas = Make.Object("Canvas");
        UiPanel under = PanelsExample.Panel(canvas, "PanelLeft"), lower = PanelsExample.Panel(canvas, "PanelRight");
        // The Confirm page's panel starts inactive, so opening the page must activate it.
        PanelsExample.Controller(PanelsExample.Page("Main", under), PanelsExample.Page("Dialog", lower),
            PanelsExample.Page("Confirm", PanelsExample.Panel(canvas, "PanelTop", active: false)));
        UiController.Open("Main", "Open");
        UiController.OpenModal("Dialog", "Open");
        UiController.OpenModal("Confirm", "Open");
        yield return new WaitForSeconds(1f);
        // Closing the top modal page makes Dialog interactive again, while Main stays blocked
        // under Dialog.
        UiController.Close("Confirm", "Close");
        Debug.Log("interactive: PanelLeft " + under.CanvasGroup.blocksRaycasts + ", PanelRight " + lower.CanvasGroup.blocksRaycasts);
    }

    [Fact]
    public void APanelInactiveInTheSceneOpensAndClosingTheTopModalPageFreesOnlyTheOneBelow()
    {
        using var run = new GameRun();
        Assert.EndsWith("PanelTop opened\ninteractive: PanelLeft False, PanelRight True\n", run.Probe("PanelsTests.ModalOverModal"));
    }
}
