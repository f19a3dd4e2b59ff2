// Scenes 14–23: comics 1–10, pages of frames that play in, a button that turns the page (and ends the comic on the
// last one) and Skip.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class ComicsScene
{
    private const int Pages = 2;
    private const int FramesPerPage = 2;

    // Where each comic goes on, as ComicsManager.ContinueComix reads it: a scene, or with scene -1 the level whose
    // shop (or comic) comes next. Comics 1, 2, 3, 5, 7 and 9 come before their level; 4, 6, 8 and 10 after a world.
    private static readonly int[,] Targets =
    {
        { TransitionManager.idSceneGameWorld01, -1 },
        { TransitionManager.idSceneShopWorld01, -1 },
        { TransitionManager.idSceneShopWorld01, -1 },
        { -1, 21 },
        { TransitionManager.idSceneGameWorld02, -1 },
        { -1, 41 },
        { TransitionManager.idSceneGameWorld03, -1 },
        { -1, 61 },
        { TransitionManager.idColl_Word, -1 },
        { TransitionManager.idSceneMetaMap, -1 },
    };

    public static void Build(int number)
    {
        GameObject canvas = Make.Object("Canvas");
        Make.Add<Canvas>(canvas);
        Make.Add<EventSystem>(Make.Object("EventSystem"));
        Make.Add<ResourcesManager>(Make.Object("ResourcesManager"));

        var clip = new AnimationClip { name = "FrameIn", length = 1f };
        var pages = new ComicsPage[Pages];
        for (int p = 0; p < Pages; p++)
        {
            GameObject page = Make.Object("Page" + (p + 1), canvas);
            var frames = new ComicsFrame[FramesPerPage];
            for (int f = 0; f < FramesPerPage; f++)
            {
                GameObject frame = Make.Object("Frame" + (f + 1), page);
                var animation = Make.Add<Animation>(frame);
                animation.clip = clip;
                frames[f] = Make.Add<ComicsFrame>(frame, "nameAnimation", clip.name, "animationComponent", animation);
            }
            pages[p] = Make.Add<ComicsPage>(page, "Frames", frames);
        }

        GameObject next = Make.Object("ButtonNext", canvas, false);
        var button = Make.Add<ComicsButton>(next);
        Make.Add<Button>(next).onClick.AddListener(button.Click);
        var comics = Make.Add<ComicsManager>(Make.Object("ComicsManager"),
            "pages", pages,
            "button", button,
            "TargetScene", Targets[number - 1, 0],
            "TargetLevel", Targets[number - 1, 1]);
        Make.Button(canvas, "ButtonSkip", comics.SkipComics);
    }
}
