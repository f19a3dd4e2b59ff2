/*
 * Sets how many trays a table shows and finds a free one among them. Init reads the "AddTraiesNum"
 * upgrade level, turns it into a tray count, and SetTraies enables that many trays from the front
 * of the list. Callers then use GetFreeTray to pick the first enabled tray that reports itself
 * free. ShowUpgrade re-runs SetTraies for a previewed upgrade value, and Init also subscribes the
 * object to two notifications.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdditionalTableController : ObjectController, IUpgradeObject
{
    [SerializeField] List<TrayObject> traies;

    [SerializeField] GameObject pointArrow;

    AchievmentInfo achievmentInfo;

    List<Ingredient> readyOrders;

    int traiesNum;

    public FastCounter fastCounter;

    #region Public method

    public void Init()
    {
        // Upgrade level 0 gives one tray and level 1 gives two. The clamp keeps any other stored
        // level inside 1..2, e.g. level 3 gives 4, which is clamped to 2.
        traiesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("AddTraiesNum") + 1;
        traiesNum = Mathf.Clamp(traiesNum, 1, 2);

        // In World04 the clamp is overridden and every tray in the list is enabled.
        if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
        {
            traiesNum = traies.Count;
        }

        SetTraies(traiesNum);
        NotificationCenter.DefaultCenter().AddObserver(this, "OnAdditionalTableOrder");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
    }
    public void SetTraies(int count)
    {
        if (fastCounter)
            fastCounter.Set(count);

        for (int i = 0; i < traies.Count; i++)
        {
            // Only the first count trays stay active. With three trays and count 2, indices 0 and
            // 1 are enabled and index 2 is disabled; a count of 0 or less disables all of them.
            traies[i].gameObject.SetActive(i <= count - 1);

        }
    }
    public void PreviewInit()
    {
        Init();
    }
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        string name = upgradeValue.Name;
        if (name == "AddTraiesNum")
        {
            // Unlike Init, this value is not clamped, so a preview can enable more than two trays.
            SetTraies(upgradeValue.Value + 1);
        }
    }
    public GameObject GetArrowPoint() => pointArrow;
    #endregion Public method

    #region Private methods
    void OnAdditionalTableOrder(Notification notification)
    {
    }
    IEnumerator WaitingPlace()
    {
        // Yields once per frame until an enabled tray reports itself free.
        bool freePlaceExist = false;
        while (!freePlaceExist)
        {
            freePlaceExist = AnyPlaceIsFree();
            //при условии пока не осовобождается граль стоят в очереди )))
            yield return null;
        }
    }
    bool AnyPlaceIsFree()
    {
        int traiesCount = traies.Count;
        for (int i = 0; i < traiesCount; i++)
        {
            if (traies[i].gameObject.activeSelf)
                if (traies[i].IsFree())
                {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Scans in list order and skips disabled trays, so the earliest enabled free tray wins;
    /// returns null when none is free.
    /// </summary>
    public TrayObject GetFreeTray()
    {
        int traiesCount = traies.Count;
        for (int i = 0; i < traiesCount; i++)
        {
            if (traies[i].gameObject.activeSelf)
                if (traies[i].IsFree())
                {
                    return traies[i];
                }
        }
        return null;
    }



    #endregion Private methods
}
