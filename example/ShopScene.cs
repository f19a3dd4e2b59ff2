// Scenes 3, 5 and 7: the shop of worlds 1–3. The world's stations in their shop form with the plates of the upgrades
// to buy, the room's views, the tables of the previous level, the buy window, the artifact shop, pause and the shop
// tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class ShopScene
{
    // The plates, grouped as their PlateUpgradeParents are: a group sells one upgrade a visit. The shop tutorial lets
    // only collider 11 through: keep "KitchenStove1TraiesNum" the twelfth plate.
    public static readonly string[][] PlateGroups =
    {
        new[] { "Floor" }, new[] { "FloorCustomers" }, new[] { "Walls" }, new[] { "Furniture" },
        new[] { "Table01" }, new[] { "Table02" }, new[] { "Table03" }, new[] { "Table04" }, new[] { "Table05" },
        new[] { "Photozone" }, new[] { "Bar1Speed" }, new[] { "KitchenStove1TraiesNum", "KitchenStove1Speed" },
        new[] { "Fruitbin1" }, new[] { "Fruitbin2" }, new[] { "Fruitbin3" },
        new[] { "Juicer1" }, new[] { "Juicer2" }, new[] { "Juicer3" }, new[] { "Sauces1" }, new[] { "Bread1" },
        new[] { "Freezer1", "Freezer2" }, new[] { "Firework1" }, new[] { "AddTraiesNum" }, new[] { "InventoryCapacity" },
    };

    // The kind of station each upgrade shows on; of several of a kind, the one named after the key.
    private static readonly Dictionary<string, Type> StationKinds = new Dictionary<string, Type>
    {
        { "Bar1Speed", typeof(BarController) },
        { "KitchenStove1TraiesNum", typeof(KitchenStoveController) }, { "KitchenStove1Speed", typeof(KitchenStoveController) },
        { "Fruitbin1", typeof(FruitbinController) }, { "Fruitbin2", typeof(FruitbinController) }, { "Fruitbin3", typeof(FruitbinController) },
        { "Juicer1", typeof(JuicerController) }, { "Juicer2", typeof(JuicerController) }, { "Juicer3", typeof(JuicerController) },
        { "Sauces1", typeof(StandController) }, { "Bread1", typeof(StandController) },
        { "Freezer1", typeof(FreezerController) }, { "Freezer2", typeof(FreezerController) },
        { "Firework1", typeof(FireworkController) }, { "AddTraiesNum", typeof(AdditionalTableController) },
    };

    // The room keys the InteriorSelector shows; the other decor keys have an EnvironmentObject.
    private static readonly string[] InteriorKeys = { "Floor", "FloorCustomers", "Walls", "Furniture" };

    // Artifact keys with the level whose goal unlocks them.
    private static readonly (string key, int levelUnlock)[] Artifacts =
    {
        ("speedwaiter", 3), ("startmood", 6), ("timewait", 9), ("firework", 15), ("speeddog", 18),
    };

    public static void Build()
    {
        int world = TransitionManager.I.GetCurrentSceneWorld();
        GameObject canvas = Common.Ui();
        Make.Add<AchievementManager>(Make.Object("AchievementManager"));
        Common.LevelLoop();
        Make.Add<Canvas>(Make.Object("CanvasUI"));
        var shop = Make.Add<ShopInitManager>(Make.Object("ShopInitManager"));
        Make.Add<UIManagerShop>(Make.Object("UIManagerShop"));

        // The room: the InteriorSelector's views (level 1 shown) and the decor with sprites of their own.
        GameObject room = Make.Object("Room");
        var interior = Make.Add<InteriorSelector>(room,
            "floorLeft", Views<FastChanger>(room, "FloorLeft", 2), "floorMain", Views<FastChanger>(room, "FloorMain", 2),
            "walls", Views<FastChanger>(room, "Walls", 2), "kitchens", Views<FastChanger>(room, "Kitchens", 2),
            "kitchensCaps", Views<FastCounter>(room, "KitchensCaps", 4, 0),
            "AdditionalTable", Views<FastChanger>(room, "AdditionalTableView", 2), "FreezerTable", Views<FastChanger>(room, "FreezerTableView", 2),
            "IngredientsTable", Views<FastChanger>(room, "IngredientsTableView", 2), "JuicerTable", Views<FastChanger>(room, "JuicerTableView", 2),
            "TableCenter", Views<FastChanger>(room, "TableCenterView", 2), "TableLeft", Views<FastChanger>(room, "TableLeftView", 2),
            "TableSnacks", Views<FastChanger>(room, "TableSnacksView", 2),
            "rawFood", Views<FastCounter>(room, "RawFood", 4, 0), "sauces", Views<FastCounter>(room, "Sauces", 3, 0),
            "sidedishes", Views<FastCounter>(room, "SideDishes", 3, 0), "snacks", Views<FastCounter>(room, "Snacks", 3, 0),
            "addTableTraies", Views<FastCounter>(room, "AddTableTraies", 2));
        var decor = new Dictionary<string, EnvironmentObject>();

        // The tables of the previous level show (CustomerManager); each table carries its decor.
        for (int n = 1; n <= 5; n++)
        {
            GameObject table = Make.Object($"Table{n:00}", room);
            decor[table.name] = Decor(table, world);
            GameObject client = Make.Object($"Client{n:00}", table);
            Make.Object("Shadow", client);
            GameObject mood = Make.Object("MoodMeter", client);
            Make.Add<TableClientController>(client, "index", n, "MainParent", table, "moodMeter", Make.Add<MoodMeter>(mood, "sprite", Make.Add<SpriteRenderer>(mood)));
        }
        decor["Photozone"] = Decor(Make.Object("Photozone", room), world);
        Make.Add<EnvironmentManager>(Make.Object("EnvironmentManager"),
            "interiorSelector", interior, "environmentObjects", decor.Values.ToList());
        Make.Add<CustomerManager>(Make.Object("CustomerManager"));

        // The stations the plates upgrade, each playing an effect when bought.
        List<MonoBehaviour> stations = Stations.Build(Make.Object("Stations"), world).UpgradeObjects;
        foreach (MonoBehaviour station in stations.Concat(decor.Values))
        {
            Make.Add<EffectableObject>(station.gameObject, "effect", Make.Add<ParticleSystem>(Make.Object("UpgradeEffect", station.gameObject)));
        }

        // The plates.
        GameObject platesRoot = Make.Object("Plates");
        var parents = new List<PlateUpgradeParent>();
        var colliders = new List<Collider>();
        foreach (string[] group in PlateGroups)
        {
            GameObject groupObject = Make.Object("Plates" + group[0], platesRoot);
            var parent = Make.Add<PlateUpgradeParent>(groupObject);
            var plates = new List<PlateUpgradeObject>();
            foreach (string key in group)
            {
                GameObject plate = Make.Object("Upgrade" + key, groupObject);
                Make.Add<SpriteRenderer>(plate);
                colliders.Add(Make.Add<BoxCollider>(plate));
                bool isDecor = InteriorKeys.Contains(key) || decor.ContainsKey(key);
                MonoBehaviour[] objects = decor.ContainsKey(key) ? new MonoBehaviour[] { decor[key] } : Station(stations, key);
                // Only the freezer's controller decides whether its plates show (CanBeUpgrade).
                plates.Add(Make.Add<PlateUpgradeObject>(plate,
                    "KeyUpgrade", key,
                    "typeUpgrade", isDecor ? PlateUpgradeObject.TypeUpgrade.Environment : PlateUpgradeObject.TypeUpgrade.Object,
                    "useInteriorSelector", InteriorKeys.Contains(key),
                    "ObjectUpgrades", objects,
                    "objectController", objects.FirstOrDefault() as FreezerController,
                    "plateUpgradeParent", parent,
                    "PointUIPanel", Make.Object("PointUI", plate),
                    "ColorPointerEnter", new Color(1f, 0.9f, 0.5f),
                    "ColorPointerExit", Color.white,
                    "plateAvailable", Make.Sprite("Common/UI/Sprites/Shop/PlateAvailable"),
                    "plateUnavailable", Make.Sprite("Common/UI/Sprites/Shop/PlateUnavailable")));
            }
            Make.Set(parent, "plateUpgradeObjects", plates);
            parents.Add(parent);
        }
        Make.Set(shop, "plateUpgradeParents", parents);

        // The upgrade shop's panel: day, clients, money and the buttons.
        GameObject upgradeShop = Make.Object("PanelUpgradeShop", canvas);
        GameObject clock = Make.Object("Clock", upgradeShop);
        Make.Text(clock, "TextClock");
        Make.Add<ClocksController>(clock, "textClients", Make.Text(clock, "TextClients"));
        Make.Add<ScoreBar>(Make.Text(upgradeShop, "PanelPigText").gameObject);
        Make.Add<NewStartBut>(Make.Button(upgradeShop, "ButtonStart").gameObject);
        Make.Add<NewArtifact>(Make.Button(upgradeShop, "ButtonArtifact").gameObject);
        Make.Add<NewPause>(Make.Button(canvas, "ButtonPause").gameObject);
        TextMeshProUGUI piasters = Make.Text(canvas, "Piasters");
        Make.Add<UIPiasters>(piasters.gameObject, "text", piasters);

        // "PanelBuy": the hovered upgrade's name, description, cost and skill meter; Accept and Refuse after a click.
        GameObject buyWindow = Common.Window(canvas, "PanelBuy");
        var buy = Make.Add<UIPanelBuy>(buyWindow,
            "textNameUpgrade", Make.Text(buyWindow, "TextName"),
            "textDescUpgrade", Make.Text(buyWindow, "TextDesc"),
            "textCostUpgrade", Make.Text(buyWindow, "TextCost"),
            "SkillMeterProgressBar", SkillMeter(buyWindow));
        Make.Set(buy, "Buttons", new[] { Make.Button(buyWindow, "AcceptBuy", buy.AcceptButton), Make.Button(buyWindow, "RefuseBuy", buy.RefuseButton) });

        // The artifact shop: an artifact per key, its description cloud, and the way back.
        GameObject artifactShop = Make.Object("PanelArtifactShop", canvas, false);
        var artifacts = Artifacts.Select(artifact => Artifact(artifactShop, artifact.key, artifact.levelUnlock)).ToList();
        GameObject cloud = Make.Image(artifactShop, "CloudDescription").gameObject;
        cloud.SetActive(false);
        Make.Add<ArtifactManager>(Make.Object("ArtifactManager"),
            "artifactShop", artifactShop, "CloudDescription", cloud, "textDescription", Make.Text(cloud, "TextDescription"),
            "uiArtifacts", artifacts);
        Make.Add<NewArtifactOK>(Make.Button(artifactShop, "ButtonArtifactOk").gameObject);

        // "PanelBuyArtifact": the artifact's next level with its skill meter.
        GameObject buyArtifactWindow = Common.Window(canvas, "PanelBuyArtifact");
        var buyArtifact = Make.Add<UIPanelBuyArtifact>(buyArtifactWindow,
            "textNameUpgrade", Make.Text(buyArtifactWindow, "TextName"),
            "textDescUpgrade", Make.Text(buyArtifactWindow, "TextDesc"),
            "SkillMeterProgressBar", SkillMeter(buyArtifactWindow));
        Make.Set(buyArtifact, "Buttons", new[]
        {
            Make.Button(buyArtifactWindow, "ButtonAccept", buyArtifact.AcceptButton),
            Make.Button(buyArtifactWindow, "ButtonRefuse", buyArtifact.RefuseButton),
        });

        // The shop tutorial: hints come through UIManagerGame ("PanelPigText" is its money bar) and "PanelHint".
        Make.Add<UIManagerGame>(Make.Object("UIManagerGame"));
        GameObject hintWindow = Common.Window(canvas, "PanelHint", 3);
        var hint = Make.Add<UIPanelHint>(hintWindow, "hintText", Make.Text(hintWindow, "TextHint"));
        Make.Set(hint, "buttonOk", Make.Button(hintWindow, "ButtonOk", hint.OkButton).gameObject);
        GameObject arrow = Make.Image(canvas, "ArrowTutorial").gameObject;
        Make.Add<PulsationArrow>(arrow);
        arrow.SetActive(false);
        Make.Add<TutorialManager>(Make.Object("TutorialManager"),
            "colTutor", colliders, "TutorialButton", Make.Object("TutorialButton", canvas, false), "ArrowTutorial", arrow);
        Tutorials.Register();

        Common.Pause(canvas);
        Common.BoxMessage(canvas);
        Common.Settings(canvas);
    }

    // The stations a plate's upgrade shows on (none for the waiter's tray).
    private static MonoBehaviour[] Station(List<MonoBehaviour> stations, string key)
    {
        if (!StationKinds.TryGetValue(key, out Type kind))
        {
            return new MonoBehaviour[0];
        }
        MonoBehaviour[] ofKind = stations.Where(kind.IsInstanceOfType).ToArray();
        return ofKind.Length > 1 ? ofKind.Where(station => station.name == key).ToArray() : ofKind;
    }

    // A FastChanger or FastCounter with a child per view, the first `shown` of them active.
    private static T Views<T>(GameObject room, string name, int count, int shown = 1) where T : Component
    {
        GameObject views = Make.Object(name, room);
        for (int i = 1; i <= count; i++)
        {
            Make.Object(name + i, views, i <= shown);
        }
        return Make.Add<T>(views);
    }

    // Decor whose sprite is its upgrade's: World{nn}/Environment/{level}/{name}.
    private static EnvironmentObject Decor(GameObject go, int world)
    {
        Make.Add<SpriteRenderer>(go).sprite = Make.Sprite($"World{world:00}/Environment/1/{go.name}");
        return Make.Add<EnvironmentObject>(go, "KeyName", go.name, "PrefabName", go.name, "typeChange", EnvironmentObject.TypeChange.Sprite);
    }

    private static SkillMeterProgressBar SkillMeter(GameObject window)
    {
        GameObject meter = Make.Object("SkillMeter", window);
        return Make.Add<SkillMeterProgressBar>(meter,
            "backProgressBarImage", Make.Image(meter, "Back"),
            "mainProgressBarFillImage", Make.Image(meter, "Fill"),
            "demoProgressBarFillImage", Make.Image(meter, "Demo"),
            "iconType", Make.Image(meter, "Icon"),
            "amountIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconAmount"),
            "costIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconCost"),
            "moodIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconMood"),
            "speedIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconSpeed"),
            "timeIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconTime"),
            "tipsIconSprite", Make.Sprite("Common/UI/Sprites/Shop/IconTips"));
    }

    // An artifact: hovered for its description, bought through its price plate.
    private static UIArtifact Artifact(GameObject shop, string key, int levelUnlock)
    {
        GameObject go = Make.Object(key, shop);
        Image lockImage = Make.Image(go, "Lock");
        Make.Text(lockImage.gameObject, "TextLock");
        Image openImage = Make.Image(go, "Open");
        var artifact = Make.Add<UIArtifact>(go,
            "keyArtifact", key, "levelUnlock", levelUnlock,
            "artifactImage", Make.Image(go, "Image"), "lockImage", lockImage, "openImage", openImage,
            "textCost", Make.Text(go, "TextCost"), "imageCost", Make.Image(go, "CostIcon"),
            "spriteAvailable", Make.Sprite("Common/UI/Sprites/Shop/PlateAvailable"),
            "spriteUnavailable", Make.Sprite("Common/UI/Sprites/Shop/PlateUnavailable"));
        // The buy plate belongs to the open state, which a locked artifact hides.
        Image plate = Make.Image(openImage.gameObject, "ButtonBuy");
        Make.Add<Button>(plate.gameObject).onClick.AddListener(artifact.Buy);
        Make.Set(artifact, "plateUpgrade", plate);
        return artifact;
    }
}
