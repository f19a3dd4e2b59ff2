// What several scenes hold: the canvas with its event system, the window manager, the fade and the resources
// manager, and the windows that the menu, the map, the shops and the levels share.
using HGL;
using RENDATIA;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Common
{
    // The scene's UI root "Canvas", with the managers every scene with windows has.
    public static GameObject Ui()
    {
        GameObject canvas = Make.Object("Canvas");
        Make.Add<Canvas>(canvas);
        Make.Add<EventSystem>(Make.Object("EventSystem"));
        Make.Add<RENDATIA_WindowManager>(Make.Object("WindowManager"));
        Make.Add<ResourcesManager>(Make.Object("ResourcesManager"));
        Make.Add<EffectsManager>(Make.Object("EffectsManager"), "fadeImage", Make.Image(canvas, "Fade"));
        return canvas;
    }

    // A window: inactive until the window manager opens it.
    public static GameObject Window(GameObject canvas, string name, int priority = 0)
    {
        GameObject window = Make.Object(name, canvas, false);
        Make.Add<HGL_BaseWindow>(window, "Priority", priority);
        return window;
    }

    // The menu's box (UIPanelBoxMessage) also restores the level loop's pause when it closes: every scene with the
    // box has a LevelLoopManager and the "EffectCamera" it looks up.
    public static LevelLoopManager LevelLoop()
    {
        Make.Object("EffectCamera");
        return Make.Add<LevelLoopManager>(Make.Object("LevelLoopManager"));
    }

    // "PanelShowBox": a question with Yes and No.
    public static UIPanelBoxMessage BoxMessage(GameObject canvas)
    {
        GameObject window = Window(canvas, "PanelShowBox", 10);
        var box = Make.Add<UIPanelBoxMessage>(window,
            "titleText", Make.Text(window, "Title"),
            "messageText", Make.Text(window, "Message"));
        Make.Button(window, "ButtonYes", box.AcceptButton);
        Make.Button(window, "ButtonNo", box.RefuseButton);
        return box;
    }

    // "PanelSettings": sound and music volume, mute, fullscreen, tips.
    public static UIPanelSettings Settings(GameObject canvas)
    {
        GameObject window = Window(canvas, "PanelSettings", 5);
        var settings = window.AddComponent<UIPanelSettings>();
        Make.Set(settings,
            "volumeSound", Make.Slider(window, "SliderSound", value => settings.UpdateVolumeSound()),
            "volumeMusic", Make.Slider(window, "SliderMusic", value => settings.UpdateVolumeMusic()),
            "toggleMute", Make.Toggle(window, "ToggleMute", value => settings.ClickMuteAudioToggle()),
            "toggleFullscreen", Make.Toggle(window, "ToggleFullscreen", value => settings.ClickIsFullscreenToggle()),
            "toggleDisableTips", Make.Toggle(window, "ToggleDisableTips", value => settings.ClickDisableTipsToggle()));
        Make.Button(window, "ButtonOk", settings.UIOk);
        return settings;
    }

    // "PanelPause" (UIPanelPause) with Continue, and the guide window it opens; its questions and settings need
    // BoxMessage and Settings in the scene.
    public static UIPanelPause Pause(GameObject canvas)
    {
        GameObject window = Window(canvas, "PanelPause", 4);
        var pause = window.AddComponent<UIPanelPause>();
        Make.Add<NewContine>(Make.Button(window, "ButtonContinue").gameObject);
        Make.Button(window, "ButtonRestart", pause.UIRestartLevel);
        Make.Button(window, "ButtonLevels", pause.UIOpenLevels);
        Make.Button(window, "ButtonMainMenu", pause.UIOpenMainMenu);
        Make.Button(window, "ButtonSettings", pause.UIOpenSettings);
        Make.Button(window, "ButtonGuide", pause.OpenGuide);
        GameObject guide = Window(canvas, "PanelGuide", 5);
        Make.Add<GuideWindow>(guide, "textGuide", Make.Text(guide, "TextGuide"));
        Make.Button(guide, "ButtonClose", () => RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelGuide"));
        Make.Add<GuideGameManager>(Make.Object("GuideGameManager"));
        return pause;
    }
}
