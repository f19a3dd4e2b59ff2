// Runs the game's own world from its boot scene, with a probe in place of the main menu: the scenario named on the
// command line ("Class.Method", a static IEnumerator of the tests) runs as a coroutine once the boot scene's
// singletons are up and prints what it finds through Debug.Log; then the game ends, or goes on with the commands.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public static class ProbeHost
{
    public const string QuitWhenDone = "--quit-when-done";

    public static int Main(string[] args)
    {
        // args[0] is the scenario and the quit flag is the host's own. Only the rest reach the
        // game.
        Program.Register(args.Skip(1).Where(arg => arg != QuitWhenDone).ToArray());
        // The probe takes the main menu's id, so the game reaches the probe where it would open
        // the menu.
        Player.RegisterScene(TransitionManager.idSceneMainMenu, "probe", () =>
        {
            var probe = new GameObject("Probe").AddComponent<Probe>();
            probe.scenario = args[0];
            probe.quit = args.Contains(QuitWhenDone);
        });
        return Player.Run(Console.In, Console.Out);
    }
}

public class Probe : MonoBehaviour
{
    public string scenario;
    public bool quit;

    private IEnumerator Start()
    {
        // The name splits at its dot into a type of this assembly, given without namespace, and a
        // public static method with no parameters.
        string[] name = scenario.Split('.');
        // Yielding the returned IEnumerator runs it as a nested coroutine, so the quit waits for
        // it to finish.
        yield return typeof(Probe).Assembly.GetType(name[0]).GetMethod(name[1]).Invoke(null, null);
        if (quit)
        {
            Application.Quit();
        }
    }
}
