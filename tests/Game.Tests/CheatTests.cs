// The cheats of the --cheats build, scene by scene as CheatManager maps its keys, the bot that plays a level, and
// the survey edition's end after level 16, reached with cheats.
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a GameRun, prepares a profile through Scenarios and replays commands such as
/// key, click, wait and show. It then matches the printed lines. The keys act only when Cheats is
/// among the flags.
/// </summary>
public class CheatTests
{
    // The profile "Ann", tips off, with levels 1 and 2 passed ($80 in world 1): the map opens on level 3.
    public static IEnumerator TwoLevels() => Scenarios.Passed(2, 40, tipsOff: true);

    /// <summary>
    /// Probe routine: yielding TwoLevels runs it as a nested coroutine to its end. Then each of the
    /// two named achievements is logged as its name and its progress values joined by commas.
    /// </summary>
    public static IEnumerator ReadAchievments()
    {
        yield return TwoLevels();
        foreach (Achievment achievment in UserData.I.GetAchievments(new[] { "servecustomers", "passworld1" }))
        {
            Debug.Log(achievment.Name + " " + string.Join(",", achievment.Progress));
        }
    }

    /// <summary>
    /// WithoutTheCheatsFlagTheKeysDoNothing passes an empty list instead, to show the same keys
    /// then change nothing.
    /// </summary>
    private static readonly string[] Cheats = { "--cheats" };

    // Prepares "Ann" with two levels passed, then plays from the main menu.
    private static string AfterTwoLevels(GameRun run, string[] flags, params string[] commands) =>
        Scenarios.PlayAfter(run, "CheatTests.TwoLevels", flags, commands);

    [Fact]
    public void InALevelTheKeysMoveTheMoneyTheScoreAndTheLevel()
    {
        using var run = new GameRun();
        string output = Scenarios.Quiet(AfterTwoLevels(run, Cheats, [.. Scenarios.ToNextLevel, "wait 1",
            "key Alpha1", "show Fill", "key Alpha3", "show Fill", "key G", "show TextTarget", "key E", "show Fill",
            "key N", "wait 3", "show TextClock", "click ButtonStart", "wait 2", "key B", "wait 3", "show TextClock"]));
        // Each key is followed by a show, so the tail reads in order. Alpha1 gives Fill as
        // score_full. Alpha3 gives score_goal at 0.00. G shows the $100 expert target. E gives
        // score_full again. N leads to Day 4, and B, after the start, to Day 3.
        Assert.EndsWith("Fill [score_full]\nFill [score_goal] fill=0.00\nTextTarget \"Expert: $100\"\nFill [score_full]\n"
            + "TextClock \"Day 4\"\nTextClock \"Day 3\"\n", output);
    }

    // The clock to the end sends the seated clients away, the one ordering too, and the others come at once.
    [Fact]
    public void TheClockToTheEndSendsTheSeatedClientsAwayAndBringsTheRest()
    {
        using var run = new GameRun();
        string output = run.PlayWith(Cheats, [.. Scenarios.ToLevel1(tipsOff: true),
            "click ButtonStart", "wait 2", "click Table1", "wait 1", "key Y", "wait 0.5", "show Clocks",
            "show Restaurant/Tables/Table1/Client", "show Restaurant/Tables/Table2/Client/MoodMeter", "wait 45", "show PanelFinishFail"]);
        // Half a second after Y, the clients count reads 0 and Table1's client has only an empty
        // bubble, with no order under it.
        Assert.Contains("TextClients \"0\"\nClient\n  Shadow\n  Client01\n  PointDrop\n  Bubble [bubble]\n", Scenarios.Quiet(output));
        // Table2's client is still there with its mood meter at mood7, and after 45 s the level
        // ends on PanelFinishFail.
        Assert.Contains("MoodMeter [mood7]\nPanelFinishFail\n", Scenarios.Quiet(output));
        // Checked on the raw output rather than the Quiet one.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void InTheShopTheKeysAddAndRemoveMoneyAndPiasters()
    {
        using var run = new GameRun();
        string output = AfterTwoLevels(run, Cheats, [.. Scenarios.ToShop,
            "key Alpha1", "key Alpha2", "show PanelPigText", "show Piasters", "key Alpha3", "key Alpha4", "show PanelPigText", "show Piasters"]);
        // Alpha1 and Alpha2 raise $80 to $10080 (80 + 10000) and set piasters to 5. Alpha3 and
        // Alpha4 take them back to $80 and 0.
        Assert.Contains("PanelPigText \"$ 10080\"\nPiasters \"5\"\nPanelPigText \"$ 80\"\nPiasters \"0\"\n", output);
    }

    [Fact]
    public void WithoutTheCheatsFlagTheKeysDoNothing()
    {
        using var run = new GameRun();
        // Same start and key as the shop test, with an empty flag list, so the money stays at the
        // $80 of the two passed levels.
        string output = AfterTwoLevels(run, [], [.. Scenarios.ToShop, "key Alpha1", "show PanelPigText"]);
        Assert.Contains("PanelPigText \"$ 80\"\n", output);
    }

    [Fact]
    public void OnTheMapTheKeysResetTheUpgradesAndOpenTheNextLevelOrAll()
    {
        using var run = new GameRun();
        // Buys the stove upgrade in the shop first, so that P on the map has something to give
        // back.
        AfterTwoLevels(run, Cheats, [.. Scenarios.ToShop,
            "hover UpgradeKitchenStove1TraiesNum", "click UpgradeKitchenStove1TraiesNum", "click AcceptBuy"]);
        // Money trace: 80 − 25 for the upgrade = 55. P returns 25 = 80. Z adds level 3's 100 =
        // 180. The map then points at level 4.
        string output = Scenarios.Quiet(run.PlayWith(Cheats, [.. Scenarios.ToMap, "key P", "wait 3", "key Z", "wait 3", "show TextLevel",
            "click Canvas/PanelStart/ButtonPlay", "wait 2", "show PanelPigText"]));
        // Level 3 opened with its expert score, $100, and the $25 of the burner given back.
        Assert.EndsWith("TextLevel \"Level 4\"\nPanelPigText \"$ 180\"\n", output);

        // After O, Level60 is shown as passed and the map's level text reads Level 60.
        string all = run.PlayWith(Cheats, [.. Scenarios.ToMap, "key O", "wait 3", "show Level60", "show TextLevel"]);
        Assert.EndsWith("Level60 [level_passed]\n  Number \"60\"\nTextLevel \"Level 60\"\n", all);
    }

    [Fact]
    public void InTheMainMenuTheKeyClearsTheProfiles()
    {
        using var run = new GameRun();
        // C in the main menu replaces the welcome for Ann with the profile creation panel.
        string output = AfterTwoLevels(run, Cheats, "wait 1", "show TextWelcome", "key C", "wait 3", "show PanelCreatingProfile");
        Assert.Contains("TextWelcome \"Welcome, Ann!\"\nPanelCreatingProfile\n", output);
        // A later play on the same run opens on that panel again, so the profiles stay cleared.
        Assert.Contains("PanelCreatingProfile", run.Play("wait 1", "show PanelCreatingProfile"));
    }

    [Fact]
    public void TheKeyForAchievementsRaisesEachToItsNextTarget()
    {
        using var run = new GameRun();
        // L is pressed twice on the map, each press followed by a wait. The probe then reads
        // servecustomers at 100, while passworld1 stays 0.
        AfterTwoLevels(run, Cheats, [.. Scenarios.ToMap, "key L", "wait 3", "key L", "wait 3"]);
        Assert.Contains("servecustomers 100\npassworld1 0\n", run.Probe("CheatTests.ReadAchievments"));
    }

    [Fact]
    public void TheBotServesWhatItCanOfLevelOneUntilTheLevelEnds()
    {
        using var run = new GameRun();
        // Q switches the bot on before the start. After 70 s the level has ended on the fail panel
        // with $5 earned.
        string output = run.PlayWith(Cheats, [.. Scenarios.ToLevel1(tipsOff: true),
            "key Q", "click ButtonStart", "wait 70", "show PanelFinishFail"]);
        Assert.Contains("PanelFinishFail\n  Score \"$5\"\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheBotDoesNotClickWhileTheGameIsPaused()
    {
        using var run = new GameRun();
        // The game is paused before Q, so during the 10 s only one MoodEffect clone sits in the
        // pool and Table1's client still shows the menu. Four seconds after Continue, its order
        // reads Fruit01.
        string output = run.PlayWith(Cheats, [.. Scenarios.ToLevel1(tipsOff: true),
            "click ButtonStart", "wait 2", "click ButtonPause", "key Q", "wait 10", "show ObjectPool",
            "show Restaurant/Tables/Table1/Client/Bubble", "click ButtonContinue", "wait 4", "show Restaurant/Tables/Table1/Client/Bubble"]);
        Assert.EndsWith("ObjectPool\n  MoodEffect(Clone)\n    View\nBubble [bubble]\n  Order [menu]\n  PointTask\n"
            + "Bubble [bubble]\n  Order [Fruit01]\n  PointTask\n", Scenarios.Quiet(output));
    }

    [Fact]
    public void TheSurveyEditionShowsTheDemoWindowAfterLevelSixteen()
    {
        using var run = new GameRun();
        // With --survey, O brings the map only to Level 16, against Level 60 in the full build. E
        // and three Y presses then end that level, and the run stops on PanelDemo with its OK
        // button.
        string output = AfterTwoLevels(run, ["--survey", "--cheats"], [.. Scenarios.ToMap, "key O", "wait 3",
            "show TextLevel", "click Canvas/PanelStart/ButtonPlay", "wait 2", .. Scenarios.StartLevel,
            "key E", "key Y", "wait 2", "key Y", "wait 2", "key Y", "wait 8", "show PanelDemo"]);
        Assert.Contains("TextLevel \"Level 16\"\n", output);
        Assert.EndsWith("PanelDemo\n  ButtonOk\n", output);
    }
}
