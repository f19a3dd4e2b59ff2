// The stations of a level as the player uses them: the bar with its bartender, John's desserts, the freezer, the sauce
// and bread stands, the dog, the firework, combos and bonus tasks, and the stations of each world.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each level scenario here passes the earlier levels with 10000 and tips off, then loads the
/// level; the tests start it with the shop's start button and play.
/// </summary>
public class StationTests
{
    // Hosts a scenario's part that goes on in the level the scenario loads.
    public class LevelProbe : MonoBehaviour
    {
    }

    // The profile "Ann", tips off, with the first levels passed.
    private static IEnumerator Passed(int count) => Scenarios.Passed(count, 10000, tipsOff: true);

    // The levels before this one passed, then the level itself.
    private static IEnumerator Level(int number) => Scenarios.Level(number, 10000, tipsOff: true);

    /// <summary>
    /// One public parameterless method per level, because the probe finds a scenario by name and
    /// calls it without arguments; PlayLevel builds these names as "Level" plus the number.
    /// </summary>
    public static IEnumerator Level3() => Level(3);
    public static IEnumerator Level4() => Level(4);
    public static IEnumerator Level6() => Level(6);
    public static IEnumerator Level10() => Level(10);
    public static IEnumerator Level15() => Level(15);
    public static IEnumerator Level16() => Level(16);
    public static IEnumerator Level18() => Level(18);
    public static IEnumerator Level21() => Level(21);
    public static IEnumerator Level41() => Level(41);

    // Worlds 1-3 passed: the Collector world is open.
    public static IEnumerator SixtyLevels() => Passed(60);

    // Level 3 played before with its payments task done.
    public static IEnumerator Level3TaskDone()
    {
        // Levels 1 and 2 are passed, then level 3 is saved with 60 and TakeMoneyTask done before
        // it is loaded.
        yield return Passed(2);
        UserData.I.SaveDump(Scenarios.Result(3, 60, "TakeMoneyTask"));
        TransitionManager.I.LoadLevel(3);
    }

    // Level 3, where blender 1 fails to hand its juice over: the juice goes to its tray all the same.
    public static IEnumerator BlenderFails()
    {
        // The watcher starts before the level is made and keeps polling through its load.
        Scenarios.Lasting<LevelProbe>().StartCoroutine(FailBlender());
        yield return Level(3);
    }

    private static IEnumerator FailBlender()
    {
        while (GameObject.Find("Blender1") == null)
        {
            yield return null;
        }
        // One second after Blender1 appears its failure callback is called directly, without a
        // real failed hand-over.
        yield return new WaitForSeconds(1f);
        GameObject.Find("Blender1").GetComponent<BlenderObject>().FailedCallback();
    }

    // Once the level has a T, changes it.
    private static IEnumerator Change<T>(System.Action<T> change) where T : Object
    {
        // Polled once a frame, since the level and its T come only after the load Level starts.
        while (Object.FindObjectOfType<T>() == null)
        {
            yield return null;
        }
        change(Object.FindObjectOfType<T>());
    }

    // The level, with a T of it changed once it is there.
    private static IEnumerator LevelWith<T>(int number, System.Action<T> change) where T : Object
    {
        // Started first so the change lands as soon as the level's T exists.
        Scenarios.Lasting<LevelProbe>().StartCoroutine(Change(change));
        yield return Level(number);
    }

    // Level 4, where the freezer is set up once more, as a shop's preview does.
    public static IEnumerator FreezerSetUpAgain() => LevelWith<FreezerObject>(4, freezer => freezer.Init());

    // Level 3, where the bar has no grill effect of its own and takes one from the pool.
    public static IEnumerator BarWithoutGrill() =>
        LevelWith<BarController>(3, bar => Make.Set(bar, "_grillEffect", null, "_needGrillEffect", true));

    // Level 4, where the waiter has no sorting group and each turn of the waiter is logged.
    public static IEnumerator WaiterWithoutSortingGroup() => LevelWith<CharacterSpriteController>(4, waiter =>
    {
        waiter.sortingGroup = null;
        // Turns runs on its own lasting host, so it keeps logging after this change returns.
        Scenarios.Lasting<LevelProbe>().StartCoroutine(Turns(waiter.transform));
    });

    private static IEnumerator Turns(Transform waiter)
    {
        // Starting at 0 makes the first frame log the waiter's initial direction, whatever its
        // sign.
        float facing = 0f;
        while (true)
        {
            // Only a change of localScale.x is logged, one line per turn; a positive x counts as
            // facing right.
            if (waiter.localScale.x != facing)
            {
                facing = waiter.localScale.x;
                Debug.Log(facing > 0f ? "waiter faces right" : "waiter faces left");
            }
            yield return null;
        }
    }

    /// <summary>
    /// Split on the whole string counts non-overlapping matches: "a1a1a" split on "a1" gives 3
    /// pieces, so 2.
    /// </summary>
    private static int Count(string output, string part) => output.Split(part).Length - 1;

    /// <summary>
    /// Names one of the LevelN scenarios above; a level without one has no scenario to find.
    /// </summary>
    private static string PlayLevel(GameRun run, int number, params string[] commands) =>
        Scenarios.PlayLevel(run, "StationTests.Level" + number, commands);

    [Fact]
    public void TwoPlateOrdersGrillOneAfterTheOtherOntoBothBarTraysWhileTheBartenderCooks()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 3, "click Plate01", "wait 1", "click Plate01", "wait 1", "show Bar", "wait 7",
            "show BarTray01", "show BarTray02");
        // The second order's input comes only after the first grill has started, and both trays
        // end with meat.
        Scenarios.InOrder(output, "Bar input 1000", "ProgressBar =0.", "GrillEffect", "Bar input 1000",
            "BarTray01\n  Target\n  Dish [Meat01]", "BarTray02\n  Target\n  Dish [Meat01]");
        // InOrder proves at least two inputs; Count rules out a third.
        Assert.Equal(2, Count(output, "Bar input 1000\n"));
        // An exception logged anywhere in the run fails the test, even when every dish arrives.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void JohnMakesADessertOfEachFruitBroughtAndTheBarServesThemAllEvenAThird()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 6, "wait 1", "click Fruitbin1_1(Clone)", "click Fruitbin2_1(Clone)", "wait 1",
            "click John", "wait 3", "click John", "wait 1", "show DessertIndicators", "click Fruitbin1_1(Clone)", "wait 2",
            "click John", "wait 11", "show BarTray01", "show BarTray02", "click BarTray01", "wait 5", "show BarTray01",
            "show Inventory");
        // Fruits 1 and 2 give bar inputs 1000001 and 1000002; the third dessert, again of fruit 1,
        // waits until BarTray01 is emptied into the inventory and then fills it.
        Scenarios.InOrder(output, "Bar input 1000001", "DessertIndicators\n  DessertIndicator(Clone)\n    Icon [Dessert02]",
            "Bar input 1000002", "Bar input 1000001", "BarTray01\n  Target\n  Dish [Dessert01]",
            "BarTray02\n  Target\n  Dish [Dessert02]", "BarTray01\n  Target\n  Dish [Dessert01]",
            "Items1\n    Item1 [Dessert01]");
        Assert.DoesNotContain("DessertIndicatorCount", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Theory]
    [InlineData("Level4")]
    [InlineData("FreezerSetUpAgain")]
    public void TheFreezerAddsIceToAJuiceAndGivesItBack(string scenario)
    {
        using var run = new GameRun();
        // Both scenarios must pass the same way: FreezerSetUpAgain calls Init on the level's
        // freezer a second time before play.
        string output = Scenarios.PlayLevel(run, "StationTests." + scenario, "wait 1", "click Blender2", "wait 4",
            "click JuicerTray2", "click Freezer lvl 1", "wait 1.5", "show CanvasUI", "show Inventory", "wait 3",
            "click Freezer lvl 1", "wait 1", "show Inventory");
        // The ice shows on the freezer's icon while it works and on the juice carried after the
        // second click.
        Scenarios.InOrder(output, "FreezerProgressBar(Clone) [freezer_progress", "Icon [Fruit02+Juice+Ice]\nInventory\n",
            "Items1\n    Item1 [Fruit02+Juice+Ice]");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ABarWithoutAGrillEffectOfItsOwnGrillsWithOneFromThePool()
    {
        using var run = new GameRun();
        // With _grillEffect null and _needGrillEffect true, a GrillEffect(Clone) must turn up in
        // the pool while the meat grills.
        string output = Scenarios.PlayLevel(run, "StationTests.BarWithoutGrill", "click Plate01", "wait 1.5", "show ObjectPool",
            "wait 3", "show BarTray01");
        Scenarios.InOrder(output, "GrillEffect(Clone)", "BarTray01\n  Target\n  Dish [Meat01]");
        Assert.DoesNotContain("Exception", output);
    }

    // The waiter crosses the bar's depth to the freezer and back, and keeps facing right once it stops at the trash bin.
    [Fact]
    public void AWaiterWithoutASortingGroupWalksBehindTheBarAndKeepsFacingWhereItWent()
    {
        using var run = new GameRun();
        string output = Scenarios.PlayLevel(run, "StationTests.WaiterWithoutSortingGroup", "click Freezer lvl 1", "wait 2",
            "click Trashbin", "wait 3");
        Scenarios.InOrder(output, "waiter faces left", "waiter faces right");
        // After the last "faces right" no "faces left" may follow, so the waiter keeps facing
        // right while at the trash bin.
        Assert.DoesNotContain("waiter faces left", output.Substring(output.LastIndexOf("waiter faces right")));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheSaucePipeAndTheBreadPipeAddTheirsToTheMeatCookedOnTheBurner()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 10, "show Restaurant/Stations/Sauces1", "show Restaurant/Stations/Bread1",
            "click IngredientsTableTray01", "click Burner01", "click SaucePipe1", "wait 6", "show Inventory",
            "click Burner01", "wait 1", "show Inventory", "click BreadPipe1", "wait 2", "show Inventory");
        // Level 10 has one sauce pipe and one bread pipe; the sauce is carried alone first, then
        // joins the meat, then the bread is added.
        Scenarios.InOrder(output, "Sauces1_1(Clone)\n    SaucePipe1\n      Target\nBread1\n  Bread1_1(Clone)\n    BreadPipe1\n",
            "Items1\n    Item1 [Sauce01]", "Items1\n    Item1 [Meat01+Sauce01]", "Items1\n    Item1 [Meat01+Bread01+Sauce01]");
        Assert.DoesNotContain("SaucePipe2", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnyBreadGoesOntoAMeatWithSauceLeftOnTheAdditionalTable()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 16, "click IngredientsTableTray01", "click Burner01", "click SaucePipe1", "wait 6",
            "click Burner01", "wait 1", "click AdditionalTableTray01", "wait 2", "click BreadPipe2", "wait 2",
            "click AdditionalTableTray01", "wait 2", "show Inventory");
        // BreadPipe2's bread still gives Bread02 on the meat with sauce that was left on the
        // additional table.
        Assert.EndsWith("Items1\n    Item1 [Meat01+Bread02+Sauce01]\n", output);
    }

    [Fact]
    public void TheFullFireworkBlowsUpLiftsTheMoodDropsCoinsCompletesItsTaskAndFillsAgain()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 15, "wait 3", "show Table1", "show CanvasUI", "click Firework1_1(Clone)",
            "wait 1.5", "show ObjectPool", "wait 1", "show Table1", "show ObjectPool", "show PanelStatus", "show CanvasUI");
        // The full firework raises the mood from mood7 to mood9, drops a copper coin, marks task 2
        // done and starts again with an empty fill.
        Scenarios.InOrder(output, "MoodMeter [mood7]", "FireworkProgressBar(Clone)\n    Fill\n", "Spark(Clone)",
            "MoodMeter [mood9]", "View [mood_up]", "Coin(Clone) [coin_copper]", "Task2Icon [task_done]",
            "FireworkProgressBar(Clone)\n    Fill fill=0.0");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheDogCarriesACookedDishToTheAdditionalTableAndFetchesADroppedCoin()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 18, "click IngredientsTableTray01", "click Burner01", "wait 6", "show Burner01",
            "show AdditionalTableTray01", "click Firework1_1(Clone)", "wait 3", "show ObjectPool", "show PanelPigText",
            "wait 3", "show ObjectPool", "show PanelPigText");
        // The burner's dish is gone once the dog has carried it to the tray; the score fill goes
        // from 0.00 to 0.08 once the dropped coin is fetched.
        Scenarios.InOrder(output, "Burner01\n  PointProgressBar\n  Target\n  Dish\n", "AdditionalTableTray01\n  Target\n  Dish [Meat01]",
            "Coin(Clone) [coin_copper]", "Fill [score_goal] fill=0.00", "Fill [score_goal] fill=0.08");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheSameActionInARowShowsTheComboAndCompletesItsTaskForFivePiasters()
    {
        using var run = new GameRun();
        string output = PlayLevel(run, 3, "wait 2", "click Table1", "click Blender1", "wait 5", "click JuicerTray1",
            "click Blender1", "wait 4", "click JuicerTray1", "wait 1", "click Table2", "wait 1", "show CanvasUI",
            "wait 2", "click Table1", "click Table2", "wait 1", "show PanelStatus", "show Piasters",
            "wait 2", "click Table1", "click Table2", "wait 1", "show PanelStatus", "show Piasters");
        // Each finished task pays 5 piasters: 5 after task 2's combo, 10 once task 1 is done too.
        Scenarios.InOrder(output, "ComboElement(Clone)\n    Text \"Combo x1!\"",
            "TextTask2 \"Serve 2 orders in a row\"\n  Task2Icon [task_done]", "Text \"5\"",
            "Task1Icon [task_done]\n  Task2Icon [task_done]", "Text \"10\"");
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ATaskDoneInAnEarlierPlayStartsDoneAndPaysNoMore()
    {
        using var run = new GameRun();
        string output = run.Probe("StationTests.Level3TaskDone", "wait 3", "show PanelStatus", "show Piasters");
        // Task 1 starts done and the piasters stay at 0, so a task done in an earlier play pays
        // nothing now.
        Assert.Contains("TextTask2 \"Serve 2 orders in a row\"\n  Task1Icon [task_done]\n  PoofPiasters\nPiasters\n  Text \"0\"\n", output);
    }

    [Fact]
    public void ABlenderThatFailsToHandItsJuiceOverPutsItOnItsTray()
    {
        using var run = new GameRun();
        string output = run.Probe("StationTests.BlenderFails", "wait 6", "show JuicerTray1");
        // The juice lands on JuicerTray1 though the hand-over failed.
        Assert.EndsWith("JuicerTray1\n  Target\n  Dish [Fruit01+Juice]\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Theory]
    [InlineData(21, "Sauces1_1(Clone)\n      SaucePipe1\n        Target\n  Bread1\n  Firework1\n", 3)]
    [InlineData(41, "Sauces1_1(Clone)\n      SaucePipe1\n        Target\n      SaucePipe2\n        Target\n  Bread1\n    Bread1_1(Clone)\n      BreadPipe1\n", 4)]
    public void ALevelOfTheSecondAndThirdWorldPlaysWithItsStandsAndTheWaiterCarriesMore(int level, string stands, int carried)
    {
        using var run = new GameRun();
        string output = PlayLevel(run, level, "show TextClock", "show Restaurant/Stations", "click Fruitbin1_1(Clone)",
            "click Fruitbin1_1(Clone)", "click Fruitbin1_1(Clone)", "wait 2", "click Fruitbin1_1(Clone)", "wait 1", "show Inventory");
        // The clock reads the level's day, and the stations listing must contain this level's
        // stands in this exact shape.
        Scenarios.InOrder(output, $"TextClock \"Day {level}\"", stands);
        // With carried = 3 the output must end with Items3 and three lines, Item1 to Item3, each
        // [Fruit01], so at level 21 only three of the four fruits clicked are carried.
        Assert.EndsWith($"Items{carried}\n" + string.Concat(Enumerable.Range(1, carried).Select(i => $"    Item{i} [Fruit01]\n")), output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheCollectorWorldHasEveryStationAtItsTopAndItsSecondFreezerWorks()
    {
        using var run = new GameRun();
        // The --collector flag and sixty levels passed open the Collector world; level 61 is
        // reached through its map, with ButtonSkip clicked on the way.
        string output = Scenarios.PlayAfter(run, "StationTests.SixtyLevels", ["--collector"], [.. Scenarios.ToMap,
            "click ButtonCollector", "wait 1", "click Level61", "wait 1", "click Canvas/PanelStart/ButtonPlay", "wait 2",
            "click ButtonSkip", "wait 4", "show Restaurant/Stations", "click ButtonStart", "click Blender3", "wait 4",
            "click JuicerTray3", "click Freezer2 lvl 2", "wait 3", "click Freezer2 lvl 2", "wait 1", "show Inventory"]);
        // Every kind of station turns up in the listing, in this order, among them the second
        // freezer at level 2.
        Scenarios.InOrder(output, "Blenders3", "IngredientsTableTray04", "Burner04", "Plate01", "John", "AdditionalTableTray02",
            "Freezer_22(Clone)\n      Freezer lvl 2", "Freezer2 lvl 2", "SaucePipe3", "BreadPipe3", "Firework1_3(Clone)",
            "Dog1\n    DogView");
        // Blender3's juice through the second freezer comes back with ice.
        Assert.EndsWith("Items1\n    Item1 [Fruit03+Juice+Ice]\n", output);
        Assert.DoesNotContain("Exception", output);
    }
}
