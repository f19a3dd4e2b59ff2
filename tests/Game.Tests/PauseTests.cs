// The pause window of a level: time stands still until Continue; Restart, Levels and Main menu ask first and then go;
// Settings and the guide open over it.
using Xunit;

public class PauseTests
{
    [Fact]
    public void PauseHoldsTheLevelUntilContinueAndItsButtonsAskBeforeTheyLeave()
    {
        using var run = new GameRun();
        // Quiet strips the money and score lines so each asserted run of shown lines stays
        // unbroken; the fruit is clicked just before the pause, so its arrival marks when time
        // runs again.
        string output = Scenarios.Quiet(Scenarios.PlayAfter(run, "CheatTests.TwoLevels", [], [.. Scenarios.ToNextLevel,
            "click Fruitbin1_1(Clone)", "click ButtonPause", "wait 3", "show Inventory",
            "click ButtonSettings", "show Canvas/PanelSettings/SliderSound", "click Canvas/PanelSettings/ButtonOk",
            "click ButtonGuide", "show Canvas/PanelGuide/TextGuide", "click Canvas/PanelGuide/ButtonClose",
            "click ButtonRestart", "show Canvas/PanelShowBox/Message", "click ButtonNo", "show PanelShowBox",
            "click ButtonContinue", "wait 2", "show Inventory",
            "click ButtonPause", "click ButtonRestart", "click ButtonYes", "wait 3", "show PanelPigText",
            .. Scenarios.StartLevel, "click ButtonPause",
            "click ButtonLevels", "show Canvas/PanelShowBox/Message", "click ButtonYes", "wait 3", "show TextLevel"]));
        // Three paused seconds leave the inventory empty, with no item line under it; the settings
        // and guide panels still open and show over the pause.
        Assert.Contains("Inventory\nSliderSound =1.00\nTextGuide \"Level 3\\nGoal: $50, Expert: $100", output);
        // ButtonNo closes the box and keeps the level; only after Continue and two seconds does
        // the fruit reach the inventory.
        Assert.Contains("Message \"Restart the level? The progress of this level will be lost.\"\nunknown path: PanelShowBox\n"
            + "Inventory\n  Items1\n    Item1 [Fruit01]\n", output);
        Assert.Contains("PanelPigText \"$ 80\"\nMessage \"Go to the map? The progress of this level will be lost.\"\n"
            + "TextLevel \"Level 3\"\n", output);

        string menu = run.Play([.. Scenarios.ToNextLevel, "click ButtonPause", "click ButtonMainMenu",
            "show Canvas/PanelShowBox/Message", "click ButtonYes", "wait 3", "show TextWelcome"]);
        // EndsWith: the welcome of the same profile must be the last line, right after the main
        // menu's question.
        Assert.EndsWith("Message \"Go to the main menu? The progress of this level will be lost.\"\nTextWelcome \"Welcome, Ann!\"\n", menu);
    }
}
