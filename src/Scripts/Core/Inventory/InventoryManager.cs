/*
 * Holds the ingredients the waiter carries, capped by world. The list changes only through four
 * notifications (add, merge, clear and remove), and each of them posts "OnInventoryUpdate" with
 * the list. Init must run before any use, since it creates the list and registers the observers.
 * The GetItem overloads choose which held ingredient to use: first one whose value plus an offset,
 * and optionally a base ID or minus a removed value, equals a revealed order of a seated client;
 * failing that, the first held ingredient listed in requiredValues.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManager : LocalSingletonBehaviour<InventoryManager>
{
    private int capacity;
    public List<Ingredient> inventory { get; private set; }

    public bool InventoryIsFull => inventory.Count >= capacity;

    List<int> _baseSouceID;
    List<int> _baseGarnishID;
    List<int> _baseMeatID;
    const int minCapacity = 2;

    public void Init(int world)
    {
        // Clamping to 2..4 covers worlds outside 1 to 3, and the switch then overrides: world 1
        // gives 2, world 2 gives 3, world 3 gives 4, 4 or more gives 4, and 0 or below gives 2.
        capacity = Mathf.Clamp(world, minCapacity, 4);
        switch (world)
        {
            case 1: capacity = 2; break;
            case 2: capacity = 3; break;
            case 3: capacity = 4; break;
        }

        // This only sizes the list; the limit is enforced in AddToInventory.
        inventory = new List<Ingredient>(capacity);
        // These base ID lists are offsets that GetItem adds when trying composite values against
        // order values.
        _baseSouceID = new List<int> { 10000, 20000, 30000 };
        _baseGarnishID = new List<int> { 100000, 200000, 300000 };
        _baseMeatID = new List<int> { 1000, 2000, 3000, 4000 };
        NotificationCenter.DefaultCenter().AddObserver(this, "AddToInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "UpdateInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "ClearInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "RemoveFromInventory");
    }

    /// <summary>
    /// Each held ingredient whose Value is listed counts once, so duplicates count separately.
    /// </summary>
    public int GetIngridientCount(List<int> requiredValues)
    {
        int count = 0;
        for (int i = 0; i < inventory.Count; i++)
        {
            if (requiredValues.Contains(inventory[i].Value))
                count++;
        }
        return count;
    }

    public bool Contains(Ingredient item)
    {
        return inventory.Contains(item);
    }

    public bool Contains(List<int> requiredValues)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (requiredValues.Contains(inventory[i].Value))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Flattens the orders of every controller that currently has a client, skipping clients with
    /// null Orders.
    /// </summary>
    private List<ClientOrder> GetClientOrders()
    {
        List<ClientOrder> orders = new List<ClientOrder>();
        foreach (var client in LocalSingletonBehaviour<CustomerManager>.I.Clients)
        {
            if (client.CurrentClient != null)
                if (client.CurrentClient.Orders != null)
                    foreach (var order in client.CurrentClient.Orders)
                    {
                        orders.Add(order);
                    }
        }
        return orders;
    }

    public Ingredient GetItem(List<int> requiredValues)
    {
        List<Ingredient> items = inventory;
        if (items.Count == 0)
            return null;

        for (int i = 0; i < items.Count; i++)
        {
            if (requiredValues.Contains(items[i].Value))
                return items[i];
        }

        return null;
    }

    /// <summary>
    /// Orders are the outer loop, so a match for an earlier order wins over inventory order. For
    /// example, a held 1000 (a base meat ID) with additional 5 matches an order value of 101005
    /// through the 100000 garnish base. Only revealed orders are considered.
    /// </summary>
    public Ingredient GetItem(List<int> requiredValues, int additional, int removeValue = -1)
    {
        List<Ingredient> items = inventory;
        if (items.Count == 0)
            return null;

        int iInventory = items.Count;
        foreach (var order in GetClientOrders())
        {
            for (int i = 0; i < iInventory; i++)
            {
                if (order.Revealed && requiredValues.Contains(items[i].Value))
                {
                    var value = items[i].Value + additional;
                    if (value.Equals(order.ingredient.Value))
                        return items[i];

                    if (_baseMeatID.Contains(items[i].Value))
                    {
                        foreach (var id in _baseGarnishID)
                        {
                            value = items[i].Value + additional + id;
                            if (value.Equals(order.ingredient.Value))
                                return items[i];
                        }
                    }
                    else if (_baseGarnishID.Contains(items[i].Value))
                    {
                        foreach (var id in _baseMeatID)
                        {
                            value = items[i].Value + additional + id;
                            if (value.Equals(order.ingredient.Value))
                                return items[i];
                        }
                    }

                    // Passing -1 skips the subtraction check.
                    if (!removeValue.Equals(-1))
                    {
                        value = items[i].Value + additional;
                        if (value.Equals(order.ingredient.Value - removeValue))
                            return items[i];
                    }
                }
            }
        }

        // Falls back to the first listed held ingredient when no order matches or no client is
        // seated.
        for (int i = 0; i < iInventory; i++)
        {
            if (requiredValues.Contains(items[i].Value))
                return items[i];
        }

        return null;
    }

    /// <summary>
    /// Same search as the overload above, except that base meats are combined with sauce bases
    /// instead of garnish bases, base garnishes get no extra check, and each entry of removeValues
    /// is tried; a null or empty list skips that step.
    /// </summary>
    public Ingredient GetItem(List<int> requiredValues, int additional, List<int> removeValues)
    {
        List<Ingredient> items = inventory;
        if (items.Count == 0)
            return null;

        int iInventory = items.Count;
        foreach (var order in GetClientOrders())
        {
            for (int i = 0; i < iInventory; i++)
            {
                if (order.Revealed && requiredValues.Contains(items[i].Value))
                {
                    var value = items[i].Value + additional;
                    if (value.Equals(order.ingredient.Value))
                        return items[i];

                    if (_baseMeatID.Contains(items[i].Value))
                    {
                        foreach (var id in _baseSouceID)
                        {
                            value = items[i].Value + additional + id;
                            if (value.Equals(order.ingredient.Value))
                                return items[i];
                        }
                    }

                    if (removeValues != null && removeValues.Count > 0)
                    {
                        foreach (var item in removeValues)
                        {
                            value = items[i].Value + additional;
                            if (value.Equals(order.ingredient.Value - item))
                                return items[i];
                        }
                    }
                }
            }
        }

        for (int i = 0; i < iInventory; i++)
        {
            if (requiredValues.Contains(items[i].Value))
                return items[i];
        }

        return null;
    }

    void AddToInventory(Notification notification)
    {
        // Null data is ignored without calling either callback.
        if (notification.data == null)
            return;
        // At capacity the sender, if it implements the callback interface, is told of the failure
        // and nothing is added.
        if (inventory.Count == capacity)
        {
            if (notification.sender is INotificationCallback)
                (notification.sender as INotificationCallback).FailedCallback();
            return;
        }
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        Ingredient pickItem = notification.data as Ingredient;

        // New items go to the end of the list.
        inventory.Add(pickItem);

        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);

        if (notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();
    }

    void UpdateInventory(Notification notification)
    {
        if (notification.data != null)
        {
            // The data must be an Ingredient array with at least two entries: the held item first
            // and the item merged into it second.
            Ingredient[] content = notification.data as Ingredient[];
            var pickedItem = content[0];
            var addItem = content[1];

            // A picked item that is not held ends the call with no update and no callback.
            if (pickedItem == null || !inventory.Contains(pickedItem))
                return;

            Ingredient mergerItem = pickedItem + addItem;

            inventory.Remove(pickedItem);

            // The merged item is moved to the front while the rest keep their order. For example,
            // [A, B, C] picking B with X becomes [B+X, A, C].
            List<Ingredient> inventoryCopy = new List<Ingredient>(inventory);
            inventory.Clear();
            inventory.Add(mergerItem);
            foreach (var item in inventoryCopy)
            {
                inventory.Add(item);
            }
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        }

        // When the data is null, the update and success callback still happen without any change.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);

        if (notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();
    }

    void ClearInventory(Notification notification)
    {
        // Success is reported only when there was something to clear; the clear and both posts
        // happen regardless.
        if (inventory.Count > 0 && notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();
        inventory.Clear();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInvetoryCleared");
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }

    void RemoveFromInventory(Notification notification)
    {
        // Removes only the first equal item, and posts the update even if nothing was removed.
        inventory.Remove(notification.data as Ingredient);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }
}
