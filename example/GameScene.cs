// Scenes 4, 6, 8 and 9: a level of the world the scene belongs to: the restaurant (stations, tables with their
// clients, the waiter), the level's managers, the HUD and the windows of the level's start, end, pause and hints.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Five tables, laid out by Table along one row: (index - 3) * 250 puts tables 1 to 5 at x =
    /// -500, -250, 0, 250 and 500.
    /// </summary>
    private const int Tables = 5;
    /// <summary>
    /// Each client carries one inactive view per type, and RegisterClientAnimators walks the same
    /// range. The two-digit names run from Client01 to Client12.
    /// </summary>
    private const int ClientTypes = 12;

    /// <summary>
    /// Held statically, so a later Build returns the array from the first call instead of making
    /// the prefabs again.
    /// </summary>
    private static GameObject[] poolPrefabs;

    public static void Build()
    {
        // Read once at the start and passed to Stations.Build, which builds the world's stations.
        int world = TransitionManager.I.GetCurrentSceneWorld();
        // Registers the client animator controllers and prefabs before any scene object is made.
        RegisterClientAnimators();
        // Common.Ui makes "Canvas", the event system, the window manager, the resources manager
        // and the EffectsManager with its fade image. Every window and HUD part below hangs off
        // the canvas it returns.
        GameObject canvas = Common.Ui();
        // A second canvas, "CanvasUI", kept apart from the "Canvas" that Common.Ui returned.
        Make.Add<Canvas>(Make.Object("CanvasUI"));
        // The "MainCamera" tag is what lets Unity's Camera.main find this camera.
        Make.Add<Camera>(Make.Object("Main Camera")).gameObject.tag = "MainCamera";
        // Common.LevelLoop also makes the "EffectCamera". The ParticleSystem on the next line is
        // created under the loop's own object.
        LevelLoopManager loop = Common.LevelLoop();
        Make.Set(loop, "expertEffects", new[] { Make.Add<ParticleSystem>(Make.Object("ExpertEffect", loop.gameObject)) });
        // Finds the EffectsManager that Common.Ui added. Its indexes point into the pool: coin 1,
        // success 2, achievement 5 and combo 13 are the slots PoolPrefabs fills with Coin,
        // SuccessElement, AchievmentElement and ComboElement.
        var effects = Object.FindObjectOfType<EffectsManager>();
        Make.Set(effects, "coinIndex", 1, "successIndex", 2, "comboIndex", 13, "achievmentIndex", 5);
        Make.Add<ObjectPool>(Make.Object("ObjectPool"), "prefabs", PoolPrefabs());

        // The restaurant: stations, the waiter and the tables.
        GameObject restaurant = Make.Object("Restaurant");
        // Everything later looked up through upgrades lives under this UpgradesManager's object:
        // the dog, the ingredient and additional tables, the bar, the fruitbins and the Sauces1
        // and Bread1 stands.
        UpgradesManager upgrades = Stations.Build(Make.Object("Stations", restaurant), world);
        GameObject waiter = Make.Object("Waiter", restaurant);
        // The agent's speed and baseSpeed start at the same 600.
        var agent = Make.Add<AgentController>(waiter, "agent", Make.Add<NavMeshAgent>(waiter, "speed", 600f), "baseSpeed", 600f);
        GameObject waiterView = Make.Object("WaiterView", waiter);
        Make.Object("Tray01", waiterView);
        Make.Add<SpriteRenderer>(waiterView);
        // The sprite controller sits on the child view and is given the waiter's transform to
        // follow.
        var character = Make.Add<CharacterSpriteController>(waiterView,
            "agent", waiter.transform,
            "anim", Make.Add<Animator>(waiterView),
            "sortingGroup", Make.Add<SortingGroup>(waiterView));
        GameObject tablesRoot = Make.Object("Tables", restaurant);
        // ToList runs the lazy Select at once, so tables 1 to 5 are built here and in that order.
        // clients[0] is table 1.
        List<TableClientController> clients = Enumerable.Range(1, Tables).Select(i => Table(tablesRoot, i)).ToList();
        // Table sets each client's MainParent to its table object, so this list keeps the same
        // order as clients.
        List<ClientTable> tables = clients.Select(client => client.MainParent.GetComponent<ClientTable>()).ToList();
        // Only table 1's bubble gets a "PointTask" child. GetComponentInChildren finds the
        // BubbleController that Bubble put under the client.
        Make.Object("PointTask", clients[0].GetComponentInChildren<BubbleController>().gameObject);
        PhotoZone(restaurant);
        // The level hands the EnvironmentManager an empty list.
        Make.Add<EnvironmentManager>(Make.Object("EnvironmentManager"), "environmentObjects", new List<EnvironmentObject>());

        // The HUD: day, target and tasks, the money icon (coins fly to it), piasters, clients to come, inventory.
        GameObject status = Make.Object("PanelStatus", canvas);
        Make.Add<UIPanelStatus>(status,
            "textTargetLevel", Make.Text(status, "TextTarget"),
            "textDayNumber", Make.Text(status, "TextClock"),
            "textTask1", Make.Text(status, "TextTask1"),
            "textTask2", Make.Text(status, "TextTask2"),
            "imageTask1Icon", Make.Image(status, "Task1Icon"),
            "imageTask2Icon", Make.Image(status, "Task2Icon"),
            "CompleteTask", Make.Sprite("Common/UI/Sprites/task_done"),
            "FailTask", Make.Sprite("Common/UI/Sprites/task_fail"),
            "colorCompleteTask", Color.green,
            "colorUncompleteTask", Color.white,
            "colorFailTask", Color.red,
            "poofPiastersEffect", Make.Add<ParticleSystem>(Make.Object("PoofPiasters", status)));
        GameObject pig = Make.Object("PanelPigText", canvas);
        Make.Add<UIScoreIcon>(pig,
            "backgroundObject", Make.Image(pig, "Background"),
            "fillObject", Make.Image(pig, "Fill"),
            "backgroundEmpty", Make.Sprite("Common/UI/Sprites/score_empty"),
            "backgroundNormal", Make.Sprite("Common/UI/Sprites/score_normal"),
            "iconNormal", Make.Sprite("Common/UI/Sprites/score_goal"),
            "iconExpert", Make.Sprite("Common/UI/Sprites/score_expert"),
            "iconFullExpert", Make.Sprite("Common/UI/Sprites/score_full"));
        GameObject piasters = Make.Object("Piasters", canvas);
        Make.Add<UIPiasters>(piasters, "text", Make.Text(piasters, "Text"));
        GameObject clocks = Make.Object("Clocks", canvas);
        Make.Add<ClocksController>(clocks, "textClients", Make.Text(clocks, "TextClients"));
        // The inventory rows are given the waiter's transform as their "character".
        Inventory(canvas, waiter.transform);

        // The windows.
        var ui = Make.Add<UIManagerGame>(Make.Object("UIManagerGame"));
        LevelStart(canvas);
        // Expert and goal results pass true and so get a Continue button; the fail window passes
        // false and gets only Restart and the main menu.
        Finish(canvas, ui, "PanelFinishExpert", true);
        Finish(canvas, ui, "PanelFinishGoal", true);
        Finish(canvas, ui, "PanelFinishFail", false);
        Make.Add<NewPause>(Make.Button(canvas, "ButtonPause").gameObject);
        Common.Pause(canvas);
        Common.Settings(canvas);
        // Created inactive. It and the hint window go to Tutorials.Manager below.
        GameObject arrow = Make.Object("ArrowTutorial", canvas, false);
        Make.Add<PulsationArrow>(arrow);
        GameObject hint = Common.Window(canvas, "PanelHint", 3);
        // The component is added before its fields are set because the OK button's listener needs
        // panelHint.OkButton from an instance that already exists.
        var panelHint = hint.AddComponent<UIPanelHint>();
        Make.Set(panelHint,
            "hintText", Make.Text(hint, "Text"),
            "buttonOk", Make.Button(hint, "ButtonOk", panelHint.OkButton));
        Common.BoxMessage(canvas);

        // The level's managers.
        Tutorials.Manager(canvas, restaurant, arrow, hint);
        // Each GetComponentInChildren returns the first matching station under upgrades. If there
        // is none, it returns null.
        Make.Add<LevelInitManager>(Make.Object("LevelInitManager"),
            "levelLoopManager", loop,
            "effectsManager", effects,
            "CharacterSpriteController", character,
            "DogController", upgrades.GetComponentInChildren<DogController>(),
            "ingredientsTable", upgrades.GetComponentInChildren<IngredientsTableController>(),
            "additionalTable", upgrades.GetComponentInChildren<AdditionalTableController>());
        Make.Add<QueueManager>(Make.Object("QueueManager"), "agentController", agent);
        Make.Add<CustomerManager>(Make.Object("CustomerManager"), "clients", clients);
        Make.Add<TablesManager>(Make.Object("TablesManager"), "tables", tables);
        Make.Add<OrdersManager>(Make.Object("OrdersManager"));
        Make.Add<InventoryManager>(Make.Object("InventoryManager"));
        Make.Add<ComboManager>(Make.Object("ComboManager"));
        Make.Add<BonusTaskManager>(Make.Object("BonusTaskManager"));
        Make.Add<AchievementManager>(Make.Object("AchievementManager"));
        Make.Add<PlayerEmulator>(Make.Object("PlayerEmulator"));
        // Transform.Find looks only among direct children with exactly that name, and returns null
        // when none matches.
        var siren = Make.Add<SirenUpgradesManager>(Make.Object("SirenUpgradesManager"), "bar", upgrades.GetComponentInChildren<BarController>(),
            "saucesStand", upgrades.transform.Find("Sauces1"), "breadStand", upgrades.transform.Find("Bread1"));
        // Fruitbins come back in hierarchy order, and that order decides their numbers.
        FruitbinController[] fruitbins = upgrades.GetComponentsInChildren<FruitbinController>();
        // The pairs are flattened into name/value arguments. With three fruitbins this becomes
        // "fruitbin1", b0, "fruitbin2", b1, "fruitbin3", b2.
        Make.Set(siren, fruitbins.SelectMany((fruitbin, i) => new object[] { "fruitbin" + (i + 1), fruitbin }).ToArray());
        // The :00 format names the fields "table01" to "table05".
        Make.Set(siren, tables.SelectMany((table, i) => new object[] { $"table{i + 1:00}", table }).ToArray());
    }

    // Table i (tag "L"): the ClientTable the waiter walks to, with its client: the shadow first, a view per client type,
    // the mood meter, the order bubble, where tips drop and where the money earned shows.
    private static TableClientController Table(GameObject parent, int index)
    {
        GameObject table = Make.Object("Table" + index, parent);
        table.transform.localPosition = new Vector3((index - 3) * 250f, 0f, 300f);
        GameObject target = Make.Object("Target", table);
        // The point the waiter walks to is 80 units in front of the table; ClientTable receives it
        // as "target".
        target.transform.localPosition = new Vector3(0f, 0f, -80f);
        GameObject client = Make.Object("Client", table);
        Make.Object("Shadow", client);
        // All twelve views start inactive, as "Client01" to "Client12".
        var views = Enumerable.Range(1, ClientTypes).Select(type => Make.Object($"Client{type:00}", client, false)).ToList();
        GameObject mood = Make.Object("MoodMeter", client);
        var moodMeter = Make.Add<MoodMeter>(mood,
            "sprite", Make.Add<SpriteRenderer>(mood),
            "sprites", Enumerable.Range(0, 10).Select(i => Make.Sprite("Common/Game/MoodMeter/mood" + (9 - i))).ToArray());
        GameObject drop = Make.Object("PointDrop", client);
        drop.transform.localPosition = new Vector3(60f, 0f, -90f);
        // The controller comes first so that ClientTable can take it. The controller's own
        // clientTable is set afterwards, once both exist.
        var controller = Make.Add<TableClientController>(client,
            "index", index,
            "moodMeter", moodMeter,
            "animator", Make.Add<Animator>(client),
            "views", views,
            "bubble", Bubble(client),
            "PointDrop", drop,
            "SuccessTipPoint", Make.Object("SuccessTipPoint", client),
            "MainParent", table);
        var clientTable = Make.Add<ClientTable>(table, "nameObject", "Table" + index, "target", target.transform, "clientController", controller);
        // Closes the two-way link: the table points to its client, and the client points back to
        // its table.
        Make.Set(controller, "clientTable", clientTable);
        return controller;
    }

    // The photo zone: the waiter walks to it; nothing seats a client at it.
    private static void PhotoZone(GameObject restaurant)
    {
        GameObject zone = Make.Object("PhotoZone", restaurant);
        zone.transform.localPosition = new Vector3(-700f, 0f, 300f);
        GameObject target = Make.Object("Target", zone);
        target.transform.localPosition = new Vector3(80f, 0f, 0f);
        Make.Add<PhotoZone>(zone, "nameObject", "PhotoZone", "target", target.transform, "spriteRenderer", Make.Add<SpriteRenderer>(zone));
    }

    /// <summary>
    /// The order bubble keeps the first order sprite on itself. The second and third orders each
    /// sit inside a bubble of their own, and the cash bubble holds a "Money" child.
    /// </summary>
    private static BubbleController Bubble(GameObject client)
    {
        GameObject bubble = Make.Object("Bubble", client);
        Make.Add<SpriteRenderer>(bubble);
        // A local helper: a named child object with a SpriteRenderer, which it returns.
        SpriteRenderer Part(string name, GameObject parent) => Make.Add<SpriteRenderer>(Make.Object(name, parent));
        SpriteRenderer order = Part("Order", bubble);
        SpriteRenderer second = Part("Bubble2", bubble);
        SpriteRenderer third = Part("Bubble3", bubble);
        SpriteRenderer cash = Part("Cash", bubble);
        // Money is created only as a child of Cash. Its renderer is not passed to the
        // BubbleController.
        Part("Money", cash.gameObject);
        return Make.Add<BubbleController>(bubble,
            "neutralBubbleSprite", Make.Sprite("Common/Game/bubble"),
            "angryBubbleSprite", Make.Sprite("Common/Game/bubble_angry"),
            "snapshotBubbleSprite", Make.Sprite("Common/Game/bubble_snapshot"),
            "orderSprite", order,
            "secondOrderBubble", second,
            "secondOrderSprite", Part("Order2", second.gameObject),
            "thirdOrderBubble", third,
            "thirdOrderSprite", Part("Order3", third.gameObject),
            "blinkBubble", Make.Object("Blink", bubble),
            "cashBubble", cash);
    }

    // What the waiter carries: for n items, the n-th row of images shows them.
    private static void Inventory(GameObject canvas, Transform waiter)
    {
        GameObject inventory = Make.Object("Inventory", canvas);
        var rows = new List<UIInventoryItem>();
        // Rows "Items1" to "Items4", where row n holds n images. The list index is n - 1, so
        // items[2] has three images, and the four rows hold ten in all.
        for (int count = 1; count <= 4; count++)
        {
            GameObject row = Make.Object("Items" + count, inventory);
            rows.Add(Make.Add<UIInventoryItem>(row, "images", Enumerable.Range(1, count).Select(i => Make.Image(row, "Item" + i)).ToList()));
        }
        Make.Add<UIInventory>(inventory, "items", rows, "character", waiter);
    }

    // "PanelStart": the day, goal, expert target and the bonus tasks; Start opens the level.
    private static void LevelStart(GameObject canvas)
    {
        // Window priorities used here: start 1, finish 2, hint 3; Common sets pause at 4 and
        // settings at 5.
        GameObject window = Common.Window(canvas, "PanelStart", 1);
        var panel = window.AddComponent<UIPanelStart>();
        Make.Set(panel,
            "titleText", Make.Text(window, "Title"),
            "goalText", Make.Text(window, "Goal"),
            "expertText", Make.Text(window, "Expert"),
            "textTaskTitle", Make.Text(window, "TasksTitle", "Tasks"),
            "textTask1", Make.Text(window, "Task1"),
            "textTask2", Make.Text(window, "Task2"));
        Make.Button(window, "ButtonStart", panel.StartLevel);
    }

    // The result: money earned and tasks; Continue (passed levels), Restart and the main menu.
    private static void Finish(GameObject canvas, UIManagerGame ui, string name, bool passed)
    {
        // All three finish windows are built the same way. Only the name and the passed flag
        // differ.
        GameObject window = Common.Window(canvas, name, 2);
        Make.Add<UIPanelFinish>(window,
            "textScore", Make.Text(window, "Score"),
            "textTaskTitle", Make.Text(window, "TasksTitle", "Tasks"),
            "textTask1", Make.Text(window, "Task1"),
            "textTask2", Make.Text(window, "Task2"),
            "imageTask1Icon", Make.Image(window, "Task1Icon"),
            "imageTask2Icon", Make.Image(window, "Task2Icon"),
            "TaskCompleteIcon", Make.Sprite("Common/UI/Sprites/task_done"),
            "TaskFailIcon", Make.Sprite("Common/UI/Sprites/task_fail"));
        // Continue is added only when the level counts as passed.
        if (passed)
        {
            Make.Add<NewContine1>(Make.Button(window, "ButtonContinue").gameObject);
        }
        Make.Add<NewRestart>(Make.Button(window, "ButtonRestart").gameObject);
        Make.Button(window, "ButtonMainMenu", ui.OpenMainMenu);
    }

    // What the pool gives, by the indexes the code asks for.
    private static GameObject[] PoolPrefabs()
    {
        // The first call fills the cache. Every later call returns the same array and its prefabs.
        if (poolPrefabs != null)
        {
            return poolPrefabs;
        }
        // Fourteen slots. Each prefab goes into the slot whose index the effects and pool code
        // request.
        poolPrefabs = new GameObject[14];
        poolPrefabs[0] = Player.CreatePrefab("Pointer");
        Make.Add<SpriteRenderer>(poolPrefabs[0]);

        GameObject coin = poolPrefabs[1] = Player.CreatePrefab("Coin");
        Make.Add<SpriteRenderer>(coin);
        Make.Add<TrailRenderer>(coin);
        Make.Add<BoxCollider>(coin);
        // The coin's flight settings: duration 8, speed 600, sinusoid scales 10 and 1, and a
        // pulsation power of 0.1.
        Make.Add<CoinObject>(coin, "numberUIObject", 4, "duration", 8f, "speed", 600f,
            "xScaleSinusoid", 10f, "yScaleSinusoid", 1f, "powerPulsation", 0.1f);

        GameObject success = poolPrefabs[2] = Player.CreatePrefab("SuccessElement");
        TextMeshProUGUI cost = Make.Text(success, "Cost");
        Make.Add<CanvasGroup>(success);
        Make.Add<UIElementFlying>(success);
        Make.Add<UISuccessClientElement>(success, "costText", cost);

        Make.Add<SparkObject>(poolPrefabs[3] = Player.CreatePrefab("Spark"));

        GameObject dropped = poolPrefabs[4] = Player.CreatePrefab("DropElement");
        TextMeshProUGUI value = Make.Text(dropped, "Value");
        Make.Add<Image>(dropped);
        Make.Add<CanvasGroup>(dropped);
        // The same UIElementFlying that is added to the object is also handed to UIDropElement.
        Make.Add<UIDropElement>(dropped, "text", value, "uiElementFlying", Make.Add<UIElementFlying>(dropped));

        GameObject achievment = poolPrefabs[5] = Player.CreatePrefab("AchievmentElement");
        Make.Add<CanvasGroup>(achievment);
        // Only the achievement element sets timeLife, to 2.
        Make.Add<UIElementFlying>(achievment, "timeLife", 2f);
        Make.Add<UIAchievment>(achievment, "icon", Make.Image(achievment, "Icon"), "progressText", Make.Text(achievment, "Progress"));

        GameObject ready = poolPrefabs[9] = Player.CreatePrefab("MusicReadyEffect");
        Make.Add<MusicReadyEffect>(ready, "view", Make.Object("View", ready));

        poolPrefabs[10] = Player.CreatePrefab("GrillEffect");

        GameObject moodEffect = poolPrefabs[11] = Player.CreatePrefab("MoodEffect");
        SpriteRenderer moodView = Make.Add<SpriteRenderer>(Make.Object("View", moodEffect));
        Make.Add<MoodEffect>(moodEffect, "view", moodView, "timeShow", 1f,
            "sprites", new[] { "mood_up", "mood_down", "mood_leave" }.Select(name => Make.Sprite("Common/Game/" + name)).ToArray());

        GameObject dessert = poolPrefabs[12] = Player.CreatePrefab("DessertIndicator");
        SpriteRenderer icon = Make.Add<SpriteRenderer>(Make.Object("Icon", dessert));
        Make.Add<DessertIndicator>(dessert, "icon", icon);

        GameObject combo = poolPrefabs[13] = Player.CreatePrefab("ComboElement");
        TextMeshProUGUI comboText = Make.Text(combo, "Text");
        Make.Add<CanvasGroup>(combo);
        Make.Add<UIElementFlying>(combo);
        Make.Add<UIComboElement>(combo, "textCombo", comboText);
        return poolPrefabs;
    }

    // Animations/Clients/{type}/01/Client{type}: what ClientController waits on: arriving, then idle; leaving takes a
    // moment. The other worlds fall back to these. And the client prefabs ResourcesManager caches with them.
    private static void RegisterClientAnimators()
    {
        for (int type = 1; type <= ClientTypes; type++)
        {
            // Type 3 gives "Animations/Clients/03/01/Client03".
            string path = $"Animations/Clients/{type:00}/01/Client{type:00}";
            // When a real controller loads at the path, that type is left alone. No controller is
            // registered for it and no prefab is made.
            if (Resources.Load<RuntimeAnimatorController>(path) != null)
            {
                continue;
            }
            var controller = new RuntimeAnimatorController($"Client{type:00}");
            controller.AddState("Idle");
            // Appear lasts 0.5 and then moves to Idle. Leave lasts 1 and names no next state.
            controller.AddState("Appear", 0.5f, "Idle");
            controller.AddState("Leave", 1f);
            // Each trigger name maps to a state: "Appearing" to Appear, "Idle" to Idle and
            // "Leaving" to Leave.
            controller.AddTrigger("Appearing", "Appear");
            controller.AddTrigger("Idle", "Idle");
            controller.AddTrigger("Leaving", "Leave");
            // The controller is registered under the same path that was just checked.
            Player.RegisterAsset(path, controller);
            // The prefab path has no "/01" level, so type 3 goes to
            // "Animations/Clients/03/Client03". Its Animator gets the controller registered above.
            GameObject prefab = Make.Prefab($"Animations/Clients/{type:00}/Client{type:00}", $"Client{type:00}");
            Make.Add<Animator>(prefab).runtimeAnimatorController = controller;
        }
    }
}
