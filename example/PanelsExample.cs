// The panel library on its own (--panels): a UiController with the page "Main" of two animated panels, which
// PanelsDemo opens and closes, logging the page's state on the way. The tests build their pages with the same parts.
using System.Collections;
using System.Linq;
using Cyvatix.PanelSystem;
using UnityEngine;

public static class PanelsExample
{
    public static void Build()
    {
        GameObject canvas = Make.Object("Canvas");
        Make.Add<Canvas>(canvas);
        // Both panels belong to the single page "Main", so opening or closing the page moves both.
        Controller(Page("Main", Panel(canvas, "PanelLeft"), Panel(canvas, "PanelRight")));
        Make.Add<PanelsDemo>(Make.Object("PanelsDemo"));
    }

    // A panel that logs when it has opened and closed; one inactive in the scene wakes when it is first shown.
    public static UiPanel Panel(GameObject canvas, string name, bool active = true)
    {
        // What its Animator plays: the entry point, "Open" plays in to the open state, "Close" plays out.
        var controller = new RuntimeAnimatorController("Panel");
        controller.AddState("Entry point");
        // Open state is reached 0.5 after the Open trigger.
        controller.AddState("Opening", 0.5f, "Open state");
        controller.AddState("Open state");
        // Closing returns to Entry point, which leaves the panel ready to open again.
        controller.AddState("Closing", 0.5f, "Entry point");
        controller.AddTrigger("Open", "Opening");
        controller.AddTrigger("Close", "Closing");

        // With active false the object starts inactive in the scene.
        GameObject panel = Make.Object(name, canvas, active);
        Make.Add<CanvasGroup>(panel);
        Make.Add<Animator>(panel).runtimeAnimatorController = controller;
        var events = Make.Add<UiPanelEvents>(panel);
        events.OnAfterOpen.AddListener(opened => Debug.Log(opened.name + " opened"));
        events.OnAfterClose.AddListener(closed => Debug.Log(closed.name + " closed"));
        return Make.Add<UiPanel>(panel);
    }

    public static UiPage Page(string name, params UiPanel[] panels)
    {
        var page = new UiPage { Name = name };
        // The page's panel list is private, so it is set by field name.
        Make.Set(page, "m_panelsInfoList", panels.Select(panel => new UiPanelInfo { Panel = panel }).ToList());
        return page;
    }

    public static void Controller(params UiPage[] pages)
    {
        Make.Add<UiController>(Make.Object("UiController"), "m_pagesList", pages.ToList());
    }
}

public class PanelsDemo : MonoBehaviour
{
    private IEnumerator Start()
    {
        // The callback is given as a parameter; the page's state is then polled each frame.
        UiController.Open("Main", "Open", () => Log("after open"));
        // This runs in the same frame as Open, so it logs the state before any frame of the
        // animation has played.
        Log("opening");
        // Yields one frame at a time until the page reports open. A page that never opens keeps
        // the coroutine waiting forever.
        while (!UiController.IsOpen("Main"))
        {
            yield return null;
        }
        Log("open");
        // Closing starts in the same frame the page is first seen as open.
        UiController.Close("Main", "Close", () => Log("after close"));
        Log("closing");
        while (UiController.IsOpen("Main"))
        {
            yield return null;
        }
        Log("closed");
    }

    private static void Log(string step)
    {
        Debug.Log($"{step}: page Main open {UiController.IsOpen("Main")}, opening {UiController.IsOpening("Main")}, closing {UiController.IsClosing("Main")}");
    }
}
