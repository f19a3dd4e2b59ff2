// The panel library on its own (--panels): a UiController with the page "Main" of two animated panels, which
// PanelsDemo opens and closes, logging the page's state on the way.
using System.Collections;
using System.Collections.Generic;
using Cyvatix.PanelSystem;
using UnityEngine;

public static class PanelsExample
{
    public static void Build()
    {
        // What each panel's Animator plays: the entry point, "Open" plays in to the open state, "Close" plays out.
        var controller = new RuntimeAnimatorController("Panel");
        controller.AddState("Entry point");
        controller.AddState("Opening", 0.5f, "Open state");
        controller.AddState("Open state");
        controller.AddState("Closing", 0.5f, "Entry point");
        controller.AddTrigger("Open", "Opening");
        controller.AddTrigger("Close", "Closing");

        GameObject canvas = Make.Object("Canvas");
        Make.Add<Canvas>(canvas);
        var panels = new List<UiPanelInfo>();
        foreach (string name in new[] { "PanelLeft", "PanelRight" })
        {
            GameObject panel = Make.Object(name, canvas);
            Make.Add<CanvasGroup>(panel);
            Make.Add<Animator>(panel).runtimeAnimatorController = controller;
            var events = Make.Add<UiPanelEvents>(panel);
            events.OnAfterOpen.AddListener(opened => Debug.Log(opened.name + " opened"));
            events.OnAfterClose.AddListener(closed => Debug.Log(closed.name + " closed"));
            panels.Add(new UiPanelInfo { Panel = Make.Add<UiPanel>(panel) });
        }
        var page = new UiPage { Name = "Main" };
        Make.Set(page, "m_panelsInfoList", panels);
        Make.Add<UiController>(Make.Object("UiController"), "m_pagesList", new List<UiPage> { page });
        Make.Add<PanelsDemo>(Make.Object("PanelsDemo"));
    }
}

public class PanelsDemo : MonoBehaviour
{
    private IEnumerator Start()
    {
        UiController.Open("Main", "Open", () => Log("after open"));
        Log("opening");
        while (!UiController.IsOpen("Main"))
        {
            yield return null;
        }
        Log("open");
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
