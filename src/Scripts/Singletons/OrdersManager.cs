/*
 * Tracks each client's current order list, keyed by the client's Index, and highlights clients
 * whose revealed orders match what the inventory holds. DoInit subscribes to three notifications
 * whose names match the handler methods below. OnOrderAdded replaces a client's list,
 * OnOrderCompleted removes one order from it, and OnInventoryUpdate scans every list.
 */
using System.Collections.Generic;

public class OrdersManager : LocalSingletonBehaviour<OrdersManager>
{
    private Dictionary<int, List<ClientOrder>> orders = new Dictionary<int, List<ClientOrder>>();
    public void DoInit()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderAdded");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
    }
    private void OnOrderAdded(Notification notification)
    {
        // The sender must be a ClientController and the data its order list. A second notification
        // for the same Index replaces the earlier list.
        int index = (notification.sender as ClientController).Index;
        List<ClientOrder> value = notification.data as List<ClientOrder>;
        if (orders.ContainsKey(index))
            orders[index] = value;
        else
            orders.Add(index, value);
    }
    private void OnOrderCompleted(Notification notification)
    {
        int index = (notification.sender as ClientController).Index;
        ClientOrder order = notification.data as ClientOrder;
        orders[index].Remove(order);
    }
    private void OnInventoryUpdate(Notification notification)
    {
        List<Ingredient> ingridets = notification.data as List<Ingredient>;
        ClientController client = null;
        foreach (int id in orders.Keys)
        {
            foreach (ClientOrder order in orders[id])
            {
                // Each revealed order is compared against every inventory item by SpriteId. If two
                // items share the order's sprite, the same client is highlighted twice.
                for (int i = 0, ic = ingridets.Count; i < ic; i++)
                    if (order.ingredient.SpriteId.Equals(ingridets[i].SpriteId) && order.Revealed)
                    {
                        client = LocalSingletonBehaviour<TablesManager>.I.FindCurrentClient(id);
                        if (client != null)
                        {
                            client.OnHighlightOnCurrentOrder();
                        }
                    }
            }
        }
    }
}
