// The restaurant's upgradeable stations, shared by the level and the shop: the UpgradesManager with every station
// controller of a world and its objects, and the station prefabs that Resources gives.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Stations
{
    // The stations stand in a row at the bottom of the room, some in a row behind it; the tables are above them.
    private const float Row = -300f;
    /// <summary>
    /// The front row is at z -300 and the back row at -450. Tables are at z 300.
    /// </summary>
    private const float BackRow = -450f;

    /// <summary>
    /// Holds each world whose prefabs are already registered. HashSet.Add returns false on a
    /// repeat, which is how a second build of a world skips the work.
    /// </summary>
    private static readonly HashSet<int> registeredWorlds = new HashSet<int>();
    private static bool progressBarsRegistered;

    // Dishes that can be put on the additional table and combined there: cooked meats with their sauces and breads,
    // and desserts (the values GameConst combines, raw meat and burnt food aside).
    private static readonly List<int> servedDishes = GameConst.combineIds.Keys.Where(value => value > 0 && value % 1000 == 0 || value > 1000000).ToList();

    // root gets the UpgradesManager; the stations are its children, each named after its key or nameObject.
    public static UpgradesManager Build(GameObject root, int world)
    {
        RegisterPrefabs(world);
        // This list is the UpgradesManager's upgradeObjects. The trash bin is built outside it.
        var controllers = new List<MonoBehaviour>
        {
            Fruitbin(root, 1, -620f),
            Fruitbin(root, 2, -540f),
            Fruitbin(root, 3, -460f),
            Juicer(root),
            IngredientsTable(root),
            KitchenStove(root),
            Bar(root),
            AdditionalTable(root),
            Freezers(root),
            Make.Add<StandController>(At("Sauces1", root, 0f, BackRow), "nameObject", "Sauces1"),
            Make.Add<StandController>(At("Bread1", root, 200f, BackRow), "nameObject", "Bread1"),
            Firework(root),
            Dog(root),
        };
        Trashbin(root);
        return Make.Add<UpgradesManager>(root, "upgradeObjects", controllers);
    }

    private static GameObject At(string name, GameObject parent, float x, float z, bool active = true)
    {
        GameObject go = Make.Object(name, parent, active);
        go.transform.localPosition = new Vector3(x, 0f, z);
        return go;
    }

    // Where the waiter stands to use a station: in front of it, toward the room.
    private static Transform Target(GameObject station)
    {
        return At("Target", station, 0f, 80f).transform;
    }

    private static SpriteRenderer Dish(GameObject station)
    {
        return Make.Add<SpriteRenderer>(Make.Object("Dish", station));
    }

    private static TrayObject Tray(GameObject parent, string name, float x, bool canCombine, bool canPut = false, List<int> required = null)
    {
        GameObject tray = At(name, parent, x, 0f);
        return Make.Add<TrayObject>(tray,
            "nameObject", name,
            "target", Target(tray),
            "ingredientSprite", Dish(tray),
            "canCombine", canCombine,
            "canPut", canPut,
            "requiredValues", required ?? new List<int>(),
            "removeValues", new List<int>());
    }

    // Fruit bin k: the controller puts the prefab of its level in place (key Fruitbin{k}).
    private static FruitbinController Fruitbin(GameObject root, int k, float x)
    {
        return Make.Add<FruitbinController>(At("Fruitbin" + k, root, x, Row), "nameObject", "Fruitbin" + k);
    }

    // The juicer shows one, two or three blenders (one per fruit bin), each with the tray its juice lands on.
    private static JuicerController Juicer(GameObject root)
    {
        GameObject juicer = At("Juicer", root, -300f, Row);
        Transform target = Target(juicer);
        At("PointJuser", juicer, 0f, 100f);
        GameObject sets = Make.Object("Blenders", juicer);
        // The controller is added before the blenders so that each blender can point back to it.
        // Its fields are set only after all of them exist.
        var controller = juicer.AddComponent<JuicerController>();
        var fields = new List<object> { "Target", target, "fastChanger", Make.Add<FastChanger>(sets) };
        // Sets of 1, 2 and 3 blenders give fields juicerBase11 through juicerBase33, six in all,
        // e.g. juicerBase32 is blender 2 of the set of three.
        for (int count = 1; count <= 3; count++)
        {
            GameObject set = Make.Object("Blenders" + count, sets);
            for (int k = 1; k <= count; k++)
            {
                fields.Add($"juicerBase{count}{k}");
                // Each set is centred on the juicer. With three blenders they sit at x -80, 0 and
                // 80; with two at -40 and 40; with one at 0.
                fields.Add(Blender(set, controller, k, (k - (count + 1) / 2f) * 80f));
            }
        }
        Make.Set(controller, fields.ToArray());
        return controller;
    }

    // Blender k makes juice k (fruit k + 10) over Juicer{k}_{Fruitbin{k}}.WorkDuration.
    private static BlenderObject Blender(GameObject set, JuicerController juicer, int k, float x)
    {
        GameObject blender = At("Blender" + k, set, x, 0f);
        var anim = Make.Add<Animator>(Make.Object("View", blender));
        TrayObject tray = Tray(blender, "JuicerTray" + k, 0f, false);
        Make.Add<BoxCollider>(tray.gameObject).enabled = false;
        var blenderObject = Make.Add<BlenderObject>(blender,
            "nameObject", "Blender" + k,
            "anim", anim,
            "tray", tray,
            "ingredientValue", k,
            "addedValue", 10,
            "id", k,
            "juicerController", juicer,
            "viewValues", new List<int>());
        Make.Set(tray, "blender", blenderObject);
        return blenderObject;
    }

    // Trays of raw meat 1..4, as many as Bar1PlatesNum; each fills again once taken.
    private static IngredientsTableController IngredientsTable(GameObject root)
    {
        GameObject table = At("IngredientsTable", root, -100f, Row);
        var trays = Enumerable.Range(1, 4)
            .Select(i => Tray(table, $"IngredientsTableTray{i:00}", (i - 2.5f) * 50f, false)).ToList();
        return Make.Add<IngredientsTableController>(table,
            "ingredientValue", new[] { 1001, 2001, 3001, 4001 },
            "barTraies", trays,
            "pointArrow", At("PointArrow", table, 0f, 100f));
    }

    // Burners (KitchenStove1TraiesNum of them) cook raw meat, then burn it if it is left there.
    private static KitchenStoveController KitchenStove(GameObject root)
    {
        GameObject stove = At("KitchenStove", root, 100f, Row);
        var burners = new List<BurnerObject>();
        var points = new List<GameObject>();
        for (int i = 1; i <= 4; i++)
        {
            GameObject burner = At($"Burner{i:00}", stove, (i - 2.5f) * 50f, 0f);
            points.Add(At("PointProgressBar", burner, 0f, 60f));
            burners.Add(Make.Add<BurnerObject>(burner,
                "nameObject", burner.name,
                "target", Target(burner),
                "ingredientSprite", Dish(burner),
                "requiredValues", new List<int> { 1001, 2001, 3001, 4001 },
                "addedValue", -1,
                "removeValues", new List<int>(),
                "viewValues", new List<int>()));
        }
        return Make.Add<KitchenStoveController>(stove, "nameObject", "KitchenStove1", "burners", burners, "pointsProgressBar", points);
    }

    // The bar grills the plate's meat and puts it on a free bar tray, where sauce or bread can be added to it.
    private static BarController Bar(GameObject root)
    {
        GameObject bar = At("Bar", root, 300f, Row);
        GameObject plate = At("Plate01", bar, -60f, 0f);
        // The plate is at x -60, the bar trays at 10 and 60, and John at 130.
        var barPlate = Make.Add<BarPlate>(plate, "nameObject", "Plate01", "target", Target(plate), "ingredientValue", 1000);
        var trays = new List<TrayObject>
        {
            Tray(bar, "BarTray01", 10f, true),
            Tray(bar, "BarTray02", 60f, true),
        };
        John(bar);
        GameObject bartender = At("Bartender", bar, 0f, -60f);
        Make.Add<BartenderController>(bartender, "anim", Make.Add<Animator>(bartender), "ingredientLeft", new List<int>());
        return Make.Add<BarController>(bar,
            "barTraies", trays,
            "progressBar", Make.Add<Slider>(Make.Object("ProgressBar", bar, false)),
            "BarPlates", new List<BarPlate> { barPlate },
            "offsetProgressBar", 60f,
            "offsetDessertOrder", new Vector2(0f, 60f),
            "pointArrow", At("PointArrow", bar, 0f, 100f),
            "_dessertIndicatorParent", Make.Object("DessertIndicators", bar).transform,
            "_grillEffect", Make.Object("GrillEffect", bar, false),
            "_dessertEffect", Make.Object("DessertEffect", bar, false));
    }

    // John makes a dessert of the fruit brought to him and orders it from the bar; the bar switches off his collider
    // while it cooks.
    private static void John(GameObject bar)
    {
        GameObject john = At("John", bar, 130f, 0f);
        Make.Add<BoxCollider>(john);
        At("PointJohn", john, 0f, 100f);
        Make.Add<JohnController>(john,
            "nameObject", "John",
            "target", Target(john),
            "requiredValues", new List<int> { 1, 2, 3 },
            "addedValue", 1000000);
    }

    // The freezer (keys Freezer1 and Freezer2) puts the prefab of its levels in place, keeping its Target (tagged
    // ControllerUtil), where the waiter stands to use either freezer.
    private static FreezerController Freezers(GameObject root)
    {
        GameObject freezer = At("Freezer", root, -300f, BackRow);
        Transform target = Target(freezer);
        target.tag = "ControllerUtil";
        return Make.Add<FreezerController>(freezer, "nameObject", "Freezer", "spawn", true, "Target", target);
    }

    // The firework (key Firework1): the controller shows its view and puts the prefab of its level in place.
    private static FireworkController Firework(GameObject root)
    {
        GameObject firework = At("Firework1", root, 650f, 150f);
        return Make.Add<FireworkController>(firework, "nameObject", "Firework1", "anim", Make.Add<Animator>(Make.Object("View", firework, false)));
    }

    // The dog (key Dog1) fetches dropped coins and carries cooked dishes from the burners to the additional table;
    // its view follows it and shows what it carries. It goes home between errands.
    private static DogController Dog(GameObject root)
    {
        GameObject dog = At("Dog1", root, 550f, -150f);
        GameObject view = Make.Object("DogView", dog);
        GameObject carried = Make.Object("Carried", view, false);
        var sprite = Make.Add<DogSpriteController>(view,
            "sortingGroup", Make.Add<SortingGroup>(view),
            "listIngredient", new List<Ingredient>(),
            "agent", dog.transform,
            "anim", Make.Add<Animator>(view),
            "_inventory", carried,
            "_ingridientSprite", Make.Add<SpriteRenderer>(carried));
        return Make.Add<DogController>(dog,
            "nameObject", "Dog1",
            "dogSpriteController", sprite,
            "agent", Make.Add<NavMeshAgent>(dog),
            "pointHome", At("DogHome", root, 550f, -150f).transform,
            "baseSpeed", 500f,
            "removeValues", new List<int>());
    }

    // Trays to put dishes down and take them again (one, two with AddTraiesNum).
    private static AdditionalTableController AdditionalTable(GameObject root)
    {
        GameObject table = At("AdditionalTable", root, 500f, Row);
        var trays = Enumerable.Range(1, 2)
            .Select(i => Tray(table, $"AdditionalTableTray{i:00}", (i - 1.5f) * 60f, true, true, servedDishes)).ToList();
        return Make.Add<AdditionalTableController>(table, "traies", trays, "pointArrow", At("PointArrow", table, 0f, 100f));
    }

    private static void Trashbin(GameObject root)
    {
        GameObject bin = At("Trashbin", root, 650f, -100f);
        Make.Add<TrashbinObject>(bin, "nameObject", "Trashbin", "target", Target(bin));
    }

    // The progress bars UIManagerGame gives the stations: a Slider whose "Fill" image the burner colours; the freezer's
    // pictures of its progress with the icon of the juice it makes; the firework's filling image. And
    // World{nn}/Objects/...: the prefabs the controllers load, once per world.
    private static void RegisterPrefabs(int world)
    {
        // The progress bar prefabs do not depend on the world, so they are registered once per
        // run, before the check for the world.
        if (!progressBarsRegistered)
        {
            progressBarsRegistered = true;
            foreach (string name in new[] { "BurnerProgressBar", "BlenderProgressBar" })
            {
                GameObject bar = Make.Prefab("Common/UI/Prefabs/" + name, name);
                Make.Image(bar, "Fill");
                Make.Add<Slider>(bar);
            }
            GameObject freezerBar = Make.Prefab("Common/UI/Prefabs/FreezerProgressBar", "FreezerProgressBar");
            Make.Image(freezerBar, "Icon");
            Make.Add<Image>(freezerBar);
            Make.Add<SpriteProgressBarController>(freezerBar,
                "sprites", Enumerable.Range(0, 5).Select(i => Make.Sprite("Common/UI/Sprites/FreezerProgress/freezer_progress" + i)).ToArray());
            GameObject fireworkBar = Make.Prefab("Common/UI/Prefabs/FireworkProgressBar", "FireworkProgressBar");
            Make.Image(fireworkBar, "Fill");
            Make.Add<Image>(fireworkBar);
        }
        if (!registeredWorlds.Add(world))
        {
            return;
        }
        // Upgrades 1 and 2 give Fruitbin{k}_1 and Fruitbin{k}_2, Sauces1_1, Sauces1_2, Bread1_1
        // and Bread1_2.
        for (int upgrade = 1; upgrade <= 2; upgrade++)
        {
            for (int k = 1; k <= 3; k++)
            {
                GameObject prefab = Prefab(world, "Fruitbin" + k, $"Fruitbin{k}_{upgrade}");
                Make.Add<FruitbinObject>(prefab,
                    "nameObject", "Fruitbin" + k,
                    "target", Target(prefab),
                    "ingredientValue", k,
                    "upgradeValue", upgrade);
            }
            Stand(Prefab(world, "Sauces1", "Sauces1_" + upgrade), "SaucePipe", 10000);
            Stand(Prefab(world, "Bread1", "Bread1_" + upgrade), "BreadPipe", 100000);
        }
        for (int upgrade = 1; upgrade <= 3; upgrade++)
        {
            GameObject firework = Prefab(world, "Firework1", "Firework1_" + upgrade);
            Make.Add<FireworkObject>(firework,
                "nameObject", "Firework1",
                "target", Target(firework),
                "effectFilled", Make.Object("EffectFilled", firework, false),
                "pointBar", At("PointBar", firework, 0f, 100f));
        }
        // Freezer_{Freezer1}{Freezer2}.
        for (int second = 0; second <= 2; second++)
        {
            for (int first = 1; first <= 2; first++)
            {
                GameObject prefab = Prefab(world, "Freezer", $"Freezer_{first}{second}");
                Freezer(prefab, "Freezer lvl " + first, first, 0f);
                if (second > 0)
                {
                    // The second freezer stands 80 to the right of the first.
                    Freezer(prefab, "Freezer2 lvl " + second, second, 80f);
                }
            }
        }
    }

    private static GameObject Prefab(int world, string folder, string name)
    {
        return Make.Prefab($"World{world:00}/Objects/{folder}/Prefabs/{name}", name);
    }

    // A stand's three pipes, off until the stand turns on as many as its ...Ingredients key: pipe k gives sauce or bread
    // k (k × unit) and adds it to a dish in hand that has none of its kind yet.
    private static void Stand(GameObject stand, string pipeName, int unit)
    {
        var pipes = new List<GameObject>();
        for (int k = 1; k <= 3; k++)
        {
            // Sauce pipes give 10000, 20000 and 30000; bread pipes give 100000, 200000 and 300000.
            int value = k * unit;
            // The pipes sit at x -50, 0 and 50, all inactive.
            GameObject pipe = At(pipeName + k, stand, (k - 2) * 50f, 0f, false);
            Make.Add<DispenserObject>(pipe,
                "nameObject", pipe.name,
                "target", Target(pipe),
                "ingredientValue", value,
                "canCombine", true,
                "requiredValues", GameConst.ingredientIds.Values.Select(dish => dish.Value)
                    .Where(dish => dish > 0 && dish / unit % 10 == 0 && GameConst.GetIngredientWithValue(dish + value) != null).ToList(),
                "removeValues", new List<int>());
            pipes.Add(pipe);
        }
        Make.Add<StandObject>(stand, "pipes", pipes, "useClose", false);
    }

    // A freezer of a level (Freezer1_{level}.WorkDuration) adds ice to a juice; its controller gives it its Target.
    private static void Freezer(GameObject prefab, string name, int upgrade, float x)
    {
        GameObject freezer = At(name, prefab, x, 0f);
        Make.Add<FreezerObject>(freezer,
            "nameObject", name,
            "anim", Make.Add<Animator>(Make.Object("View", freezer)),
            "pointProgressBar", At("PointProgressBar", freezer, 0f, 60f),
            "upgradeValue", upgrade,
            "requiredValues", new List<int> { 11, 12, 13 },
            "addedValue", 100,
            "spriteId", "Ice",
            "viewValues", new List<int> { 11, 12, 13 });
    }
}
