/*
 * Passes saved upgrade levels to a set of plate upgrade objects and can hide its children once an
 * upgrade is applied. Callers pass a name-to-level dictionary to Init, and each child reads its
 * own entry by key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateUpgradeParent : MonoBehaviour
{
	/// <summary>
	/// A key missing from the dictionary makes TryGetValue write 0, so that child is initialised as
	/// level 0.
	/// </summary>
	public virtual void Init(Dictionary<string, int> upgrades)
	{
		int upgradeValue;
		foreach (PlateUpgradeObject plateUpgradeObject in this.plateUpgradeObjects)
		{
			upgrades.TryGetValue(plateUpgradeObject.KeyUpgrade, out upgradeValue);
			plateUpgradeObject.Init(upgradeValue);
		}
	}

	/// <summary>
	/// Setting true hides every direct child of this transform. Setting false only clears the flag
	/// and shows nothing again.
	/// </summary>
	public bool IsUpgraded
	{
		get
		{
			return this.isUpgraded;
		}
		set
		{
			this.isUpgraded = value;
			if (value)
			{
				for (int i = 0; i < base.transform.childCount; i++)
				{
					base.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetActiveChilds(bool value)
	{
		foreach (PlateUpgradeObject plateUpgradeObject in this.plateUpgradeObjects)
		{
			plateUpgradeObject.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Returns the serialized array itself, so any change a caller makes to it affects this parent.
	/// </summary>
	public PlateUpgradeObject[] GetPlateUpgrades()
	{
		return this.plateUpgradeObjects;
	}

	protected bool isUpgraded;

	[SerializeField]
	protected PlateUpgradeObject[] plateUpgradeObjects;
}
