// Scene 1: the main menu, its buttons and its windows: profiles, error, settings, authors, extras and the box.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainMenuScene
{
    /// <summary>
    /// Four profile slots; the loop below names them ButtonProfile1 to ButtonProfile4 and collects
    /// each UIButtonProfile into the chooser's list.
    /// </summary>
    private const int ProfileSlots = 4;

    public static void Build()
    {
        GameObject canvas = Common.Ui();
        // The returned manager is not kept; it is created for the BoxMessage added at the end of
        // Build, as Common.LevelLoop explains.
        Common.LevelLoop();
        // The manager must exist before the buttons below, because each button binds one of its
        // methods as the click listener.
        var menu = Make.Add<MainMenuManager>(Make.Object("MainMenuManager"));
        // Only these four elements become fields of the manager; the buttons that follow are
        // reached only through their click listeners.
        Make.Set(menu,
            "textWelcome", Make.Text(canvas, "TextWelcome"),
            "logo", Make.Image(canvas, "Logo"),
            "btnExtras", Make.Button(canvas, "ButtonExtras", menu.ShowExtras),
            "buttonTrophy", Make.Button(canvas, "ButtonTrophy", menu.LoadTrophy));
        Make.Button(canvas, "ButtonPlay", menu.Play);
        Make.Button(canvas, "ButtonChoosePlayer", menu.ChoosePlayer);
        Make.Button(canvas, "ButtonSettings", menu.Settings);
        Make.Button(canvas, "ButtonAuthors", menu.ShowAuthors);
        Make.Button(canvas, "ButtonExit", menu.ExitGame);

        // "PanelChooseProfile": a slot per profile (the chosen one lit), create, remove and OK.
        GameObject choose = Common.Window(canvas, "PanelChooseProfile", 1);
        // The chooser is added empty so that its methods can be bound to buttons; Make.Set then
        // fills its fields once those buttons exist.
        var chooser = choose.AddComponent<UIPanelChooseProfile>();
        var slots = new List<UIButtonProfile>();
        for (int i = 1; i <= ProfileSlots; i++)
        {
            // Each slot is an Image object that also gets a Button, and the slot object itself is
            // passed as the profile's "image" field.
            GameObject slot = Make.Image(choose, "ButtonProfile" + i).gameObject;
            var profile = Make.Add<UIButtonProfile>(slot,
                "textNameProfile", Make.Text(slot, "Name"),
                "spriteOn", Make.Sprite("Common/UI/Sprites/profile_on"),
                "image", slot);
            Make.Add<Button>(slot).onClick.AddListener(profile.Click);
            slots.Add(profile);
        }
        // The list is filled in slot order, so slot 1 is element 0 of "buttons".
        Make.Set(chooser,
            "buttons", slots,
            "ButtonCreate", Make.Button(choose, "ButtonCreate", chooser.NewProfile),
            "ButtonRemove", Make.Button(choose, "ButtonRemove", chooser.RemoveProfile));
        Make.Button(choose, "ButtonOk", chooser.Ok);

        // "PanelCreatingProfile": the name field (typing clicks), create and cancel.
        GameObject creating = Common.Window(canvas, "PanelCreatingProfile", 2);
        var creator = creating.AddComponent<UIPanelCreatingProfile>();
        var nameInput = Make.Add<InputField>(Make.Object("InputName", creating));
        // The listener ignores the text; each change of the field's value plays a typing sound.
        nameInput.onValueChanged.AddListener(text => creator.PlayRandomSfxTyping());
        Make.Set(creator, "nameInput", nameInput);
        Make.Button(creating, "ButtonOk", creator.Create);
        Make.Button(creating, "ButtonCancel", creator.Cancel);

        // "PanelError": in front of the window that failed.
        GameObject error = Common.Window(canvas, "PanelError", 11);
        var errorPanel = Make.Add<UIPanelError>(error,
            "textTitle", Make.Text(error, "Title"),
            "textMessage", Make.Text(error, "Message"));
        Make.Button(error, "ButtonOk", errorPanel.Ok);

        GameObject authors = Common.Window(canvas, "PanelAuthors", 1);
        // The UIPanelAuthors component is used only to bind its Ok to the button and is not stored
        // anywhere.
        Make.Button(authors, "ButtonOk", authors.AddComponent<UIPanelAuthors>().Ok);

        GameObject extras = Common.Window(canvas, "PanelExtras", 1);
        var extrasPanel = extras.AddComponent<UIPanelExtras>();
        Make.Button(extras, "ButtonConcepts", extrasPanel.OnBtn_Concepts);
        Make.Button(extras, "ButtonSoundtracks", extrasPanel.OnBtn_Soundtracks);
        Make.Button(extras, "ButtonGuides", extrasPanel.OnBtn_Guides);
        Make.Button(extras, "ButtonClose", extrasPanel.OnBtn_Close);

        // Settings and the box are built last, on the same canvas, as inactive windows like the
        // others.
        Common.Settings(canvas);
        Common.BoxMessage(canvas);
    }

    // Scene 10: each achievement of the profile (what CheatManager's key L reloads it with), and the way back.
    public static void Trophies()
    {
        // Back makes only the canvas, the event system and the back button, so the managers this
        // screen uses are added here. The EffectsManager gets no fade image, unlike the one in
        // Common.Ui.
        GameObject canvas = Back();
        Make.Add<ResourcesManager>(Make.Object("ResourcesManager"));
        Make.Add<EffectsManager>(Make.Object("EffectsManager"));
        // The screen gets one row per entry of AchievementManager._AchievmentNames, in that order,
        // each row named after its achievement. ToArray runs the lazy Select during Build, so the
        // rows are created now and passed as an array.
        Make.Add<UITrophyScreen>(canvas, "achievments", AchievementManager._AchievmentNames.Select(name =>
        {
            GameObject row = Make.Object(name, canvas);
            return Make.Add<UIAchievment>(row, "icon", Make.Image(row, "Icon"), "progressText", Make.Text(row, "Progress"));
        }).ToArray());
    }

    // Scenes 12, 13 and 24: the sources give them no code; they lead back to the main menu.
    public static void Extra()
    {
        Back();
    }

    private static GameObject Back()
    {
        GameObject canvas = Make.Object("Canvas");
        Make.Add<Canvas>(canvas);
        Make.Add<EventSystem>(Make.Object("EventSystem"));
        // The lambda reads TransitionManager.I when the button is clicked, not while the scene is
        // being built.
        Make.Button(canvas, "ButtonBack", () => TransitionManager.I.LoadMainMenu());
        return canvas;
    }
}
