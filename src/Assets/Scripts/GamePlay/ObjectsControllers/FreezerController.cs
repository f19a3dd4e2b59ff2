/*
 * Builds and tracks the freezer stations for one counter from the player's two freezer upgrade
 * levels. Init and PreviewInit read both levels into the upgrades dictionary. InstancePrefab then
 * either spawns a prefab named from GetUpgradeKey or, when spawn is off, switches the three
 * scene-placed FreezerObject slots through ShowFreezers. Spawned freezers are registered in the
 * freezers list only when isPartInit is true, while the slot route registers every slot it shows;
 * GetFreeFreezer and CleanPointers walk that list. ShowUpgrade changes one level and rebuilds, so
 * both keys must already be loaded by Init or PreviewInit.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezerController : ObjectController, IUpgradeObject
{
	[SerializeField]
	private string nameObject = "Default";

	[SerializeField]
	private GameObject[] pointsProgressBar;

	[SerializeField]
	private Transform Target;

	[SerializeField]
	private Transform _freezerPoint;

	[SerializeField]
	private FreezerObject freezerBase11;

	[SerializeField]
	private FreezerObject freezerBase21;

	[SerializeField]
	private FreezerObject freezerBase22;

	[SerializeField]
	private FastChanger fastChanger;

	public bool spawn;

	[SerializeField]
	private GameObject preview;

	/// <summary>
	/// Freezers the level can use right now; rebuilt by InstancePrefab and ShowFreezers and
	/// searched in order by GetFreeFreezer.
	/// </summary>
	private List<FreezerObject> freezers = new List<FreezerObject>();

	/// <summary>
	/// Upgrade level per key, "Freezer1" and "Freezer2"; cleared and refilled by Init and
	/// PreviewInit.
	/// </summary>
	private Dictionary<string, int> upgrades = new Dictionary<string, int>();

	public void CleanPointers()
	{
		int count = freezers.Count;
		for (int i = 0; i < count; i++)
		{
			freezers[i].CleanAllPointers();
		}
	}

	/// <summary>
	/// Returns the first listed freezer holding no ingredient and not running, or null when all are
	/// busy or the list is empty.
	/// </summary>
	public FreezerObject GetFreeFreezer()
	{
		foreach (FreezerObject freezer in freezers)
		{
			if (freezer.CurrentIngridient == null && !freezer.IsWorking)
			{
				return freezer;
			}
		}
		return null;
	}

	/// <summary>
	/// With no upgrade bought (sum 0, which includes an empty dictionary) the answer is false;
	/// otherwise the config's CanUpgradeNext value for keyUpgrade decides.
	/// </summary>
	public override bool CanBeUpgrade(string keyUpgrade)
	{
		if (GetSumUpgrade() > 0)
		{
			return System.Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyUpgrade, "CanUpgradeNext"));
		}
		return false;
	}

	public override int GetSumUpgrade()
	{
		int sum = 0;
		foreach (string key in upgrades.Keys)
		{
			sum += upgrades[key];
		}
		return sum;
	}

	/// <summary>
	/// True only when both levels are loaded and Freezer2 is non-zero; the Count check keeps the
	/// lookup from running before the dictionary is filled. E.g. Freezer1=1, Freezer2=0 gives one
	/// freezer, Freezer2=1 gives two.
	/// </summary>
	private bool IsDoubleFreezer()
	{
		if (upgrades.Count <= 1)
		{
			return false;
		}
		if (upgrades["Freezer2"].Equals(0))
		{
			return false;
		}
		return true;
	}

	public void Init()
	{
		if (preview)
		{
			Object.Destroy(preview);
		}
		// Clearing first lets Init run again without Add throwing on keys already present.
		upgrades.Clear();
		int freezer1Upgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer1");
		int freezer2Upgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer2");
		upgrades.Add("Freezer1", freezer1Upgrade);
		upgrades.Add("Freezer2", freezer2Upgrade);
		// Level 0 for Freezer1 means nothing is built, whatever Freezer2 holds.
		if (freezer1Upgrade != 0)
		{
			InstancePrefab(nameObject + "_" + GetUpgradeKey(), isPartInit: true);
		}
	}

	/// <summary>
	/// With spawn on, tears down the previous build and instantiates the named prefab; with spawn
	/// off, it only switches the prebuilt slots.
	/// </summary>
	private void InstancePrefab(string prefabName, bool isPartInit)
	{
		if (spawn)
		{
			int i = 0;
			// Destroy takes effect at the end of the frame, so indices stay valid while looping
			// over the cached childCount; children tagged ControllerUtil survive.
			for (int childCount = base.gameObject.transform.childCount; i < childCount; i++)
			{
				Transform child = base.gameObject.transform.GetChild(i);
				if (!child.CompareTag("ControllerUtil"))
				{
					Object.Destroy(child.gameObject);
				}
			}
			int j = 0;
			// The bars sit on the UI canvas rather than under this object, so they are destroyed
			// separately before the list is dropped.
			for (int count = freezers.Count; j < count; j++)
			{
				freezers[j].DestroyProgressBar();
			}
			freezers.Clear();
			// A missing prefab for the current world ends here with freezers empty and the old
			// children already removed.
			if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, prefabName) == null)
			{
				return;
			}
			GameObject obj = Object.Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, prefabName));
			obj.transform.SetParent(base.transform);
			obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			// Position comes from _freezerPoint when assigned, otherwise from a fixed fallback
			// offset that differs for the double layout.
			if (IsDoubleFreezer())
			{
				if (_freezerPoint == null)
				{
					obj.transform.localPosition = new Vector3(85.1f, 155.9f, 0f);
				}
				else
				{
					obj.transform.localPosition = _freezerPoint.localPosition;
				}
			}
			else if (_freezerPoint == null)
			{
				obj.transform.localPosition = new Vector3(40f, 132f, 0f);
			}
			else
			{
				obj.transform.localPosition = _freezerPoint.localPosition;
			}
			if (!isPartInit)
			{
				return;
			}
			// FreezerObject sits either on the prefab root or on its direct children; only one
			// level of children is searched.
			if (obj.GetComponent<FreezerObject>())
			{
				obj.GetComponent<FreezerObject>().Init();
				obj.GetComponent<FreezerObject>().Target = Target;
				freezers.Add(obj.GetComponent<FreezerObject>());
				return;
			}
			int childCount2 = obj.transform.childCount;
			for (int k = 0; k < childCount2; k++)
			{
				GameObject childObject = obj.transform.GetChild(k).gameObject;
				if (childObject.GetComponent<FreezerObject>())
				{
					childObject.GetComponent<FreezerObject>().Init();
					childObject.GetComponent<FreezerObject>().Target = Target;
					freezers.Add(childObject.GetComponent<FreezerObject>());
				}
			}
		}
		else
		{
			// E.g. Freezer2=1 gives ShowFreezers(2).
			ShowFreezers(IsDoubleFreezer() ? 2 : 1);
		}
	}

	/// <summary>
	/// fastChanger index 0 picks the single layout and 1 the double, and each shown slot gets its
	/// own level; any other count hides fastChanger and leaves the slots as they were.
	/// </summary>
	private void ShowFreezers(int count)
	{
		if (count == 1)
		{
			fastChanger.Set(0);
			RefreshFreezerView(freezerBase11);
			RefreshFreezerView(freezerBase21, active: false);
			RefreshFreezerView(freezerBase22, active: false);
			freezerBase11.ShowUpgrade(upgrades["Freezer1"]);
		}
		else if (count == 2)
		{
			fastChanger.Set(1);
			RefreshFreezerView(freezerBase11, active: false);
			RefreshFreezerView(freezerBase21);
			RefreshFreezerView(freezerBase22);
			freezerBase21.ShowUpgrade(upgrades["Freezer1"]);
			freezerBase22.ShowUpgrade(upgrades["Freezer2"]);
		}
		else
		{
			fastChanger.Hide();
		}
	}

	/// <summary>
	/// Showing reinitialises the slot and adds it to freezers at most once; hiding removes it so
	/// GetFreeFreezer cannot return it.
	/// </summary>
	private void RefreshFreezerView(FreezerObject freezer, bool active = true)
	{
		if (active)
		{
			freezer.Init();
			freezer.Target = Target;
			if (!freezers.Contains(freezer))
			{
				freezers.Add(freezer);
			}
		}
		else
		{
			freezer.Hide();
			if (freezers.Contains(freezer))
			{
				freezers.Remove(freezer);
			}
		}
	}

	/// <summary>
	/// Same level load as Init, but preview is kept and isPartInit is false, so the spawn route
	/// registers no freezer.
	/// </summary>
	public void PreviewInit()
	{
		upgrades.Clear();
		int freezer1Upgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer1");
		int freezer2Upgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer2");
		upgrades.Add("Freezer1", freezer1Upgrade);
		upgrades.Add("Freezer2", freezer2Upgrade);
		if (freezer1Upgrade != 0)
		{
			InstancePrefab(nameObject + "_" + GetUpgradeKey(), isPartInit: false);
		}
	}

	/// <summary>
	/// Names not already in upgrades are not added. Either freezer name rebuilds from the combined
	/// key; any other name turns Value into a slot count, e.g. Value 1 gives ShowFreezers(2).
	/// </summary>
	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		if (upgrades.ContainsKey(upgradeValue.Name))
		{
			upgrades[upgradeValue.Name] = upgradeValue.Value;
		}
		Debug.Log(upgradeValue.Name + " " + upgradeValue.Value);
		if (upgradeValue.Name.Equals("Freezer1"))
		{
			InstancePrefab(nameObject + "_" + GetUpgradeKey(), isPartInit: false);
			return;
		}
		if (upgradeValue.Name.Equals("Freezer2"))
		{
			InstancePrefab(nameObject + "_" + GetUpgradeKey(), isPartInit: false);
			return;
		}
		ShowFreezers(upgradeValue.Value + 1);
	}

	/// <summary>
	/// Builds the prefab suffix from both levels, with a positive Freezer1 written first: 1 and 2
	/// give "12", 0 and 1 give "10"; a sum of zero or less returns null.
	/// </summary>
	private string GetUpgradeKey()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		if (upgrades["Freezer1"] + upgrades["Freezer2"] <= 0)
		{
			return null;
		}
		if (upgrades["Freezer1"] <= 0)
		{
			stringBuilder.Append(upgrades["Freezer2"]);
			stringBuilder.Append(upgrades["Freezer1"]);
		}
		else
		{
			stringBuilder.Append(upgrades["Freezer1"]);
			stringBuilder.Append(upgrades["Freezer2"]);
		}
		return stringBuilder.ToString();
	}
}
