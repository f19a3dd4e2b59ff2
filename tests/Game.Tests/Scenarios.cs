// What the tests share: the profiles their probes prepare, the player's ways through the menus, and reading the output.
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class Scenarios
{
    // The profile "Ann" with the configs and levels loaded, its tips off if asked, and these results saved.
    public static IEnumerator Profile(bool tipsOff, params DumpLevel[] results)
    {
        ConfigsData.I.LoadConfigs();
        UserData.I.DoInit("Ann");
        if (tipsOff)
        {
            // Set after DoInit, so it goes to Ann's profile.
            UserData.I.DisableTips = true;
        }
        LevelsData.I.LoadLevels();
        // The levels load over frames, and results are saved only once IsLoaded holds.
        while (!LevelsData.I.IsLoaded)
        {
            yield return null;
        }
        // With no results, the profile keeps nothing passed.
        foreach (DumpLevel result in results)
        {
            UserData.I.SaveDump(result);
        }
    }

    // A level's result with these tasks done.
    public static DumpLevel Result(int number, int scores, params string[] tasksDone) =>
        new DumpLevel(number, scores) { ProgressTasks = tasksDone.ToDictionary(task => task, task => true) };

    // Levels 1, 2, ... passed with these scores.
    public static DumpLevel[] Scores(params int[] scores) => scores.Select((score, i) => Result(i + 1, score)).ToArray();

    // The profile with the first levels passed, each with the same scores.
    public static IEnumerator Passed(int count, int scores, bool tipsOff) =>
        Profile(tipsOff, Scores(Enumerable.Repeat(scores, count).ToArray()));

    // The profile with the levels before this one passed, then the level itself.
    public static IEnumerator Level(int number, int scores, bool tipsOff)
    {
        // For level 1 nothing is passed before it.
        yield return Passed(number - 1, scores, tipsOff);
        TransitionManager.I.LoadLevel(number);
    }

    private static readonly string[] TipsOff = { "click ButtonSettings", "click ToggleDisableTips", "click Canvas/PanelSettings/ButtonOk" };

    // A new player, "Ann", made at the first start, with the tips turned off in the settings first if asked.
    public static string[] NewPlayer(bool tipsOff) =>
        ["wait 1", .. tipsOff ? TipsOff : [], "type InputName Ann", "click Canvas/PanelCreatingProfile/ButtonOk"];

    // A new player, on through the map and the first comic to level 1's start window.
    public static string[] ToLevel1(bool tipsOff) =>
        [.. NewPlayer(tipsOff), "wait 1", "click Level1", "click Canvas/PanelStart/ButtonPlay", "wait 2", "click ButtonSkip", "wait 3"];

    // From the main menu to the map, which opens on the next level.
    public static readonly string[] ToMap = { "wait 1", "click ButtonPlay", "wait 2" };

    // On through the map's selected level into its shop.
    public static readonly string[] ToShop = [.. ToMap, "click Canvas/PanelStart/ButtonPlay", "wait 2"];

    // From the shop through the level's start window: the level runs.
    public static readonly string[] StartLevel = { "click ButtonStart", "wait 2", "click Canvas/PanelStart/ButtonStart" };

    // From the main menu through the map and the next level's shop into the level, started.
    public static readonly string[] ToNextLevel = [.. ToShop, .. StartLevel];

    // Prepares the profile with a probe scenario ("Class.Method"), then starts the game with these flags and plays.
    public static string PlayAfter(GameRun run, string scenario, string[] flags, params string[] commands)
    {
        // Two starts on the same run: the probe saves the profile, and the second start plays on
        // it.
        run.Probe(scenario);
        return run.PlayWith(flags, commands);
    }

    // Runs a scenario that loads a level, then starts the level and plays.
    public static string PlayLevel(GameRun run, string scenario, params string[] commands) =>
        run.Probe(scenario, ["wait 3", "click ButtonStart", .. commands]);

    // Each part comes after the one before it.
    public static void InOrder(string output, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            // Each search starts past the last match, so parts cannot overlap or reuse a match.
            at = output.IndexOf(part, at);
            Assert.True(at >= 0, "not found in order: " + part + "\n" + output);
            at += part.Length;
        }
    }

    // The output without the lines the game logs on each change of the money.
    public static string Quiet(string output) => output.Replace("OnMoneyCountChanged\n", "").Replace("OnScoresCountChanged\n", "");

    // A component on an object of its own that lives through scene loads.
    public static T Lasting<T>() where T : MonoBehaviour
    {
        var component = new GameObject(typeof(T).Name).AddComponent<T>();
        // The new object is at the scene root, as DontDestroyOnLoad needs.
        Object.DontDestroyOnLoad(component.gameObject);
        return component;
    }

    // Logs each scene the game enters: its number and name, or, with targets, its number and for the loader the scene
    // it goes on to. It lives through scene loads and can run the part of a scenario that comes after a load.
    public class SceneWatch : MonoBehaviour
    {
        public bool targets;
        private string active;

        private void Update()
        {
            Scene scene = SceneManager.GetActiveScene();
            // Changes are seen by name, once a frame. A scene left within a frame, or loaded again
            // under the same name, logs nothing.
            if (scene.name != active)
            {
                active = scene.name;
                // With targets, only the loader adds text, its target id; other scenes log their
                // number alone.
                string shown = !targets ? " " + active
                    : scene.buildIndex == TransitionManager.idSceneLoader ? " to " + TransitionManager.I.TargetSceneId : "";
                Debug.Log("scene " + scene.buildIndex + shown);
            }
        }
    }

    public static SceneWatch Watch(bool targets)
    {
        SceneWatch watch = Lasting<SceneWatch>();
        watch.targets = targets;
        return watch;
    }
}
