// A level as the player plays it: the start window, clients and their orders, the stations and the inventory,
// serving, payment and tips, moods, and the result with what a passed level saves.
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives level play in a separate game process for each test and checks what that process prints.
/// Each test makes a GameRun and feeds it a command script. The script goes either through
/// PlayLevel1, which walks a new profile to level 1, or through Scenarios.PlayLevel with the probe
/// Level3. The test then matches the printed lines in order with Scenarios.InOrder, and most tests
/// also reject any "Exception". Level3 and Saved are probes named by string and run inside the
/// game. The saved-result test plays and then probes on one GameRun, so its second process reads
/// the data folder the first one wrote.
/// </summary>
public class LevelTests
{
    // Level 1 served in full and quickly enough for every tip: Fruit01 at table 1 (1 s), Meat01 at table 2 (16 s),
    // Fruit01 and Meat01 at table 1 (31 s); the meat is cooked before each client orders it.
    private static readonly string[] ServeLevel1 =
    {
        "click ButtonStart", "wait 2",
        "click Table1", "wait 3", "click Fruitbin1_1(Clone)", "click Table1", "wait 4", "click Table1", "wait 1",
        "hover Coin(Clone)", "click IngredientsTableTray01", "click Burner01", "wait 6",
        "click Table2", "wait 3", "click Burner01", "click Table2", "wait 3", "click Table2", "wait 1",
        "hover Coin(Clone)", "click IngredientsTableTray01", "click Burner01", "wait 6",
        "click Burner01", "click Fruitbin1_1(Clone)", "wait 3",
        "click Table1", "wait 3", "click Table1", "click Table1", "wait 3", "click Table1", "wait 1",
        "hover Coin(Clone)", "wait 5",
    };

    // A new player, "Ann", with tips off, from the main menu through the map and the first comic to level 1's start window.
    private static string PlayLevel1(GameRun run, params string[] commands) =>
        run.Play([.. Scenarios.ToLevel1(tipsOff: true), .. commands]);

    // The profile "Ann", tips off, with levels 1 and 2 passed, then level 3.
    public static IEnumerator Level3() => Scenarios.Level(3, 40, tipsOff: true);

    /// <summary>
    /// Probe that reads back what level 1 left in Ann's profile after one frame. It prints one line
    /// in the exact form the saved-result test matches, such as "level 1 scores 90 tasks
    /// ServeCustomersTask piasters 5", with the ProgressTasks keys joined by commas.
    /// </summary>
    public static IEnumerator Saved()
    {
        ConfigsData.I.LoadConfigs();
        UserData.I.DoInit("Ann");
        yield return null;
        DumpLevel dump = UserData.I.GetDumpLevel(1);
        Debug.Log($"level 1 scores {dump.Scores} tasks {string.Join(",", dump.ProgressTasks.Keys)} piasters {UserData.I.Piasters}");
    }

    [Fact]
    public void TheLevelStartsWithItsGoalAndTasksAndItsClientsComeAtTheirTimes()
    {
        // Disposing the run deletes its temporary data folder, so nothing this test saves reaches
        // another test.
        using var run = new GameRun();
        // The shows come 0.5 s, 2 s and 17 s after Start, either side of the client arrivals at 1
        // s and 16 s. Table1 first holds only its PointDrop, then Client01, and Table2 has
        // Client02 by 17 s.
        string output = PlayLevel1(run, "show PanelStart", "show Clocks", "click ButtonStart", "wait 0.5",
            "show Restaurant/Tables/Table1/Client", "wait 1.5", "show Restaurant/Tables/Table1/Client", "show Clocks",
            "wait 15", "show Restaurant/Tables/Table2/Client", "show Clocks");
        // TextClients counts the clients still to come: 3 before Start, 2 once Client01 sits and 1
        // once Client02 does. A newly seated client starts at mood7 with the menu in her bubble.
        Scenarios.InOrder(output, "Title \"Day 1\"", "Goal \"$35\"", "Expert \"$75\"", "Task1 \"Serve 2 customers\"", "ButtonStart",
            "TextClients \"3\"", "Client\n  PointDrop",
            "Client\n  Shadow\n  Client01\n  MoodMeter [mood7]", "Order [menu]", "TextClients \"2\"",
            "Client\n  Shadow\n  Client02\n  MoodMeter [mood7]", "Order [menu]", "TextClients \"1\"");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ClickingAClientsTableSendsTheWaiterToTakeTheOrderThatShowsInTheBubble()
    {
        using var run = new GameRun();
        // Table1 is shown before the click and 3 s after it, while the waiter takes the order, so
        // the bubble goes from menu to Fruit01 and the mood from 7 to 8.
        string output = PlayLevel1(run, "click ButtonStart", "wait 2", "show Table1", "click Table1", "show ObjectPool",
            "wait 3", "show Table1", "show ObjectPool");
        Scenarios.InOrder(output, "MoodMeter [mood7]", "Order [menu]", "Pointer(Clone)", "MoodMeter [mood8]", "Order [Fruit01]");
        // The tail is the last ObjectPool listing with the pooled MoodEffect as its only child, so
        // Pointer(Clone) is no longer there by then.
        Assert.EndsWith("ObjectPool\n  MoodEffect(Clone)\n    View\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void FruitAndJuiceGoIntoTheInventoryAndTheTrashBinEmptiesIt()
    {
        using var run = new GameRun();
        // The fruit goes into the blender, whose progress bar starts at 0., and about 4.5 s later
        // JuicerTray1 holds a Fruit01+Juice dish.
        string output = Scenarios.PlayLevel(run, "LevelTests.Level3", "wait 1",
            "click Fruitbin1_1(Clone)", "wait 2", "show Inventory", "click Blender1", "wait 1.5", "show CanvasUI",
            "wait 3", "show JuicerTray1", "click JuicerTray1", "wait 1", "show JuicerTray1", "show Inventory",
            "click Trashbin", "wait 3", "show Inventory");
        // An empty Dish under JuicerTray1 shows the juice was taken, and the inventory then holds
        // the fruit and the juice as two items.
        Scenarios.InOrder(output, "Items1\n    Item1 [Fruit01]", "BlenderProgressBar(Clone) =0.",
            "JuicerTray1\n  Target\n  Dish [Fruit01+Juice]", "JuicerTray1\n  Target\n  Dish\n",
            "Items2\n    Item1 [Fruit01]\n    Item2 [Fruit01+Juice]");
        // After the trash bin, the last listing is a bare Inventory line with no items under it.
        Assert.EndsWith("Items2\n    Item1 [Fruit01]\n    Item2 [Fruit01+Juice]\nInventory\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheRightDishRaisesTheMoodTheWrongOneStaysAndPaymentAndTipAddToTheMoney()
    {
        using var run = new GameRun();
        // The raw meat is picked up before the order comes in. Offering Table1 that wrong dish
        // leaves it in the inventory, while the fruit from Fruitbin1_1 is accepted.
        string output = PlayLevel1(run, "click ButtonStart", "wait 2", "click Table1", "click IngredientsTableTray01",
            "wait 3", "click Table1", "wait 1.5", "show Table1", "show Inventory",
            "click Fruitbin1_1(Clone)", "click Table1", "wait 2", "show ObjectPool", "show Table1", "show Inventory",
            "click Table1", "wait 0.5", "show CanvasUI", "show PanelPigText", "show ObjectPool",
            "hover Coin(Clone)", "wait 1.5", "show PanelPigText");
        // The score_goal fill reads 0.14 after the $5 payment and 0.71 once the coin is hovered,
        // which is 5 and 25 of level 1's $35 goal.
        Scenarios.InOrder(output,
            "Order [Fruit01]", "Items1\n    Item1 [Meat01_raw]",
            "View [mood_up]", "Cash", "Items1\n    Item1 [Meat01_raw]",
            "SuccessElement(Clone)\n    Cost \"5$\"", "Fill [score_goal] fill=0.14", "Coin(Clone) [coin_silver]",
            "Fill [score_goal] fill=0.71");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AClientLeftWaitingLosesMoodUntilSheLeavesAngry()
    {
        using var run = new GameRun();
        // Left unserved, the client drops from mood7 at 2 s to mood2 with an angry bubble at 14 s.
        // By 19 s the Client01 listing has lost its Shadow, MoodMeter and Order, and a mood_leave
        // view sits in the ObjectPool.
        string output = PlayLevel1(run, "click ButtonStart", "wait 2", "show Restaurant/Tables/Table1/Client",
            "wait 12", "show Restaurant/Tables/Table1/Client", "wait 5", "show Restaurant/Tables/Table1/Client",
            "show ObjectPool");
        Scenarios.InOrder(output, "MoodMeter [mood7]", "Bubble [bubble]\n    Order [menu]",
            "MoodMeter [mood2]", "Bubble [bubble_angry]\n    Order [menu]",
            "Client01\n  PointDrop\n  Bubble [bubble_angry]\n    PointTask\n", "View [mood_leave]");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void APassedLevelShowsItsResultSavesAndContinuesToTheNextLevelsShop()
    {
        using var run = new GameRun();
        // ServeLevel1 ends with $90, over the $75 expert target, so the expert result panel shows.
        // Continue then leads to the screen whose TextClock reads "Day 2".
        string output = PlayLevel1(run, [.. ServeLevel1, "show Canvas", "click ButtonContinue", "wait 3", "show TextClock"]);
        Scenarios.InOrder(output, "TextTarget \"Expert: $75\"", "Task1Icon [task_done]", "Fill [score_full]", "Text \"5\"",
            "PanelFinishExpert\n    Score \"$90\"", "Task1Icon [task_done]", "ButtonContinue", "TextClock \"Day 2\"");
        Assert.DoesNotContain("Exception", output);
        // A second process on the same data folder runs Saved, so the score of 90, the done task
        // and the 5 piasters all come from what the passed level saved.
        Assert.Contains("level 1 scores 90 tasks ServeCustomersTask piasters 5", run.Probe("LevelTests.Saved"));
    }

    // An achievement that level 1 raises is shown at its end, before the result; the trophy screen then shows it too,
    // key L there raises each achievement, and Back returns to the main menu.
    [Fact]
    public void AnAchievementRaisedInTheLevelIsShownAtItsEndAndOnTheTrophyScreen()
    {
        using var run = new GameRun();
        // Without ServeLevel1's final "wait 5", the end is seen 0.5 s after the last tip. At that
        // point the achievement element is up and the result panel does not exist yet; 4 s later
        // the result panel is there.
        string output = run.PlayWith(["--trophies", "--cheats"], [.. Scenarios.ToLevel1(tipsOff: true), .. ServeLevel1[..^1],
            "wait 0.5", "show PanelFinishExpert", "show CanvasUI", "wait 4", "show PanelFinishExpert", "click ButtonMainMenu",
            "wait 3", "click ButtonTrophy", "wait 1", "show Canvas/servecustomers", "key L", "wait 1",
            "show Canvas/servecustomers", "click ButtonBack", "wait 3", "show TextWelcome"]);
        // Three served clients make servecustomers read 3/100 with its first icon. After key L it
        // reads 100/500 with the second icon.
        Scenarios.InOrder(output, "unknown path: PanelFinishExpert",
            "AchievmentElement(Clone)\n    Icon [servecustomers 1]\n    Progress \"3/100\"", "PanelFinishExpert\n  Score \"$90\"",
            "servecustomers\n  Icon [servecustomers 1]\n  Progress \"3/100\"",
            "servecustomers\n  Icon [servecustomers 2]\n  Progress \"100/500\"", "TextWelcome \"Welcome, Ann!\"");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AFailedLevelCanBeRestartedAndLeftForTheMainMenu()
    {
        using var run = new GameRun();
        // 55 s with nothing served ends level 1 failed at $0. ButtonRestart brings back the Day 1
        // start window, and the second failure is left through the main menu.
        string output = PlayLevel1(run, "click ButtonStart", "wait 55", "show PanelFinishFail", "click ButtonRestart",
            "wait 3", "show PanelStart", "click ButtonStart", "wait 55", "click ButtonMainMenu", "wait 3", "show Canvas");
        Scenarios.InOrder(output, "PanelFinishFail\n  Score \"$0\"", "Task1Icon [task_fail]", "ButtonRestart",
            "PanelStart\n  Title \"Day 1\"", "TextWelcome \"Welcome, Ann!\"");
        Assert.DoesNotContain("ButtonContinue", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheWaiterCarriesTwoItemsInTheFirstWorld()
    {
        using var run = new GameRun();
        // Both hands hold fruit, so clicking the tray takes nothing and the raw meat stays on it.
        string output = Scenarios.PlayLevel(run, "LevelTests.Level3",
            "click Fruitbin1_1(Clone)", "click Fruitbin1_1(Clone)", "click IngredientsTableTray01", "wait 4",
            "show Inventory", "show IngredientsTableTray01");
        Assert.EndsWith("Items2\n    Item1 [Fruit01]\n    Item2 [Fruit01]\nIngredientsTableTray01\n  Target\n  Dish [Meat01_raw]\n", output);
    }

    [Fact]
    public void MeatLeftOnTheBurnerBurnsAndGoesToTheTrash()
    {
        using var run = new GameRun();
        // The meat sits on the burner for 14 s, against the 6 s ServeLevel1 waits for cooked meat,
        // and comes back as _BurntFood, which the trash bin then clears.
        string output = Scenarios.PlayLevel(run, "LevelTests.Level3",
            "click IngredientsTableTray01", "click Burner01", "wait 14", "click Burner01", "wait 1", "show Inventory",
            "click Trashbin", "wait 3", "show Inventory");
        Scenarios.InOrder(output, "Items1\n    Item1 [_BurntFood]");
        Assert.EndsWith("Item1 [_BurntFood]\nInventory\n", output);
    }

    [Fact]
    public void TheBarGrillsThePlatesMeatAndTheAdditionalTableKeepsADish()
    {
        using var run = new GameRun();
        // Clicking Plate01 starts the bar's grill. About 4.5 s later BarTray01 holds Meat01, which
        // is set on AdditionalTableTray01, leaving the inventory empty, and then taken back.
        string output = Scenarios.PlayLevel(run, "LevelTests.Level3",
            "click Plate01", "wait 1.5", "show Bar", "wait 3", "show BarTray01", "click BarTray01",
            "click AdditionalTableTray01", "wait 3", "show AdditionalTableTray01", "show Inventory",
            "click AdditionalTableTray01", "wait 1", "show Inventory");
        Scenarios.InOrder(output, "ProgressBar =0.", "GrillEffect", "BarTray01\n  Target\n  Dish [Meat01]",
            "AdditionalTableTray01\n  Target\n  Dish [Meat01]", "Inventory\n", "Items1\n    Item1 [Meat01]");
        Assert.DoesNotContain("Exception", output);
    }
}
