/*
 * Shows one, two or three juicer stations depending on the snack count, each with its own upgrade
 * level. Init reads the levels for Juicer1 to Juicer3, then Refresh picks a layout. Each layout
 * has its own BlenderObject instances, so switching layouts hides the other ones and rebuilds the
 * active list. On JuiceReady it fills the given tray with the juice and confirms to the sender; on
 * JuiceTrayPickUp it fails the oldest waiting blender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JuicerController : ObjectController, IUpgradeObject
{
    [SerializeField] private Transform Target;
    [SerializeField] private BlenderObject juicerBase11;
    [SerializeField] private BlenderObject juicerBase21;
    [SerializeField] private BlenderObject juicerBase22;
    [SerializeField] private BlenderObject juicerBase31;
    [SerializeField] private BlenderObject juicerBase32;
    [SerializeField] private BlenderObject juicerBase33;
    [SerializeField] private FastChanger fastChanger;

    /// <summary>
    /// Currently visible blenders; RefreshJuicerView keeps this list free of duplicates.
    /// </summary>
    private List<BlenderObject> blenders = new List<BlenderObject>();
    private List<BlenderObject> waitingBlenders = new List<BlenderObject>();

    /// <summary>
    /// Upgrade level for each key Juicer1 to Juicer3; Init must fill this before ShowJuicers runs,
    /// because indexing a missing key throws.
    /// </summary>
    private Dictionary<string, int> upgrades = new Dictionary<string, int>();

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceReady");
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceTrayPickUp");
    }

    public void Init()
    {
        upgrades.Clear();
        for (int i = 1; i <= 3; i++)
        {
            var value = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Juicer" + i);
            upgrades.Add("Juicer" + i, value);
        }

        Refresh();
    }

    void Refresh()
    {
        var count = LocalSingletonBehaviour<UpgradesManager>.I.GetSnackCount();
        ShowJuicers(count);
    }

    /// <summary>
    /// The layout index passed to fastChanger is count minus one; count 2 selects layout 1, where
    /// juicerBase21 and juicerBase22 take the Juicer1 and Juicer2 levels. Any other count hides
    /// fastChanger and leaves the blender views as they were.
    /// </summary>
    void ShowJuicers(int count)
    {
        if (count == 1)
        {
            fastChanger.Set(0);
            RefreshJuicerView(juicerBase11, true);
            RefreshJuicerView(juicerBase21, false);
            RefreshJuicerView(juicerBase22, false);
            RefreshJuicerView(juicerBase31, false);
            RefreshJuicerView(juicerBase32, false);
            RefreshJuicerView(juicerBase33, false);

            juicerBase11.ShowUpgrade(upgrades["Juicer1"]);
        }
        else if (count == 2)
        {
            fastChanger.Set(1);
            RefreshJuicerView(juicerBase11, false);
            RefreshJuicerView(juicerBase21, true);
            RefreshJuicerView(juicerBase22, true);
            RefreshJuicerView(juicerBase31, false);
            RefreshJuicerView(juicerBase32, false);
            RefreshJuicerView(juicerBase33, false);

            juicerBase21.ShowUpgrade(upgrades["Juicer1"]);
            juicerBase22.ShowUpgrade(upgrades["Juicer2"]);
        }
        else if (count == 3)
        {
            fastChanger.Set(2);
            RefreshJuicerView(juicerBase11, false);
            RefreshJuicerView(juicerBase21, false);
            RefreshJuicerView(juicerBase22, false);
            RefreshJuicerView(juicerBase31, true);
            RefreshJuicerView(juicerBase32, true);
            RefreshJuicerView(juicerBase33, true);

            juicerBase31.ShowUpgrade(upgrades["Juicer1"]);
            juicerBase32.ShowUpgrade(upgrades["Juicer2"]);
            juicerBase33.ShowUpgrade(upgrades["Juicer3"]);
        }
        else
        {
            fastChanger.Hide();
        }
    }

    void RefreshJuicerView(BlenderObject blender, bool active)
    {
        if (active)
        {
            // Every refresh re-initializes each active blender and points it at the shared Target.
            blender.Init();
            blender.Target = Target;
            if (!blenders.Contains(blender))
            {
                blenders.Add(blender);
            }
        }
        else
        { 
            blender.Hide();
            if (blenders.Contains(blender))
            {
                blenders.Remove(blender);
            }
        }
    }

    void JuiceReady(Notification notification)
    {
        // The payload is an object array with the ingredient first and the tray second.
        var data = (object[])notification.data;
        var ingredient = data[0] as Ingredient;
        var trayObject = data[1] as TrayObject;
        trayObject.Init(ingredient, "JuiceTrayPickUp");

        if (notification.sender is INotificationCallback)
        {
            (notification.sender as INotificationCallback).SuccessfulCallback();
        }
    }

    void JuiceTrayPickUp(Notification notification)
    {
        if (waitingBlenders.Count > 0)
        {
            waitingBlenders[0].FailedCallback();
            waitingBlenders.RemoveAt(0);
        }
    }

    public void PreviewInit()
    {
        Init();
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        // Adds or overwrites the level for the named upgrade, then redraws using the current snack
        // count.
        upgrades[upgradeValue.Name] = upgradeValue.Value;
        Refresh();
    }
}
