/*
 * Hands out instances of serialized prefabs by index, reusing a freed item of the same index
 * before instantiating a new one. Freeing deactivates an item and moves it under the pool or a
 * given parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : LocalSingletonBehaviour<ObjectPool>
{
    [SerializeField] private GameObject[] prefabs;

    // The prefab index of every item the pool made, and the freed items waiting for reuse.
    private readonly Dictionary<GameObject, int> itemIndexes = new Dictionary<GameObject, int>();
    private readonly List<GameObject> freeItems = new List<GameObject>();

    public GameObject GetItem(int index)
    {
        return GetItem(index, transform);
    }

    public GameObject GetItem(int index, Transform parent)
    {
        // Drops free items destroyed elsewhere, so the lookup below never meets them.
        freeItems.RemoveAll(free => free == null);
        GameObject item = freeItems.Find(free => itemIndexes[free] == index);
        if (item != null)
        {
            freeItems.Remove(item);
            item.transform.SetParent(parent, false);
        }
        else
        {
            item = Instantiate(prefabs[index], parent);
            itemIndexes.Add(item, index);
        }
        item.SetActive(true);
        return item;
    }

    public void FreeItem(GameObject item)
    {
        FreeItem(item, transform);
    }

    public void FreeItem(GameObject item, Transform parent)
    {
        item.SetActive(false);
        item.transform.SetParent(parent, false);
        // Items the pool did not make are only deactivated and reparented, never reused; freeing
        // an item twice adds nothing.
        if (itemIndexes.ContainsKey(item) && !freeItems.Contains(item))
        {
            freeItems.Add(item);
        }
    }
}
