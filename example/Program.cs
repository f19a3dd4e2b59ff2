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
        // Player.Run's result becomes the process exit code.
        return Player.Run(Console.In, Console.Out);
    }

    public static void Register(string[] args)
    {
        // Every argument is added, including ones that are not among the known flags.
        Flags.UnionWith(args);
        Player.RegisterScene(0, "boot", BootScene.Build);
        if (Flags.Contains("--panels"))
        {
            // This uses the same index 0 as boot. Boot is always registered first, and this
            // registration follows only with --panels.
            Player.RegisterScene(0, "panels", PanelsExample.Build);
        }
        Player.RegisterScene(TransitionManager.idSceneLoader, "loader", LoaderScene.Build);
        Player.RegisterScene(TransitionManager.idSceneMainMenu, "mainMenu", MainMenuScene.Build);
        Player.RegisterScene(TransitionManager.idSceneTrophyScreen, "trophies", MainMenuScene.Trophies);
        // These three ids share one builder that shows only the back button.
        Player.RegisterScene(TransitionManager.idSceneConcepts, "concepts", MainMenuScene.Extra);
        Player.RegisterScene(TransitionManager.idSceneSoundtrack, "soundtrack", MainMenuScene.Extra);
        Player.RegisterScene(TransitionManager.idSceneGuides, "guides", MainMenuScene.Extra);
        Player.RegisterScene(TransitionManager.idSceneMetaMap, "metaMap", MetaMapScene.Build);
        // The three shops share ShopScene.Build, which asks TransitionManager for the current
        // world. The game worlds below likewise share GameScene.Build.
        Player.RegisterScene(TransitionManager.idSceneShopWorld01, "shopWorld01", ShopScene.Build);
        Player.RegisterScene(TransitionManager.idSceneShopWorld02, "shopWorld02", ShopScene.Build);
        Player.RegisterScene(TransitionManager.idSceneShopWorld03, "shopWorld03", ShopScene.Build);
        Player.RegisterScene(TransitionManager.idSceneGameWorld01, "gameWorld01", GameScene.Build);
        Player.RegisterScene(TransitionManager.idSceneGameWorld02, "gameWorld02", GameScene.Build);
        Player.RegisterScene(TransitionManager.idSceneGameWorld03, "gameWorld03", GameScene.Build);
        Player.RegisterScene(TransitionManager.idColl_Word, "gameWorld04", GameScene.Build);
        for (int comics = 1; comics <= 10; comics++)
        {
            // A for loop's variable is shared across all its iterations. Without this copy every
            // lambda would read comics after the loop ended, which is 11. With it, comic 3
            // registers id idSceneComics1 + 2 as "comics3" and builds ComicsScene.Build(3).
            int number = comics;
            Player.RegisterScene(TransitionManager.idSceneComics1 + comics - 1, "comics" + comics, () => ComicsScene.Build(number));
        }
    }
}
