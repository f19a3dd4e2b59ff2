// Scene 2 ("metaMap"): the level buttons of worlds 1–3, the selection flag, the level details window "PanelStart",
// the Collector map (levels 61–70) and "PanelDemo".
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MetaMapScene
{
    /// <summary>
    /// Level numbers are derived as (world - 1) * 20 + position + 1. World 2 at position 0 is level
    /// 21, and world 3 at position 19 is level 60, just before the Collector's 61.
    /// </summary>
    private const int LevelsPerWorld = 20;

    public static void Build()
    {
        GameObject canvas = Common.Ui();
        Make.Add<AchievementManager>(Make.Object("AchievementManager"));
        var map = Make.Add<MetaMapManager>(Make.Object("MetaMapManager"));

        // Worlds 1–3: a button per level position; the flag marks the selected one.
        GameObject mapRoot = Make.Object("Map", canvas);
        for (int world = 1; world <= 3; world++)
        {
            // "World0" + world gives World01 to World03; the name only fits single-digit worlds.
            GameObject worldRoot = Make.Object("World0" + world, mapRoot);
            var levels = new List<UILevelButton>();
            for (int i = 0; i < LevelsPerWorld; i++)
            {
                // Each world is a row of buttons 60 units apart at y = world * -200. Level 25
                // (world 2, position 4) sits at (240, -400).
                levels.Add(LevelButton(worldRoot, (world - 1) * LevelsPerWorld + i + 1, (Worlds)world, new Vector3(i * 60f, world * -200f, 0f)));
            }
            // The field name is built from the world number, so this sets world01_levels,
            // world02_levels and world03_levels in turn.
            Make.Set(map, "world0" + world + "_levels", levels);
        }
        GameObject flag = Make.Object("Flag", mapRoot);
        // The flag carries its own ParticleSystem, and that system becomes the selection's
        // "burst".
        Make.Set(map, "UILevelFlag", Make.Add<UILevelSelection>(flag, "burst", Make.Add<ParticleSystem>(flag)));
        Make.Button(canvas, "ButtonBack", map.BackToMainMenu);
        Make.Button(canvas, "ButtonPlay", map.Play);

        // The Collector map: greyed until 60 levels are passed, then it slides in from below.
        GameObject collectorButton = Make.Image(canvas, "ButtonCollector").gameObject;
        // Its Button is added directly, not through Make.Button, so no click listener is attached
        // here; the manager receives the object as collectorButton.
        Make.Add<Button>(collectorButton).interactable = false;
        GameObject collector = Make.Object("CollectorMap", canvas, false);
        collector.transform.localPosition = new Vector3(0f, -2000f, 0f);
        for (int i = 0; i < 10; i++)
        {
            // These ten buttons run from 61 to 70, placed at x = 0 to 540 within the Collector
            // map. Unlike worlds 1–3, they are not gathered into a list for the manager.
            LevelButton(collector, 61 + i, Worlds.World04, new Vector3(i * 60f, 0f, 0f));
        }
        Make.Button(collector, "ButtonStandartMap", map.OpenStandartMap);
        // The Collector manager sits on the Collector map and is given that same object as its
        // metaMap.
        Make.Add<MetamapCollectorManager>(collector, "metaMap", collector);
        Make.Set(map, "collectorMapButton", collectorButton, "coll_MetaMap", collector);

        // "PanelStart": the selected level's number, goal, expert target, best score and two tasks.
        GameObject details = Common.Window(canvas, "PanelStart", 1);
        // Finished and unfinished tasks are told apart by color (green or white) and by the
        // complete or uncomplete sprite.
        var panel = Make.Add<UIPanelLevel>(details,
            "textLevel", Make.Text(details, "TextLevel"),
            "textGoal", Make.Text(details, "TextGoal"),
            "textExpert", Make.Text(details, "TextExpert"),
            "textScores", Make.Text(details, "TextScores"),
            "imageStateTask1Icon", Make.Image(details, "Task1Icon"),
            "textMessageTask1", Make.Text(details, "Task1"),
            "imageStateTask2Icon", Make.Image(details, "Task2Icon"),
            "textMessageTask2", Make.Text(details, "Task2"),
            "ColorCompeleteTask", Color.green,
            "ColorProgressTask", Color.white,
            "spriteCompleteTask", Make.Sprite("Common/UI/Sprites/MetaMap/task_complete"),
            "spriteUncompleteTask", Make.Sprite("Common/UI/Sprites/MetaMap/task_uncomplete"));
        Make.Button(details, "ButtonPlay", panel.Play);
        Make.Button(details, "ButtonClose", panel.Close);

        GameObject demo = Common.Window(canvas, "PanelDemo", 2);
        Make.Button(demo, "ButtonOk", demo.AddComponent<UIPanelDemo>().Ok);
    }

    // A level button: its state sprites and its number label.
    private static UILevelButton LevelButton(GameObject parent, int number, Worlds world, Vector3 position)
    {
        GameObject button = Make.Image(parent, "Level" + number).gameObject;
        button.transform.localPosition = position;
        // Each button loads its four state sprites separately. A missing sprite path leaves that
        // state's field null.
        return Make.Add<UILevelButton>(button,
            "numberLevel", number,
            "CurrentWorld", world,
            "textMesh", Make.Text(button, "Number"),
            "disableState", Make.Sprite("Common/UI/Sprites/MetaMap/level_locked"),
            "enableState", Make.Sprite("Common/UI/Sprites/MetaMap/level_open"),
            "passedNormalState", Make.Sprite("Common/UI/Sprites/MetaMap/level_passed"),
            "passedExpertState", Make.Sprite("Common/UI/Sprites/MetaMap/level_expert"));
    }
}
