// The host's part: takes the edition flags, registers the scenes and runs the player on standard input.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    // --survey, --collector, --trophies, --cheats: the stand-in for choosing a build.
    public static readonly HashSet<string> Flags = new HashSet<string>();

    public static int Main(string[] args)
    {
        Register(args);
        return Player.Run(Console.In, Console.Out);
    }

    public static void Register(string[] args)
    {
        Flags.UnionWith(args);
        Player.RegisterScene(0, "boot", BootScene.Build);
        Player.RegisterScene(TransitionManager.idSceneLoader, "loader", LoaderScene.Build);
    }
}
