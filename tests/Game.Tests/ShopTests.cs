// The shop of world 1 as the player meets it: the plates and their previews, buying upgrades, the artifact shop,
// starting the level, pause, and the shop tutorial of level 2.
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// Each test names one of these scenarios as a string, and the probe finds it by name among public
/// methods and calls it without arguments, so they stay public, static and parameterless.
/// </summary>
public class ShopTests
{
    // Levels 1–4 passed ($205 in world 1) and 12 piasters: the map opens on level 5.
    public static IEnumerator FourLevels()
    {
        // 40 + 60 + 50 + 55 = 205, the $ 205 the shop's money panel reads.
        yield return Scenarios.Profile(tipsOff: false, Scenarios.Scores(40, 60, 50, 55));
        UserData.I.Piasters = 12;
        // Saved so the 12 piasters hold for the shop visit and for the later plays on the same
        // run.
        UserData.I.SavePiasters();
    }

    // Levels 1–18 passed and 5 piasters: the shop of level 19, whose dog's speed is logged once its artifact is bought.
    public static IEnumerator DogArtifact()
    {
        yield return Scenarios.Passed(18, 10000, tipsOff: true);
        UserData.I.Piasters = 5;
        UserData.I.SavePiasters();
        // Started on a lasting object before GoShop so the watcher runs on through the scene loads
        // that follow.
        Scenarios.Lasting<StationTests.LevelProbe>().StartCoroutine(DogSpeedOnceBought());
        TransitionManager.I.GoShop(19);
    }

    private static IEnumerator DogSpeedOnceBought()
    {
        // A value below zero means speeddog is not owned yet; the loop checks once a frame.
        while (UserData.I.GetArtifact("speeddog") < 0)
        {
            yield return null;
        }
        // The "0" format rounds the speed to a whole number, giving lines such as "dog speed 550".
        Debug.Log("dog speed " + GameObject.Find("Dog1").GetComponent<NavMeshAgent>().speed.ToString("0"));
    }

    // Level 1 passed with $40: the shop of level 2 teaches buying the second burner.
    public static IEnumerator OneLevel() => Scenarios.Passed(1, 40, tipsOff: false);

    // Level 1 passed with $35, tips turned off.
    public static IEnumerator OneLevelTipsOff() => Scenarios.Passed(1, 35, tipsOff: true);

    // Prepares the profile, then goes from the main menu through the map's selected level into its shop.
    private static string Shop(GameRun run, string profile, params string[] commands) =>
        Scenarios.PlayAfter(run, "ShopTests." + profile, [], [.. Scenarios.ToShop, .. commands]);

    [Fact]
    public void TheShopShowsTheMoneyAndTheNextUpgradesAndAHoveredPlatePreviewsItsUpgradeWithItsPrice()
    {
        using var run = new GameRun();
        // Every hover and every leave is followed by the same show, so the output pairs each
        // preview with the state after it is taken back.
        string output = Shop(run, "FourLevels", "show PanelPigText", "show Plates", "hover UpgradeKitchenStove1TraiesNum",
            "show Burner02", "show PanelBuy", "leave UpgradeKitchenStove1TraiesNum", "show Burner02", "show PanelBuy",
            "hover UpgradeAddTraiesNum", "show AdditionalTableTray02", "leave UpgradeAddTraiesNum", "show AdditionalTableTray02",
            "show AdditionalTableTray01", "hover UpgradeFreezer2", "show Stations/Freezer", "leave UpgradeFreezer2",
            "show Stations/Freezer");
        Assert.Contains("PanelPigText \"$ 205\"", output);
        Assert.Contains("UpgradeKitchenStove1TraiesNum [PlateAvailable]", output);
        Assert.Contains("UpgradeTable03 [PlateAvailable]", output);
        Assert.Contains("  PlatesTable04\n  PlatesTable05\n", output);
        Assert.Contains("  PlatesFirework1\n  PlatesAddTraiesNum\n", output);
        Assert.Contains("\nBurner02\n", output);
        Assert.Contains("PanelBuy\n  TextName \"Stove burners\"\n  TextDesc \"Adds 1 more burner to the stove.\"\n  TextCost \"$25\"\n", output);
        // After leave, Burner02 and PanelBuy can no longer be found.
        Assert.Contains("unknown path: Burner02\nunknown path: PanelBuy\n", output);
        Assert.Contains("\nAdditionalTableTray02\n", output);
        // The second tray exists only while hovered; the first stays throughout.
        Assert.Contains("unknown path: AdditionalTableTray02\nAdditionalTableTray01\n", output);
        // While the second freezer is hovered the freezer is Freezer_11(Clone) with both freezers
        // in it; after leave it is Freezer_10(Clone) again.
        Scenarios.InOrder(output, "Freezer_11(Clone)\n    Freezer lvl 1", "Freezer2 lvl 1", "Freezer_10(Clone)\n    Freezer lvl 1");
    }

    [Fact]
    public void AcceptingAPlateSpendsItsCostAndKeepsItRefusingRevertsAndADearPlateOpensNoConfirm()
    {
        using var run = new GameRun();
        // With $35 and tips off: the $40 bar upgrade is clicked first, then the $25 burner is
        // refused once and then accepted.
        string output = Shop(run, "OneLevelTipsOff", "show PanelHint", "show PlatesBar1Speed", "hover UpgradeBar1Speed",
            "click UpgradeBar1Speed", "show PanelBuy", "leave UpgradeBar1Speed",
            "hover UpgradeKitchenStove1TraiesNum", "click UpgradeKitchenStove1TraiesNum", "click RefuseBuy", "show PanelBuy",
            "show Burner02", "show PanelPigText",
            "hover UpgradeKitchenStove1TraiesNum", "click UpgradeKitchenStove1TraiesNum", "click AcceptBuy",
            "show PanelPigText", "show PlatesKitchenStove1TraiesNum");
        Assert.Contains("unknown path: PanelHint\nPlatesBar1Speed\n  UpgradeBar1Speed [PlateUnavailable]\n", output);
        Assert.Contains("  TextCost \"$40\"\n", output);
        // At $40 against $35 held the bar upgrade opens no confirm, so AcceptBuy never appears.
        Assert.DoesNotContain("AcceptBuy", output);
        // Refusing closes the panel, takes the burner preview back and spends nothing.
        Assert.Contains("unknown path: PanelBuy\nunknown path: Burner02\nPanelPigText \"$ 35\"\n", output);
        // Accepting spends the burner's $25: 35 - 25 = 10.
        Assert.EndsWith("PanelPigText \"$ 10\"\nPlatesKitchenStove1TraiesNum\n", output);

        // A second play on the same run, without a probe, sees the saved money and the built
        // burner.
        string again = run.Play([.. Scenarios.ToShop, "show PanelPigText", "show Burner02", "show PlatesKitchenStove1TraiesNum"]);
        Assert.Contains("PanelPigText \"$ 10\"\nBurner02\n", again);
        Assert.Contains("UpgradeKitchenStove1TraiesNum [PlateUnavailable]", again);
    }

    [Fact]
    public void ABoughtRoomUpgradeIsPreviewedOnHoverAndShowsInTheRoomOnTheNextVisit()
    {
        using var run = new GameRun();
        string output = Shop(run, "OneLevelTipsOff", "hover UpgradeWalls", "show Room/Walls", "leave UpgradeWalls",
            "show Room/Walls", "hover UpgradeWalls", "click UpgradeWalls", "click AcceptBuy", "show PanelPigText");
        // Walls2 while hovered, Walls1 once the hover is left.
        Assert.Contains("Walls\n  Walls2\nWalls\n  Walls1\n", output);
        // The walls cost 35 - 15 = $20.
        Assert.EndsWith("PanelPigText \"$ 15\"\n", output);

        string again = run.Play([.. Scenarios.ToShop, "show Room/Walls", "show PlatesWalls"]);
        // On the next visit the room has Walls2 of its own, without a hover.
        Assert.EndsWith("Walls\n  Walls2\nPlatesWalls\n", again);
    }

    [Fact]
    public void AnArtifactIsDescribedOnHoverAndBoughtWithPiastersUntilTheyRunShortThenTheShopIsLeft()
    {
        using var run = new GameRun();
        string output = Shop(run, "FourLevels", "click ButtonArtifact", "wait 1", "show Canvas/PanelArtifactShop/startmood",
            "hover speedwaiter", "show CloudDescription", "click Canvas/PanelArtifactShop/speedwaiter/Open/ButtonBuy",
            "show PanelBuyArtifact", "click ButtonAccept", "show Canvas/PanelArtifactShop/speedwaiter", "show Piasters",
            "click Canvas/PanelArtifactShop/speedwaiter/Open/ButtonBuy", "show PanelBuyArtifact", "leave speedwaiter",
            "click ButtonArtifactOk", "wait 1", "show PanelArtifactShop", "show ButtonStart");
        // A locked artifact hides its buy plate with the rest of its open state.
        Assert.Contains("startmood\n  Lock\n    TextLock \"Reach the goal of level 6 to unlock\"\nCloudDescription", output);
        // The same text serves the hover cloud and the buy confirm.
        Assert.Contains("CloudDescription\n  TextDescription \"Running shoes: the waiter walks faster.\"\n", output);
        Assert.Contains("PanelBuyArtifact\n  TextName \"Buy artifact\"\n  TextDesc \"Running shoes: the waiter walks faster.\"\n", output);
        // After one purchase 7 piasters are left, fewer than the 10 the next costs, so the buy
        // plate is unavailable and no confirm opens.
        Assert.Contains("speedwaiter\n  Open\n    ButtonBuy [PlateUnavailable]\n  Image [speedwaiter]\n  TextCost \"10\"\n  CostIcon\n"
            + "Piasters \"7\"\nunknown path: PanelBuyArtifact\n", output);
        // ButtonArtifactOk closes the artifact shop and the shop's start button shows again.
        Assert.EndsWith("unknown path: PanelArtifactShop\nButtonStart\n", output);

        string again = run.Play([.. Scenarios.ToShop, "show Piasters", "click ButtonArtifact", "wait 1",
            "show Canvas/PanelArtifactShop/speedwaiter/TextCost"]);
        // The 7 piasters and the raised cost of 10 are still there on the next visit.
        Assert.EndsWith("Piasters \"7\"\nTextCost \"10\"\n", again);
    }

    // Level 5's shop offers plates of every kind of station, the juicers among them.
    [Fact]
    public void EveryPlateTheShopOffersHasItsDescription()
    {
        using var run = new GameRun();
        // Each key of each plate group becomes a hover, a read of its description and a leave,
        // spread into one command list.
        string output = Shop(run, "FourLevels", [.. ShopScene.PlateGroups.SelectMany(group => group).SelectMany(key =>
            new[] { "hover Upgrade" + key, "show Canvas/PanelBuy/TextDesc", "leave Upgrade" + key })]);
        Assert.Contains("TextDesc \"", output);
        // Contains proves at least one description was read; DoesNotContain proves none of them
        // was empty.
        Assert.DoesNotContain("TextDesc \"\"", output);
    }

    [Fact]
    public void TheDogsArtifactSpeedsTheDogUpAtOnce()
    {
        using var run = new GameRun();
        // No menu commands: the DogArtifact scenario goes to the shop of level 19 itself.
        string output = run.Probe("ShopTests.DogArtifact", "wait 4", "click ButtonArtifact", "wait 1",
            "click Canvas/PanelArtifactShop/speeddog/Open/ButtonBuy", "click ButtonAccept", "wait 1");
        // The newline ends the number, so a speed such as 5500 would not match.
        Assert.Contains("dog speed 550\n", output);
    }

    [Fact]
    public void PauseHoldsTheShopUntilContinueAndStartOpensTheLevel()
    {
        using var run = new GameRun();
        string output = Shop(run, "FourLevels", "click ButtonPause", "show Canvas/PanelPause/ButtonContinue", "click ButtonContinue",
            "show PanelPause", "click ButtonStart", "wait 2", "show Canvas/PanelStart/Title");
        Assert.Contains("ButtonContinue\nunknown path: PanelPause\n", output);
        // Start leads on to the start window of the fifth day, the level after the four passed.
        Assert.EndsWith("Title \"Day 5\"\n", output);
    }

    [Fact]
    public void TheShopTutorialOfLevelTwoLeadsOnlyToTheSecondBurnerAndEndsWhenItIsBought()
    {
        using var run = new GameRun();
        string output = Shop(run, "OneLevel", "show Canvas/PanelHint/TextHint", "show ButtonStart",
            "hover UpgradeKitchenStove1Speed", "click UpgradeKitchenStove1Speed", "show Canvas/PanelBuy/AcceptBuy", "leave UpgradeKitchenStove1Speed",
            "click Canvas/PanelHint/ButtonOk", "show Canvas/PanelHint/TextHint", "show ArrowTutorial",
            "hover UpgradeKitchenStove1TraiesNum", "click UpgradeKitchenStove1TraiesNum", "wait 0.1", "show Canvas/PanelHint/TextHint",
            "click RefuseBuy", "show Canvas/PanelBuy/AcceptBuy", "click AcceptBuy", "wait 1",
            "show PanelHint", "show ButtonStart", "show PanelPigText");
        // The tutorial opens with its welcome hint and a disabled start button.
        Assert.Contains("TextHint \"Welcome to the shop! Spend the money you have earned on upgrades.\"\nButtonStart (disabled)\n", output);
        // A click on the other stove upgrade opens no buy panel; once the welcome is closed the
        // hint and an arrow point to the burner.
        Assert.Contains("unknown path: Canvas/PanelBuy/AcceptBuy\nTextHint \"Click this sign to add a burner to the stove.\"\nArrowTutorial\n", output);
        // Refusing in the tutorial leaves the buy panel open with AcceptBuy, so only buying ends
        // it.
        Assert.Contains("TextHint \"Click here to buy the upgrade.\"\nAcceptBuy\n", output);
        // Once bought the hint is gone, Start works, and 40 - 25 = 15 dollars remain.
        Assert.EndsWith("unknown path: PanelHint\nButtonStart\nPanelPigText \"$ 15\"\n", output);
    }
}
