using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

// A bot that plays the current level with the clicks a player makes: it gives the menus, takes the payments and
// brings the orders it can take at once (fruit from its bin, a dish lying on a tray).
public class PlayerEmulator : LocalSingletonBehaviour<PlayerEmulator>
{
    // Seconds of level time between two decisions.
    private const float stepTime = 0.3f;

    public void DoInit()
    {
        StopAllCoroutines();
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        while (!LocalSingletonBehaviour<LevelLoopManager>.I.GameCycleStarted)
            yield return null;

        while (LevelRuns())
        {
            yield return new WaitForSeconds(stepTime);

            InteractiveObject source;
            ClientTable table = NextTable(out source);
            if (table == null)
            {
                if (LocalSingletonBehaviour<InventoryManager>.I.InventoryIsFull)
                    yield return Click(FindObjectOfType<TrashbinObject>());
                continue;
            }

            if (source != null)
                yield return Click(source);
            yield return Click(table);
        }
    }

    // Clients still to come or still at their tables (AreTablesEmpty is true while a client sits).
    private bool LevelRuns()
    {
        var customers = LocalSingletonBehaviour<CustomerManager>.I;
        return customers.RemainedClients() > 0 || customers.AreTablesEmpty();
    }

    // The first table whose client waits for the menu, the check or an order the bot holds or can fetch from source.
    private ClientTable NextTable(out InteractiveObject source)
    {
        source = null;
        var inventory = LocalSingletonBehaviour<InventoryManager>.I;
        foreach (var table in LocalSingletonBehaviour<TablesManager>.I.Tables.OfType<ClientTable>())
        {
            var client = table.ClientController;
            if (client.CurrentClient == null || !client.isAppeared)
                continue;

            if (client.CurrentState == ClientController.State.WaitForMenu || client.CurrentState == ClientController.State.WaitForCheck)
                return table;

            if (client.CurrentState != ClientController.State.WaitForOrder)
                continue;

            foreach (var order in client.CurrentClient.Orders)
            {
                if (inventory.Contains(order.ingredient))
                    return table;

                if (!inventory.InventoryIsFull)
                {
                    source = Source(order.ingredient);
                    if (source != null)
                        return table;
                }
            }
        }
        return null;
    }

    private InteractiveObject Source(Ingredient ingredient)
    {
        foreach (var tray in FindObjectsOfType<TrayObject>())
        {
            if (tray.CurrentIngredient != null && ingredient.Equals(tray.CurrentIngredient))
                return tray;
        }

        // Fruit bin k gives fruit k, as the blenders read it.
        foreach (var fruitbin in FindObjectsOfType<FruitbinObject>())
        {
            if (fruitbin.NameObject.Equals("Fruitbin" + ingredient.Value))
                return fruitbin;
        }
        return null;
    }

    // Clicks as the player does, once the game is not paused, and waits until the waiter has been there.
    private IEnumerator Click(InteractiveObject target)
    {
        while (LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
            yield return null;

        target.OnPointerDown(new PointerEventData(EventSystem.current));

        while (target.pointers.Count > 0 && LevelRuns())
            yield return null;
    }
}
