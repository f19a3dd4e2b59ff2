/*
 * Holds upgrade levels by name and sets up the scene's upgrade objects, each of which must
 * implement IUpgradeObject or the casts fail. The queries read the dictionary stored by the first
 * DoInit overload, so that overload must have run first.
 */
using Cyvatix.Core;
using Cyvatix.Profiles;
using System.Collections.Generic;
using UnityEngine;

public class UpgradesManager : LocalSingletonBehaviour<UpgradesManager>
{
    [SerializeField] private List<MonoBehaviour> upgradeObjects;
    public Dictionary<string, int> Upgrades;

    public List<MonoBehaviour> UpgradeObjects { get { return upgradeObjects; } }

    public void DoInit(Dictionary<string, int> upgrades, bool isShop)
    {
        Upgrades = upgrades;
        foreach (var item in upgradeObjects)
        {
            ((IUpgradeObject)item).Init();
        }
    }

    public void DoInit(bool isShop)
    {
        foreach (var item in upgradeObjects)
        {
            // Children not tagged ControllerUtil are destroyed. Unity's Destroy takes effect at
            // the end of the frame, so childCount stays fixed during the loop and the children
            // still exist while Init or PreviewInit runs below.
            var length = item.transform.childCount;
            for (int i = 0; i < length; i++)
            {
                var obj = item.transform.GetChild(i);
                if (!obj.CompareTag("ControllerUtil"))
                {
                    Destroy(obj.gameObject);
                }
            }
            // Shop mode runs PreviewInit; otherwise the full Init runs.
            if (isShop)
            {
                (item as IUpgradeObject).PreviewInit();
            }
            else
            {
                (item as IUpgradeObject).Init();
            }
        }
    }

    public int GetValueUpgradeWithName(string name)
    {
        if (!Upgrades.ContainsKey(name))
        {
            // A missing upgrade counts as level 0.
            return 0;
        }
        return Upgrades[name];
    }

    public void ImproveUpgrade(string key, int value, int cost)
    {
        // Saves under the current scene world; the value and cost are passed to UserData as given.
        GlobalSingletonBehaviour<UserData>.I.SaveUpgrade(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), key, value, cost);
    }

    public int GetSnackCount()
    {
        // Without JuicerBlenders there are no snacks; otherwise the highest Fruitbin present sets
        // the count. Example: with Fruitbin1 and Fruitbin2 present, the count is 2.
        if (!Upgrades.ContainsKey("JuicerBlenders"))
        {
            return 0;
        }
        int count = 0;
        if (Upgrades.ContainsKey("Fruitbin3"))
            count = 3;
        else if (Upgrades.ContainsKey("Fruitbin2"))
            count = 2;
        else if (Upgrades.ContainsKey("Fruitbin1"))
            count = 1;
        return count;
    }
}
