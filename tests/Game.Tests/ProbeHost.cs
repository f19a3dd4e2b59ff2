// Runs the game's own world from its boot scene, with a probe in place of the main menu: the scenario named on the
// command line ("Class.Method", a static IEnumerator of the tests) runs as a coroutine once the boot scene's
// singletons are up, prints what it finds through Debug.Log, and ends the game.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public static class ProbeHost
{
    public static int Main(string[] args)
    {
        Program.Register(args.Skip(1).ToArray());
        Player.RegisterScene(TransitionManager.idSceneMainMenu, "probe", () => new GameObject("Probe").AddComponent<Probe>().scenario = args[0]);
        return Player.Run(Console.In, Console.Out);
    }
}

public class Probe : MonoBehaviour
{
    public string scenario;

    private IEnumerator Start()
    {
        string[] name = scenario.Split('.');
        yield return typeof(Probe).Assembly.GetType(name[0]).GetMethod(name[1]).Invoke(null, null);
        Application.Quit();
    }
}
