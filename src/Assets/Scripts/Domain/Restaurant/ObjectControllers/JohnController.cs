/*
 * Dessert assembly station. A tap queues an order only while no marker is shown. Processing takes
 * an inventory item matching requiredValues, posts RemoveFromInventory, then posts an OnBarOrder
 * dessert order timed by the ingredient's TimeAssemble config value. _dessertIndicatorCount goes
 * up for each posted order and down for each OnBarStartCooking dessert notification, and
 * processing is refused while the count is above one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class JohnController : CookingObject, INotificationCallback
{
    float timeCooking;
    BarOrder order;

    System.Collections.Generic.List<int> _fruits;

    int _dessertIndicatorCount;

    protected override void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnBarStartCooking");

        _fruits = new System.Collections.Generic.List<int>()
        {
            1,
            2,
            3
        };

        base.Awake();
    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter().RemoveObserver(this, "OnCleanAllPointers");
    }

    private void OnBarStartCooking(Notification notification)
    {
        var order = (notification.data as BarOrder);

        if (order.OrderType != OrderType.Dessert)
        {
            return;
        }

        _dessertIndicatorCount--;
    }

    private void OnCleanAllPointers(Notification notification)
    {
        CleanAllPointers();
    }

    /// <summary>
    /// Unlike the base, this skips the scene and CanClick checks and allows only one pending
    /// marker; CanClick is checked later, in Processing.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (pointers.Count == 0)
        {
            AddOrder();
        }
    }

    protected override IEnumerator Processing()
    {
        // Example: with two orders posted and none started, the count is 2, so this order is
        // dropped and its markers cleared.
        if (!CanClick || _dessertIndicatorCount > 1)
        {
            Debug.Log("DessertIndicatorCount: " + _dessertIndicatorCount);
            CleanAllPointers();
            yield break;
        }

        if (!CanClick)
        {
            CleanAllPointers();
            yield break;
        }
        required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, addedValue);
        if (required != null)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);

            // The ingredient is looked up by the item's Value plus addedValue, and its lowercased
            // sprite id becomes the config key.
            timeCooking = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(GameConst.GetIngredientWithValue(required.Value + addedValue).SpriteId.ToLower(), "TimeAssemble"));

            order = new BarOrder(GameConst.GetIngredientWithValue(required.Value + addedValue), timeCooking, this, OrderType.Dessert);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrder", order);

            _dessertIndicatorCount++;
            CleanPointer();
        }
        else
        {
            // No matching inventory item, so the marker is freed without posting an order.
            CleanPointer();
            yield return null;
        }
    }
}
