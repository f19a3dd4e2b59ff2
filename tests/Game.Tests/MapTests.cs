// The meta map, the comics and the achievements as a player meets them: level states, the level details, playing a
// level through its comic, the Collector map, the survey cap, the demo window and saved achievements.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests the meta map and the comics from saved results. Probes build the profile with
/// Scenarios.Profile or Passed, then may start Watch before opening the map or a comic. Watch
/// prints "scene N" for each scene and "scene 11 to N" for the loader. Map prepares the profile
/// through a probe named by string, given the flags. The achievement test posts notifications in
/// one process and reads the saved progress in another on the same GameRun.
/// </summary>
public class MapTests
{
    // The profile "Ann" with the first levels passed.
    private static IEnumerator Passed(int count) => Scenarios.Passed(count, 10000, tipsOff: false);

    // Prints each scene the game enters, the loader with the scene it goes on to.
    private static Scenarios.SceneWatch Watch() => Scenarios.Watch(targets: true);

    // Level 1 expert with its task, 2 passed, 3 over the expert target but one task short, 4 failed.
    public static IEnumerator FourLevels() => Scenarios.Profile(tipsOff: false, Scenarios.Result(1, 80, "ServeCustomersTask"),
        Scenarios.Result(2, 40), Scenarios.Result(3, 120, "TakeMoneyTask"), Scenarios.Result(4, 20));

    /// <summary>
    /// Sixty passed levels are what make level 61, the first on the Collector map, open.
    /// </summary>
    public static IEnumerator SixtyLevels() => Passed(60);

    public static IEnumerator TwentyLevels() => Passed(20);

    // Level 1 passed; the map opens with the scenes watched.
    public static IEnumerator WatchedMap()
    {
        // yield return lets the preparation finish before the scenes are watched and the map
        // loads.
        yield return Passed(1);
        Watch();
        TransitionManager.I.LoadMetaMap();
    }

    public static IEnumerator DemoMap()
    {
        yield return Passed(16);
        // The flag is set before the map loads, so the map opens with the demo window up.
        TransitionManager.I.MustOpenDemoWindow = true;
        TransitionManager.I.LoadMetaMap();
    }

    public static IEnumerator WatchedComics4()
    {
        yield return Passed(20);
        Watch();
        TransitionManager.I.LoadComics(4);
    }

    // Prepares the profile, then starts the game and goes from the main menu to the map.
    private static string Map(GameRun run, string prepare, string[] flags, params string[] commands) =>
        Scenarios.PlayAfter(run, "MapTests." + prepare, flags, [.. Scenarios.ToMap, .. commands]);

    [Fact]
    public void TheMapShowsEachLevelLockedOpenPassedOrExpertFromTheSavedResults()
    {
        using var run = new GameRun();
        // Level 1 at $80 with its task is expert, and level 3 at $120 is only passed, being one
        // task short. Level 4 at $20 is open but not passed, so level 5 stays locked.
        string output = Map(run, "FourLevels", [], "show World01");
        Assert.Contains("Level1 [level_expert]", output);
        Assert.Contains("Level2 [level_passed]", output);
        Assert.Contains("Level3 [level_passed]", output);
        Assert.Contains("Level4 [level_open]", output);
        Assert.Contains("Level5 [level_locked]", output);
    }

    [Fact]
    public void ClickingALevelOpensItsDetailsCloseClosesThemAndALockedLevelStaysShut()
    {
        using var run = new GameRun();
        // The map opens with level 4's details already up, before any click. Close, and then a
        // click on the locked Level5, both leave no PanelStart.
        string output = Map(run, "FourLevels", [], "show PanelStart", "click Level3", "show PanelStart",
            "click Canvas/PanelStart/ButtonClose", "show PanelStart", "click Level5", "show PanelStart");
        Assert.Contains("PanelStart\n  TextLevel \"Level 4\"\n  TextGoal \"$55\"\n  TextExpert \"$110\"\n  TextScores \"$20\"\n"
            + "  Task1 \"Serve 2 orders in a row\"\n  Task2 \"Serve 2 special dishes\"\n", output);
        // Level 3's details, from a saved result with one task, mark Task1 complete and Task2
        // uncomplete, while level 4's details show no task icons.
        Assert.Contains("PanelStart\n  TextLevel \"Level 3\"\n  TextGoal \"$50\"\n  TextExpert \"$100\"\n  TextScores \"$120\"\n"
            + "  Task1Icon [task_complete]\n  Task1 \"Take 2 payments in a row\"\n"
            + "  Task2Icon [task_uncomplete]\n  Task2 \"Serve 2 orders in a row\"\n", output);
        Assert.EndsWith("unknown path: PanelStart\nunknown path: PanelStart\n", output);
    }

    [Fact]
    public void PlayingLevelOneShowsItsComicPageByPageThenTheLevelSkipSkipsAndLevelTwoGoesToTheShop()
    {
        using var run = new GameRun();
        // From a profile with level 1 passed, playing level 1 again goes through the loader to
        // scene 14. There Page2's frames appear only after Next, and a second Next goes through
        // the loader to scene 4.
        string[] playLevel1 = ["wait 1", "click Level1", "click Canvas/PanelStart/ButtonPlay", "wait 2"];
        string comic = run.Probe("MapTests.WatchedMap", [.. playLevel1, "show Page1", "show Page2", "click ButtonNext", "wait 3",
            "show Page1", "show Page2", "click ButtonNext", "wait 1"]);
        Scenarios.InOrder(comic, "scene 11 to 14\nscene 14\nPage1\n  Frame1\n  Frame2\nPage2\nPage1\nPage2\n  Frame1\n  Frame2\n",
            "scene 11 to 4\n");

        // Each Probe is a new process on the same data. Skip goes straight from the comic through
        // the loader to scene 4.
        string skipped = run.Probe("MapTests.WatchedMap", [.. playLevel1, "click ButtonSkip", "wait 1"]);
        Scenarios.InOrder(skipped, "scene 14\n", "scene 11 to 4\n");

        // With no level clicked, Play uses the details shown at start, which are level 2's, and
        // the loader goes on to scene 3.
        string shop = run.Probe("MapTests.WatchedMap", "wait 1", "show TextLevel", "click Canvas/PanelStart/ButtonPlay", "wait 2");
        Scenarios.InOrder(shop, "TextLevel \"Level 2\"\n", "scene 11 to 3\n");
    }

    // A comic frame whose animation is not its Animation's default clip, played backwards.
    public static IEnumerator FrameOfAnotherClip()
    {
        // The Animation's default clip is FrameIn, while the frame is given FrameOut through the
        // name-value pairs passed to Make.Add.
        var animation = new GameObject("Frame").AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "FrameIn", length = 1f };
        animation.AddClip(new AnimationClip { length = 1f }, "FrameOut");
        Make.Add<ComicsFrame>(animation.gameObject, "nameAnimation", "FrameOut", "animationComponent", animation).PlayAnimation(true);
        // The log shows which of the two clips PlayAnimation started.
        Debug.Log("FrameOut playing " + animation.IsPlaying("FrameOut") + ", FrameIn playing " + animation.IsPlaying("FrameIn"));
        yield break;
    }

    [Fact]
    public void AComicFramePlaysItsOwnAnimation()
    {
        using var run = new GameRun();
        Assert.Contains("FrameOut playing True, FrameIn playing False\n", run.Probe("MapTests.FrameOfAnotherClip"));
    }

    [Fact]
    public void AComicAfterAWorldLeadsToTheNextWorldsComicAndThenItsLevel()
    {
        using var run = new GameRun();
        // From comic 4, after 20 passed levels, the first Skip leads through the loader to scene
        // 18 and the second to scene 6.
        string output = run.Probe("MapTests.WatchedComics4", "wait 1", "click ButtonSkip", "wait 1", "click ButtonSkip", "wait 1");
        Scenarios.InOrder(output, "scene 17\n", "scene 11 to 18\nscene 18\n", "scene 11 to 6\n");
    }

    [Fact]
    public void BackLeadsToTheMainMenu()
    {
        using var run = new GameRun();
        string output = Map(run, "FourLevels", [], "click ButtonBack", "wait 2", "show TextWelcome");
        Assert.Contains("TextWelcome \"Welcome, Ann!\"", output);
    }

    [Fact]
    public void SixtyLevelsPassedOpenTheCollectorMapWhichClosesBackToTheLastLevel()
    {
        using var run = new GameRun();
        // With --collector and 60 levels passed, the Collector button is enabled. Its map opens at
        // level 61, open, with 62 locked, and closing it returns the details to level 60.
        string output = Map(run, "SixtyLevels", ["--collector"], "show ButtonCollector", "click ButtonCollector", "wait 1",
            "show CollectorMap", "show TextLevel", "click ButtonCollector", "wait 1", "show CollectorMap", "show TextLevel");
        Assert.DoesNotContain("ButtonCollector (disabled)", output);
        Assert.Contains("CollectorMap\n  Level61 [level_open]\n    Number \"61\"\n  Level62 [level_locked]\n", output);
        Assert.Contains("TextLevel \"Level 61\"\nunknown path: CollectorMap\nTextLevel \"Level 60\"", output);
    }

    [Fact]
    public void TheSurveyMapStopsAtLevelSixteen()
    {
        using var run = new GameRun();
        // --survey caps the map at level 16, so of 20 passed levels, 17 shows locked and the
        // details stay on 16.
        string output = Map(run, "TwentyLevels", ["--survey"], "show World01", "show TextLevel");
        Assert.Contains("Level16 [level_passed]", output);
        Assert.Contains("Level17 [level_locked]", output);
        Assert.Contains("TextLevel \"Level 16\"", output);
    }

    [Fact]
    public void TheDemoWindowOpensWhenAskedForAndOkClosesIt()
    {
        using var run = new GameRun();
        string output = run.Probe("MapTests.DemoMap", "wait 1", "show PanelDemo", "click Canvas/PanelDemo/ButtonOk", "show PanelDemo");
        Assert.Contains("PanelDemo\n  ButtonOk\nunknown path: PanelDemo", output);
    }

    // On the map, whose start lets the achievement manager listen: three events, one of them a level counted twice.
    public static IEnumerator Achieve()
    {
        yield return Scenarios.Profile(tipsOff: false);
        // PostOnTheMap runs as a coroutine on the watch object returned by Watch.
        Watch().StartCoroutine(PostOnTheMap());
    }

    private static IEnumerator PostOnTheMap()
    {
        TransitionManager.I.LoadMetaMap();
        // Polls each frame until the map is the active scene, then waits 1 s so the map's start
        // has run before anything is posted.
        while (SceneManager.GetActiveScene().buildIndex != TransitionManager.idSceneMetaMap)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        // servecustomers gets 3 and then 4 and is saved as 7. The two identical passlevels infos
        // are saved as 1.
        foreach (AchievmentInfo info in new[] { new AchievmentInfo("servecustomers", 3), new AchievmentInfo("servecustomers", 4),
            new AchievmentInfo("passlevels", 1, true, 1), new AchievmentInfo("passlevels", 1, true, 1) })
        {
            NotificationCenter.DefaultCenter().PostNotification(null, "AchievmentHandler", info);
        }
        Application.Quit();
    }

    public static IEnumerator ReadAchievments()
    {
        yield return Scenarios.Profile(tipsOff: false);
        // usefirework receives no notification, so it prints with empty progress.
        foreach (Achievment achievment in UserData.I.GetAchievments(new[] { "servecustomers", "passlevels", "usefirework" }))
        {
            Debug.Log(achievment.Name + " " + string.Join(",", achievment.Progress));
        }
    }

    [Fact]
    public void AnAchievementNotificationOnTheMapMovesItsAchievementWhichIsSavedWithTheProfile()
    {
        using var run = new GameRun();
        // The second probe is a new process and sees only what the first one saved.
        run.Probe("MapTests.Achieve", "wait 5");
        string output = run.Probe("MapTests.ReadAchievments");
        Assert.Contains("servecustomers 7\npasslevels 1\nusefirework \n", output);
    }
}
