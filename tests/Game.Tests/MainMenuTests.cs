// The main menu as a player uses it: profiles, settings, authors, extras, trophies, exit and play.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests the main menu by playing the whole game from its first start, one process for each Play
/// call. NoProfile closes the first-start profile window, and Then puts it ahead of a test's own
/// commands. Tests of what survives a restart call Play again on one GameRun, which keeps the data
/// folder. The scene-order tests run the probe WatchedMenu and compare its "scene N name" lines.
/// </summary>
public class MainMenuTests
{
    // The first start's create-profile window, closed without a profile.
    private static readonly string[] NoProfile = { "wait 1", "click ButtonCancel" };

    private static string[] Then(string[] prefix, params string[] commands) => [.. prefix, .. commands];

    [Fact]
    public void TheFirstStartAsksForANameRefusesAnEmptyOneAndGreetsTheNewProfile()
    {
        using var run = new GameRun();
        // Pressing Ok with the empty field opens the error panel. The second name has spaces
        // around it, and the greeting "Welcome, Ann!" shows them trimmed.
        string output = run.Play("wait 1", "show PanelCreatingProfile",
            "click Canvas/PanelCreatingProfile/ButtonOk", "show PanelError", "click Canvas/PanelError/ButtonOk",
            "type InputName  Ann ", "click Canvas/PanelCreatingProfile/ButtonOk", "show TextWelcome");
        Assert.Contains("PanelCreatingProfile\n  InputName \"\"", output);
        Assert.Contains("PanelError\n  Title \"Error\"\n  Message \"Please enter a name.\"", output);
        Assert.Contains("TextWelcome \"Welcome, Ann!\"", output);
    }

    [Fact]
    public void ProfilesAreCreatedSwitchedAndDeletedAndTheChosenOneIsGreetedAfterARestart()
    {
        using var run = new GameRun();
        // Each new profile becomes the current one, so the greeting is Bob's until ButtonProfile1,
        // which is Ann's, is chosen and confirmed.
        string created = run.Play(Then(NoProfile, "click ButtonChoosePlayer",
            "click ButtonCreate", "type InputName Ann", "click Canvas/PanelCreatingProfile/ButtonOk",
            "click ButtonCreate", "type InputName Bob", "click Canvas/PanelCreatingProfile/ButtonOk",
            "show TextWelcome", "click ButtonProfile1", "click Canvas/PanelChooseProfile/ButtonOk", "show TextWelcome"));
        Assert.Contains("TextWelcome \"Welcome, Bob!\"\nTextWelcome \"Welcome, Ann!\"", created);

        // This second Play is a restart that still greets Ann. Remove deletes the highlighted
        // profile after Yes, and Bob moves up to ButtonProfile1 and is greeted.
        string deleted = run.Play("wait 1", "show TextWelcome", "click ButtonChoosePlayer", "show PanelChooseProfile",
            "click ButtonRemove", "show PanelShowBox", "click ButtonYes", "show PanelChooseProfile", "show TextWelcome");
        Assert.Contains("TextWelcome \"Welcome, Ann!\"", deleted);
        Assert.Contains("ButtonProfile1 [profile_on]\n    Name \"Ann\"\n  ButtonProfile2\n    Name \"Bob\"", deleted);
        Assert.Contains("Message \"Delete the profile \"Ann\"?\"", deleted);
        Assert.Contains("PanelChooseProfile\n  ButtonProfile1 [profile_on]\n    Name \"Bob\"\n  ButtonCreate\n  ButtonOk", deleted);
        Assert.Contains("TextWelcome \"Welcome, Bob!\"", deleted);
    }

    [Fact]
    public void SettingsAreKeptAfterOkAndShownAfterARestart()
    {
        using var run = new GameRun();
        // The first Play only creates the profile, with tipsOff false, so one click on
        // ToggleDisableTips leaves it ticked.
        run.Play(Scenarios.NewPlayer(tipsOff: false));
        string changed = run.Play("wait 1", "click ButtonSettings", "set SliderSound 0.3", "set SliderMusic 0.6",
            "click ToggleMute", "click ToggleFullscreen", "click ToggleDisableTips", "click Canvas/PanelSettings/ButtonOk",
            "show Canvas");
        Assert.DoesNotContain("PanelSettings", changed);
        // This is a third process, so the slider values and ticks below come back from saved
        // settings, printed to two decimals.
        string settings = run.Play("wait 1", "click ButtonSettings", "show PanelSettings");
        Assert.Contains("SliderSound =0.30\n  SliderMusic =0.60\n  ToggleMute [x]\n  ToggleFullscreen [x]\n  ToggleDisableTips [x]", settings);
    }

    [Fact]
    public void AuthorsOpenAndCloseAndExitAsksBeforeItEndsTheGame()
    {
        using var run = new GameRun();
        string output = run.Play(Then(NoProfile, "click ButtonAuthors", "show PanelAuthors",
            "click Canvas/PanelAuthors/ButtonOk", "click ButtonExit", "show PanelShowBox", "click ButtonNo",
            "show Canvas", "click ButtonExit", "click ButtonYes", "show Canvas"));
        Assert.Contains("PanelAuthors\n  ButtonOk", output);
        Assert.Contains("PanelShowBox\n  Title \"Exit\"\n  Message \"Do you really want to quit the game?\"", output);
        // The two-space indent matches these panels only as children in a Canvas listing, so after
        // Ok and No neither one remains under Canvas.
        Assert.DoesNotContain("  PanelAuthors", output);
        Assert.DoesNotContain("  PanelShowBox", output);
        // Yes ends the game, and its last printed line is "Quit...".
        Assert.EndsWith("Quit...", output.TrimEnd());
    }

    [Fact]
    public void ExtrasShowOnlyInTheCollectorEditionAndTrophiesOnlyWithTrophies()
    {
        using var run = new GameRun();
        string standard = run.Play(Then(NoProfile, "show Canvas"));
        Assert.DoesNotContain("ButtonExtras", standard);
        Assert.DoesNotContain("ButtonTrophy", standard);
        // --collector brings the logo_ce logo and ButtonExtras, and --trophies brings
        // ButtonTrophy.
        string collector = run.PlayWith(new[] { "--collector", "--trophies" },
            Then(NoProfile, "show Canvas", "click ButtonExtras", "show PanelExtras"));
        Assert.Contains("Logo [logo_ce]\n  ButtonExtras\n  ButtonTrophy", collector);
        Assert.Contains("PanelExtras\n  ButtonConcepts\n  ButtonSoundtracks\n  ButtonGuides\n  ButtonClose", collector);
    }

    [Fact]
    public void PlayWithAProfileFadesOutAndLoadsTheMapThroughTheLoader()
    {
        using var run = new GameRun();
        run.Play(Scenarios.NewPlayer(tipsOff: false));
        string output = run.Probe("MainMenuTests.WatchedMenu", "wait 1", "click ButtonPlay", "wait 0.2", "show Fade", "wait 2");
        // Fade, shown 0.2 s after Play, comes before the loader, scene 11, which goes on to the
        // map, scene 2.
        Assert.Contains("scene 1 mainMenu\nFade\nscene 11 loader\nscene 2 metaMap", output);
    }

    /// <summary>
    /// Each extra passes through the loader on the way in and again on Back to the main menu, scene
    /// 1.
    /// </summary>
    [Theory]
    [InlineData("ButtonConcepts", "scene 11 loader\nscene 12 concepts\nscene 11 loader\nscene 1 mainMenu")]
    [InlineData("ButtonSoundtracks", "scene 11 loader\nscene 13 soundtrack\nscene 11 loader\nscene 1 mainMenu")]
    [InlineData("ButtonGuides", "scene 11 loader\nscene 24 guides\nscene 11 loader\nscene 1 mainMenu")]
    public void EachExtraLoadsItsSceneThroughTheLoaderAndLeadsBack(string button, string scenes)
    {
        using var run = new GameRun();
        Assert.Contains(scenes, run.Probe("MainMenuTests.WatchedMenu",
            Then(NoProfile, "click ButtonExtras", "click " + button, "wait 1", "click ButtonBack", "wait 2")));
    }

    [Fact]
    public void TheTrophyButtonLoadsTheTrophyScreenWithoutTheLoader()
    {
        using var run = new GameRun();
        // Scene 10 follows the main menu directly, with no loader between them.
        Assert.Contains("scene 1 mainMenu\nscene 10 trophies", run.Probe("MainMenuTests.WatchedMenu", Then(NoProfile, "click ButtonTrophy", "wait 1")));
    }

    // The menu of an edition with extras and trophies, with every scene that becomes active logged.
    public static IEnumerator WatchedMenu()
    {
        // The edition flags are set in code here, where the other tests pass --collector and
        // --trophies. Watch(targets: false) logs scenes without the loader's target, and the main
        // menu is registered under its id before being loaded by it.
        ProjectSettings.I.isLORVOZA_Collector = true;
        ProjectSettings.I.isTrophiesEnabled = true;
        Scenarios.Watch(targets: false);
        Player.RegisterScene(TransitionManager.idSceneMainMenu, "mainMenu", MainMenuScene.Build);
        SceneManager.LoadScene(TransitionManager.idSceneMainMenu);
        yield break;
    }
}
