// The tutorials: the prefabs TutorialImplementations/TutorialImplement{postfix} that TutorialManager launches for a
// level (postfix = its number) or in the shop ("Shop", "Collection"), and what the game scene's TutorialManager holds.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Tutorials
{
    // Postfix and the implementation its prefab carries (the class name does not always follow the level).
    private static readonly (string postfix, Type implementation)[] Implements =
    {
        ("1", typeof(TutorialImplementation01)), ("21", typeof(TutorialImplementation01)), ("41", typeof(TutorialImplementation01)),
        ("2", typeof(TutorialImplementation02)), ("3", typeof(TutorialImplementation07)), ("4", typeof(TutorialImplementation4)),
        ("5", typeof(TutorialImplementation5)), ("6", typeof(TutorialImplementation6)), ("7", typeof(TutorialImplementation7)),
        ("9", typeof(TutorialImplementation9)), ("15", typeof(TutorialImplementation15)),
        ("Shop", typeof(TutorialImplementationShop)), ("Collection", typeof(TutorialImplementationCollection)),
    };

    // TutorialManager.colTutor: what the tutorials let the player click, by index: the tables of the first, second
    // and third client, the burner, the raw-meat tray, the fruit bin and the trash bin.
    private static readonly string[] Clickable =
    {
        "Tables/Table1", "Tables/Table2", "Tables/Table3", "Stations/KitchenStove/Burner01",
        "Stations/IngredientsTable/IngredientsTableTray01", "Stations/Fruitbin1", "Stations/Trashbin",
    };

    private static bool registered;

    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        PanelIngredients recipes = Recipes();
        foreach (var (postfix, implementation) in Implements)
        {
            GameObject prefab = Make.Prefab("TutorialImplementations/TutorialImplement" + postfix, "TutorialImplement" + postfix);
            Component component = prefab.AddComponent(implementation);
            // A serialized array is empty, not null, until TutorialManager hands over its colliders.
            Make.Set(component, "colliders", new Collider[0]);
            if (component is TutorialImplementation6 || component is TutorialImplementationCollection)
            {
                // The new recipes: each fruit brought to John makes its dessert.
                Make.Set(component, "panelIngredients", recipes,
                    "row_0_0", Ingredient("Fruit01"), "row_0_1", Ingredient("Dessert01"),
                    "row_1_0", Ingredient("Fruit02"), "row_1_1", Ingredient("Dessert02"),
                    "row_2_0", Ingredient("Fruit03"), "row_2_1", Ingredient("Dessert03"));
            }
        }
    }

    // The level's TutorialManager: the arrow, what the tutorials let the player click, the button that stops the running
    // tutorials and, on the hint window, the one that asks to turn them off.
    public static void Manager(GameObject canvas, GameObject restaurant, GameObject arrow, GameObject hint)
    {
        Register();
        var tutorial = Make.Add<TutorialManager>(Make.Object("TutorialManager"), "ArrowTutorial", arrow,
            "colTutor", Clickable.Select(path => Make.Add<BoxCollider>(restaurant.transform.Find(path).gameObject)).ToArray());
        Button button = Make.Button(canvas, "ButtonTutorial");
        button.gameObject.SetActive(false);
        button.onClick.AddListener(() => tutorial.StopTutorialsImplementation(button.gameObject));
        Make.Set(tutorial, "TutorialButton", button.gameObject);
        Make.Button(hint, "ButtonTurnOff", tutorial.TurnOffTutorials);
    }

    // The level-6 window of recipes: a heading, two pictures a row and a close button.
    private static PanelIngredients Recipes()
    {
        GameObject panel = Player.CreatePrefab("PanelIngredients");
        var fields = new object[] { "close", Make.Button(panel, "ButtonClose"), "heading", Make.Text(panel, "Heading") }.ToList();
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 2; column++)
            {
                fields.Add($"row_{row}_{column}");
                fields.Add(Make.Image(panel, $"Image{row}{column}"));
            }
        }
        return Make.Add<PanelIngredients>(panel, fields.ToArray());
    }

    private static Sprite Ingredient(string spriteId) => Make.Sprite("Sprites/Ingredients/World1New/" + spriteId);
}
