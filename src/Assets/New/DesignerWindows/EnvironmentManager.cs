/*
 * Applies purchased upgrades to scene visuals for a world. When an interior selector is assigned,
 * each upgrade key and level goes to SetView, which also sets the plate counters for two specific
 * keys. Otherwise, each environment object gets a sprite from ResourcesManager for the world, its
 * prefab name and its upgrade level, using level 1 when the object has no upgrade.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentManager : LocalSingletonBehaviour<EnvironmentManager>
{
    [SerializeField] InteriorSelector interiorSelector;
    [SerializeField] List<EnvironmentObject> environmentObjects;

    [Header("Plates")]
    [SerializeField] FastCounter kitchensPlates;
    [SerializeField] FastChanger juicerPlates;

    public void DoInit(int numWorld, Dictionary<string, int> upgrades)
    {
        int level = 0;
        int iEnvironmentsObj = environmentObjects.Count;
        if (interiorSelector)
        {
            foreach (var upgrade in upgrades)
            {
                SetView(upgrade.Key, upgrade.Value);
            }
        }
        else
        {
            for (int iEnvironmentObj = 0; iEnvironmentObj < iEnvironmentsObj; iEnvironmentObj++)
            {
                EnvironmentObject item = environmentObjects[iEnvironmentObj];
                if (upgrades.ContainsKey(item.KeyName))
                {
                    level = 1;
                    // ContainsKey already passed, so TryGetValue always succeeds here and sets
                    // level.
                    upgrades.TryGetValue(item.KeyName, out level);
                    // A stored level of 0 shows the level-1 sprite.
                    if (level.Equals(0)) level = 1;
                    item.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite(numWorld, item.PrefabName, level));
                }
                else
                {
                    item.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite(numWorld, item.PrefabName, 1));
                }
            }
        }
    }

    private void SetView(string key, int upgrade)
    {
        // Every upgrade key goes to the selector, including the two plate keys below.
        interiorSelector.SetByKey(key, upgrade);
        if (key.Equals("KitchenStove1TraiesNum"))
        {
            if (kitchensPlates)
            {
                // Kitchen plates show the upgrade level directly.
                kitchensPlates.Set(upgrade);
            }
        }
        else if (key.Equals("JuicerBlenders"))
        {
            if (juicerPlates)
            {
                int snackCount = LocalSingletonBehaviour<UpgradesManager>.I.GetSnackCount();
                // Juicer plates ignore the upgrade value and use the snack count minus one; for
                // example, 3 snacks show 2.
                juicerPlates.Set(snackCount - 1);
            }
        }
    }
}
