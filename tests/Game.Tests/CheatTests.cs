// The cheats of the --cheats build, scene by scene as CheatManager maps its keys, the bot that plays a level, and
// the survey edition's end after level 16, reached with cheats.
using System.Collections;
using UnityEngine;
using Xunit;

public class CheatTests
{
    // The profile "Ann", tips off, with levels 1 and 2 passed ($80 in world 1): the map opens on level 3.
    public static IEnumerator TwoLevels()
    {
        ConfigsData.I.LoadConfigs();
        UserData.I.DoInit("Ann");
        UserData.I.DisableTips = true;
        LevelsData.I.LoadLevels();
        while (!LevelsData.I.IsLoaded)
        {
            yield return null;
        }
        UserData.I.SaveDump(new DumpLevel(1, 40));
        UserData.I.SaveDump(new DumpLevel(2, 40));
    }

    public static IEnumerator ReadAchievments()
    {
        yield return TwoLevels();
        foreach (Achievment achievment in UserData.I.GetAchievments(new[] { "servecustomers", "passworld1" }))
        {
            Debug.Log(achievment.Name + " " + string.Join(",", achievment.Progress));
        }
    }

    // From the main menu to the map, which opens on the next level.
    public static readonly string[] ToMap = { "wait 1", "click ButtonPlay", "wait 2" };

    // From the main menu through the map and level 3's shop into the level, started.
    public static readonly string[] ToLevel3 =
        [.. ToMap, "click Canvas/PanelStart/ButtonPlay", "wait 2", "click ButtonStart", "wait 2", "click Canvas/PanelStart/ButtonStart"];

    // A new player, "Ann", with tips off, through the map and the first comic to level 1's start window.
    private static readonly string[] ToLevel1 =
    {
        "wait 1", "click ButtonSettings", "click ToggleDisableTips", "click Canvas/PanelSettings/ButtonOk",
        "type InputName Ann", "click Canvas/PanelCreatingProfile/ButtonOk", "wait 1",
        "click Level1", "click Canvas/PanelStart/ButtonPlay", "wait 2", "click ButtonSkip", "wait 3",
    };

    private static readonly string[] Cheats = { "--cheats" };

    // The output without the lines the game logs on each change of the money.
    public static string Quiet(string output) => output.Replace("OnMoneyCountChanged\n", "").Replace("OnScoresCountChanged\n", "");

    // Prepares "Ann" with two levels passed, then plays from the main menu.
    public static string AfterTwoLevels(GameRun run, string[] flags, params string[] commands)
    {
        run.Probe("CheatTests.TwoLevels");
        return run.PlayWith(flags, commands);
    }

    [Fact]
    public void InALevelTheKeysMoveTheMoneyTheScoreAndTheLevel()
    {
        using var run = new GameRun();
        string output = Quiet(AfterTwoLevels(run, Cheats, [.. ToLevel3, "wait 1",
            "key Alpha1", "show Fill", "key Alpha3", "show Fill", "key G", "show TextTarget", "key E", "show Fill",
            "key N", "wait 3", "show TextClock", "click ButtonStart", "wait 2", "key B", "wait 3", "show TextClock"]));
        Assert.EndsWith("Fill [score_full]\nFill [score_goal] fill=0.00\nTextTarget \"Expert: $100\"\nFill [score_full]\n"
            + "TextClock \"Day 4\"\nTextClock \"Day 3\"\n", output);
    }

    // The clock to the end sends the seated clients away, the one ordering too, and the others come at once.
    [Fact]
    public void TheClockToTheEndSendsTheSeatedClientsAwayAndBringsTheRest()
    {
        using var run = new GameRun();
        string output = run.PlayWith(Cheats, [.. ToLevel1, "click ButtonStart", "wait 2", "click Table1", "wait 1", "key Y", "wait 1",
            "show Clocks", "show Restaurant/Tables/Table1/Client", "show Restaurant/Tables/Table2/Client/MoodMeter", "wait 45",
            "show PanelFinishFail"]);
        Assert.Contains("TextClients \"0\"\nClient\n  Shadow\n  Client01\n  PointDrop\n  Bubble [bubble]\n", Quiet(output));
        Assert.Contains("MoodMeter [mood7]\nPanelFinishFail\n", Quiet(output));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void InTheShopTheKeysAddAndRemoveMoneyAndPiasters()
    {
        using var run = new GameRun();
        string output = AfterTwoLevels(run, Cheats, [.. ToMap, "click Canvas/PanelStart/ButtonPlay", "wait 2",
            "key Alpha1", "key Alpha2", "show PanelPigText", "show Piasters", "key Alpha3", "key Alpha4", "show PanelPigText", "show Piasters"]);
        Assert.Contains("PanelPigText \"$ 10080\"\nPiasters \"5\"\nPanelPigText \"$ 80\"\nPiasters \"0\"\n", output);
    }

    [Fact]
    public void WithoutTheCheatsFlagTheKeysDoNothing()
    {
        using var run = new GameRun();
        string output = AfterTwoLevels(run, [], [.. ToMap, "click Canvas/PanelStart/ButtonPlay", "wait 2", "key Alpha1", "show PanelPigText"]);
        Assert.Contains("PanelPigText \"$ 80\"\n", output);
    }

    [Fact]
    public void OnTheMapTheKeysResetTheUpgradesAndOpenTheNextLevelOrAll()
    {
        using var run = new GameRun();
        AfterTwoLevels(run, Cheats, [.. ToMap, "click Canvas/PanelStart/ButtonPlay", "wait 2",
            "hover UpgradeKitchenStove1TraiesNum", "click UpgradeKitchenStove1TraiesNum", "click AcceptBuy"]);
        string output = Quiet(run.PlayWith(Cheats, [.. ToMap, "key P", "wait 3", "key Z", "wait 3", "show TextLevel",
            "click Canvas/PanelStart/ButtonPlay", "wait 2", "show PanelPigText"]));
        // Level 3 opened with its expert score, $100, and the $25 of the burner given back.
        Assert.EndsWith("TextLevel \"Level 4\"\nPanelPigText \"$ 180\"\n", output);

        string all = run.PlayWith(Cheats, [.. ToMap, "key O", "wait 3", "show Level60", "show TextLevel"]);
        Assert.EndsWith("Level60 [level_passed]\n  Number \"60\"\nTextLevel \"Level 60\"\n", all);
    }

    [Fact]
    public void InTheMainMenuTheKeyClearsTheProfiles()
    {
        using var run = new GameRun();
        string output = AfterTwoLevels(run, Cheats, "wait 1", "show TextWelcome", "key C", "wait 3", "show PanelCreatingProfile");
        Assert.Contains("TextWelcome \"Welcome, Ann!\"\nPanelCreatingProfile\n", output);
        Assert.Contains("PanelCreatingProfile", run.Play("wait 1", "show PanelCreatingProfile"));
    }

    [Fact]
    public void TheKeyForAchievementsRaisesEachToItsNextTarget()
    {
        using var run = new GameRun();
        AfterTwoLevels(run, Cheats, [.. ToMap, "key L", "wait 3", "key L", "wait 3"]);
        Assert.Contains("servecustomers 100\npassworld1 0\n", run.Probe("CheatTests.ReadAchievments"));
    }

    [Fact]
    public void TheBotServesWhatItCanOfLevelOneUntilTheLevelEnds()
    {
        using var run = new GameRun();
        string output = run.PlayWith(Cheats, [.. ToLevel1, "key Q", "click ButtonStart", "wait 70", "show PanelFinishFail"]);
        Assert.Contains("PanelFinishFail\n  Score \"$5\"\n", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void TheBotDoesNotClickWhileTheGameIsPaused()
    {
        using var run = new GameRun();
        string output = run.PlayWith(Cheats, [.. ToLevel1, "click ButtonStart", "wait 2", "click ButtonPause", "key Q", "wait 10",
            "show ObjectPool", "show Restaurant/Tables/Table1/Client/Bubble", "click ButtonContinue", "wait 4",
            "show Restaurant/Tables/Table1/Client/Bubble"]);
        Assert.EndsWith("ObjectPool\n  MoodEffect(Clone)\n    View\nBubble [bubble]\n  Order [menu]\n  PointTask\n"
            + "Bubble [bubble]\n  Order [Fruit01]\n  PointTask\n", Quiet(output));
    }

    [Fact]
    public void TheSurveyEditionShowsTheDemoWindowAfterLevelSixteen()
    {
        using var run = new GameRun();
        string output = AfterTwoLevels(run, ["--survey", "--cheats"], [.. ToMap, "key O", "wait 3", "show TextLevel",
            "click Canvas/PanelStart/ButtonPlay", "wait 2", "click ButtonStart", "wait 2", "click Canvas/PanelStart/ButtonStart",
            "key E", "key Y", "wait 2", "key Y", "wait 2", "key Y", "wait 8", "show PanelDemo"]);
        Assert.Contains("TextLevel \"Level 16\"\n", output);
        Assert.EndsWith("PanelDemo\n  ButtonOk\n", output);
    }
}
