// Scene 0: the global singletons that live through every scene load, then the main menu.
using Cyvatix.Audio;
using Cyvatix.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class BootScene
{
    public static void Build()
    {
        Make.Add<ProjectSettings>(Make.Object("ProjectSettings"),
            "isLORVOZA_Survey", Program.Flags.Contains("--survey"),
            "isLORVOZA_Collector", Program.Flags.Contains("--collector"),
            "isTrophiesEnabled", Program.Flags.Contains("--trophies"),
            "isCheatEnabled", Program.Flags.Contains("--cheats"));
        Make.Add<UserData>(Make.Object("UserData"));
        // The initialiser hands the Project to the localization package and then removes its own object.
        Make.Add<LocalizationManagerInitialiser>(Make.Object("LocalizationManagerInitialiser"),
            "Project", Resources.Load<Project>("Localization/Project"));
        Make.Add<LocalizationManager>(Make.Object("LocalizationManager"));
        Make.Add<AudioManager>(Make.Object("AudioManager"));
        Make.Add<LevelsData>(Make.Object("LevelsData"));
        Make.Add<ConfigsData>(Make.Object("ConfigsData"));
        Make.Add<TransitionManager>(Make.Object("TransitionManager"));
        Make.Add<CheatManager>(Make.Object("CheatManager"));
        Make.Add<BootLoader>(Make.Object("Boot"));
    }
}

// Moves on from the boot scene once the singletons are awake, as the splash scene of a build does.
public class BootLoader : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene(TransitionManager.idSceneMainMenu);
    }
}
