/*
 * Closes the "PanelDemo" window that the level map opens when a demo window was requested.
 */
using RENDATIA;

public class UIPanelDemo : LocalSingletonBehaviour<UIPanelDemo>
{
    public void Ok()
    {
        RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelDemo", false, false);
    }
}
