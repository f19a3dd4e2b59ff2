/*
 * Sets up the stove's burners from upgrade levels, exposes the timing values, and gives each
 * burner a reference to this controller. Init reads the burner count and speed level and clamps
 * the speed to 1..100. In World04 it turns on all burners. It then reads TimeMultiplier and
 * TimeBurn from the KitchenStove1Speed_<level> config entry. BurnerReady hands the cooked
 * ingredient back to the sending burner; BurnerPickUp fails the oldest burner in the waiting list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KitchenStoveController : ObjectController, IUpgradeObject
{
    public Slider ProgressBar;
    [SerializeField] private string nameObject = "Default";

    [SerializeField] private List<BurnerObject> burners;

    private List<BurnerObject> waitingBurners = new List<BurnerObject>();

    [SerializeField] private GameObject[] pointsProgressBar;
    [SerializeField] private float _yOffset;

    public FastCounter fastCounter;

    public float timeMultiplier { get; private set; }
    public float timeBurn { get; private set; }

    private Dictionary<string, int> upgrades = new Dictionary<string, int>();

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "BurnerReady");
        NotificationCenter.DefaultCenter().AddObserver(this, "BurnerPickUp");
    }

    public void Init()
    {
        upgrades.Clear();

        var burnersNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("KitchenStove1TraiesNum");
        var kitchenStoveSpeed = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("KitchenStove1Speed");
        // Example: a stored level of 0 becomes 1, so the config key becomes KitchenStove1Speed_1.
        kitchenStoveSpeed = Mathf.Clamp(kitchenStoveSpeed, 1, 100);

        // In World04 the upgrade level is ignored and every burner in the list is used.
        if (TransitionManager.I.GetCurrentSceneWorld() == (int)Worlds.World04)
        {
            burnersNum = burners.Count;
        }

        upgrades.Add("KitchenStoveBurnersNum", burnersNum);
        upgrades.Add("KitchenStoveBurnersSpeed", kitchenStoveSpeed);

        SetTimeMultiplier(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("KitchenStove1Speed_{0}", kitchenStoveSpeed), "TimeMultiplier")));

        SetTimeBurn(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("KitchenStove1Speed_{0}", kitchenStoveSpeed), "TimeBurn")));

        SetBurners(burnersNum);
    }

    void BurnerReady(Notification notification)
    {
        var source = notification.sender as BurnerObject;

        // A burner that supports callbacks is confirmed, initialized with the ingredient and
        // returns early; any other sender is initialized if it is a burner and then added to
        // waitingBurners for a later pickup.
        if(source != null)
        {
            if (notification.sender is INotificationCallback)
            {
                (notification.sender as INotificationCallback).SuccessfulCallback();
                source.Init((Ingredient)notification.data, "BurnerPickUp");
                return;
            }
            else
            {
                source.Init((Ingredient)notification.data, "BurnerPickUp");
            }
        }

        waitingBurners.Add(notification.sender as BurnerObject);
    }

    void BurnerPickUp(Notification notification)
    {
        if (waitingBurners.Count > 0)
        {
            waitingBurners[0].FailedCallback();
            waitingBurners.RemoveAt(0);
        }
    }



    /// <summary>
    /// Burners whose index is below burnersNum are shown and bound to the matching progress-bar
    /// point; pointsProgressBar needs at least as many entries as the enabled burners.
    /// </summary>
    public void SetBurners(int burnersNum)
    {
        if (fastCounter)
        {
            fastCounter.Set(burnersNum);
        }

        for (int i = 0; i < burners.Count; i++)
        {
            var burner = burners[i];
            burner.KitchenStoveController = this;
            // Example: burnersNum 2 with four burners enables indices 0 and 1 and hides 2 and 3.
            if (i <= burnersNum - 1)
            {
                burner.gameObject.SetActive(true);
                burner.Init(pointsProgressBar[i]);
            }
            else
            {
                burner.gameObject.SetActive(false);
            }
        }
    }

    public void SetTimeMultiplier(float value)
    {
        timeMultiplier = value;
    }

    public void SetTimeBurn(float value)
    {
        timeBurn = value;
    }

    public void PreviewInit()
    {
        Init();
    }

    /// <summary>
    /// Preview changes only the burner count and TimeMultiplier; other upgrade names are ignored.
    /// </summary>
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        switch (upgradeValue.Name)
        {
            case "KitchenStove1TraiesNum":
                SetBurners(upgradeValue.Value);
                break;
            case "KitchenStove1Speed":
                SetTimeMultiplier(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("KitchenStove1Speed_{0}", upgradeValue.Value), "TimeMultiplier")));
                break;
            default:
                break;
        }
    }
}
