/*
 * Sets each ingredient image in one inventory slot from the ingredient at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInventoryItem : MonoBehaviour
{
    [SerializeField]
    private List<Image> images;

    public void Init(List<Ingredient> items)
    {
        var count = images.Count;
        // The loop covers every image, so the list needs at least as many ingredients as the slot
        // has images. UIInventory picks the slot by list size for that reason.
        for (int i = 0; i < count; i++)
        {
            images[i].sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(items[i]);
        }
    }
}
