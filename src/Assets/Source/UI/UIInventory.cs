/*
 * Keeps an inventory panel above a character on screen and shows the slot that matches how many
 * ingredients the character carries. Contents arrive through the OnInventoryUpdate notification.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInventory : MonoBehaviour
{
    public Vector2 offset = new Vector2(0, 0.15f);

    [SerializeField]
    private List<UIInventoryItem> items;
    [SerializeField]
    private Transform character;

    private RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        Clean();
        NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
    }

    void LateUpdate()
    {
        // Anchoring both min and max to the character's viewport point plus offset keeps the panel
        // 0.15 of the screen height above the character.
        var p = (Vector2)Camera.main.WorldToViewportPoint(character.position);
        rt.anchorMin = p + offset;
        rt.anchorMax = p + offset;
    }
    private void OnInventoryUpdate(Notification notification)
    {
        Clean();
        var list = notification.data as List<Ingredient>;
        if (list.Count > 0)
        {
            // Slot index is count minus one, so slot 0 holds one ingredient, slot 1 holds two, and
            // so on. An empty list leaves every slot hidden.
            items[list.Count - 1].gameObject.SetActive(true);
            items[list.Count - 1].Init(list);
        }
    }
    private void Clean()
    {
        var count = items.Count;
        for (int i = 0; i < count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }
}
