// The tutorials as the player meets them: level 1's steps with their hints and arrows, the tutorials of the later
// levels and of the shop, each from its level or its trigger, and turning tips off.
using System.Collections;
using Xunit;

public class TutorialTests
{
    // A new player, "Ann", from the main menu through the map and the first comic into level 1.
    private static readonly string[] IntoLevel1 = [.. Scenarios.ToLevel1(tipsOff: false), "click ButtonStart"];

    // What the player sees of the tutorial: the hint's text and the arrow.
    private static readonly string[] Hint = { "show Canvas/PanelHint/Text", "show ArrowTutorial" };

    // The profile "Ann" with the levels before this one passed.
    private static IEnumerator Level(int number) => Scenarios.Level(number, 10000, tipsOff: false);

    public static IEnumerator Level2() => Level(2);
    public static IEnumerator Level3() => Level(3);
    public static IEnumerator Level4() => Level(4);
    public static IEnumerator Level5() => Level(5);
    public static IEnumerator Level6() => Level(6);
    public static IEnumerator Level7() => Level(7);
    public static IEnumerator Level9() => Level(9);
    public static IEnumerator Level15() => Level(15);
    /// <summary>
    /// This passes three levels, so the next day is level 4 and the shop opens before it.
    /// </summary>
    public static IEnumerator ThreeLevels() => Scenarios.Passed(3, 10000, tipsOff: false);

    [Fact]
    public void LevelOnesTutorialLeadsThroughServingFruitAndSteakWithAHintAndAnArrowAtEachStep()
    {
        using var run = new GameRun();
        // Hint is shown after each step, so the output holds one text and one arrow for every step
        // of the tutorial.
        string output = run.Play([.. IntoLevel1, "wait 0.5", .. Hint, "wait 2.5", .. Hint,
            "click Table1", "wait 3", .. Hint, "click Fruitbin1_1(Clone)", "wait 1", .. Hint,
            "click Table1", "wait 3", .. Hint, "click Table1", "wait 1", .. Hint, "hover Coin(Clone)", "wait 17", .. Hint,
            "click Table2", "wait 3", .. Hint, "click IngredientsTableTray01", "wait 2", .. Hint,
            "click Burner01", "wait 4", "click Burner01", "wait 2", .. Hint, "click Table2", "wait 3", .. Hint, "show ButtonTutorial"]);
        Scenarios.InOrder(output,
            "Text \"Welcome to your cafe! Give the customers menus, serve their orders and take their money.\"\n"
                + "unknown path: ArrowTutorial\n",
            "Text \"A customer has come in. Click the table to give them the menu.\"\nArrowTutorial\n",
            "Text \"The customer wants fruit. Click the fruit bin to take some.\"\nArrowTutorial\n",
            "Text \"Now click the customer's table to serve the fruit.\"\nArrowTutorial\n",
            "Text \"The customer has paid. Click the table to take the money.\"\nArrowTutorial\n",
            "Text \"A coin! Click it to pick it up.\"\nArrowTutorial\n",
            "Text \"Another customer! Click the table to give them the menu.\"\nArrowTutorial\n",
            "Text \"The customer wants a steak. Take raw meat from the ingredients table.\"\nArrowTutorial\n",
            "Text \"Put the meat on the burner and wait until it is cooked.\"\nArrowTutorial\n",
            "Text \"The steak is ready. Bring it to the customer.\"\nArrowTutorial\n");
        // Once the steak is served, the hint, the arrow and the tutorial button are all gone.
        Assert.EndsWith("unknown path: Canvas/PanelHint/Text\nunknown path: ArrowTutorial\nunknown path: ButtonTutorial\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    // Each tutorial from its level (the profile with the levels before it passed) to its first hint and arrow: at the
    // level's start (2, 15), when the first client comes (3), orders iced juice (4) or dessert (6), when a new kind of
    // client comes (5, 7, 9); then level 3's juice order points at the juicer. Level 6 first shows the new recipes,
    // level 7 first welcomes the new clients without an arrow.
    [Theory]
    [InlineData(2, "Text \"This is your tray. It shows what the waiter is carrying.\"")]
    [InlineData(3, "Text \"The bubble above a customer shows what they want.\"\nArrowTutorial\n"
        + "Text \"This customer wants juice. Put fruit in the juicer and wait until the juice is ready.\"",
        "wait 2", "show Canvas/PanelHint/Text", "show ArrowTutorial", "click Canvas/PanelHint/ButtonOk", "click Table1", "wait 3")]
    [InlineData(4, "Text \"This customer wants iced juice. Chill the juice in the freezer.\"", "wait 2", "click Table1", "wait 3")]
    [InlineData(5, "Text \"A new customer! Keep an eye on her mood and serve her quickly.\"", "wait 13")]
    [InlineData(6, "Image20 [Fruit03]\n    Image21 [Dessert03]\nText \"A dessert! Take fruit from the fruit bin and bring it to John.\"",
        "wait 1", "show CanvasUI", "click ButtonClose", "wait 2", "click Table1", "wait 3")]
    [InlineData(7, "Text \"New customers are coming today. Watch their mood!\"\nunknown path: ArrowTutorial\n"
        + "Text \"This is a busy manager. He has little patience, so serve him first.\"",
        "wait 1", "show Canvas/PanelHint/Text", "show ArrowTutorial", "wait 9")]
    [InlineData(9, "Text \"A food critic! Serve him quickly and keep him happy.\"", "wait 2")]
    [InlineData(15, "Text \"These are the fireworks. Launch them to cheer up all your customers!\"", "wait 1")]
    public void EachLevelsTutorialStartsWithItsLevelAndShowsItsFirstHint(int level, string shown, params string[] steps)
    {
        using var run = new GameRun();
        string output = Scenarios.PlayLevel(run, "TutorialTests.Level" + level, [.. steps, .. Hint]);
        // Each case's expected text is followed by the arrow, so the last hint must point
        // somewhere.
        Assert.EndsWith(shown + "\nArrowTutorial\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    // The shop of level 4, before the waiter's shoes are bought, launches the Collection tutorial: its button shows.
    // (Its steps wait for a level start, which never comes in the shop; the shop tutorial of level 2 is in ShopTests.)
    [Fact]
    public void TheCollectionTutorialStartsInTheShopOfLevelFour()
    {
        using var run = new GameRun();
        // The shop is reached with no extra command-line arguments. Day 4 confirms that this is
        // the shop of level 4.
        string output = Scenarios.PlayAfter(run, "TutorialTests.ThreeLevels", [], [.. Scenarios.ToShop,
            "show TextClock", "show TutorialImplementCollection", "show TutorialButton"]);
        Assert.EndsWith("TextClock \"Day 4\"\nTutorialImplementCollection\nTutorialButton\n", output);
    }

    // The box of the hint's Turn off stops the running tutorial, and tutorials stay off: the settings show the tips off,
    // and the level started again has none.
    [Fact]
    public void TurningTipsOffStopsTheTutorialAndKeepsItOff()
    {
        using var run = new GameRun();
        string output = Scenarios.Quiet(run.Play([.. IntoLevel1, "wait 3", "click ButtonTurnOff", "show Canvas/PanelShowBox/Message",
            "click ButtonYes", "wait 1", .. Hint, "show ButtonTutorial", "click Table1", "wait 3", "show Canvas/PanelHint/Text",
            "click ButtonPause", "click ButtonSettings", "show ToggleDisableTips", "click Canvas/PanelSettings/ButtonOk",
            "click ButtonRestart", "click ButtonYes", "wait 3", "show ButtonTutorial", "click ButtonStart", "wait 3", .. Hint,
            "show Restaurant/Tables/Table1/Client/Bubble/Order"]));
        // After Yes, neither the hint nor the arrow nor the tutorial button comes back, even when
        // the table is clicked later.
        Assert.Contains("Message \"Turn off the tips?\"\nunknown path: Canvas/PanelHint/Text\nunknown path: ArrowTutorial\n"
            + "unknown path: ButtonTutorial\nunknown path: Canvas/PanelHint/Text\n", output);
        // The restarted level has no tutorial, yet its first client still asks for the menu, so
        // play goes on without tips.
        Assert.EndsWith("ToggleDisableTips [x]\nunknown path: ButtonTutorial\nunknown path: Canvas/PanelHint/Text\nunknown path: ArrowTutorial\n"
            + "Order [menu]\n", output);
    }
}
