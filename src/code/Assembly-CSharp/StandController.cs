/*
 * Builds the stand for an upgradeable station. It reads the station's upgrade level and takes the
 * prefab named after the station and that level. It either instantiates that prefab under this
 * transform or reuses a preview object, then configures its StandObject. ShowUpgrade repeats the
 * build for a chosen level.
 */
using System;
using UnityEngine;

public class StandController : ObjectController, IUpgradeObject
{
	public void Init()
	{
		// When spawning, the placeholder preview is removed so only the spawned stand remains.
		if (this.spawn && this.preview != null)
		{
			UnityEngine.Object.Destroy(this.preview);
		}
		this.upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.nameObject);
		// The prefab name is nameObject, an underscore, then the level; Stand at level 2 gives
		// Stand_2.
		this.InstancePrefab(string.Format("{0}_{1}", this.nameObject, this.upgradeValue));
	}

	private void InstancePrefab(string namePrefab)
	{
		GameObject instance;
		if (this.spawn)
		{
			// If there is no prefab for this world and name, nothing is built and stand keeps its
			// previous value.
			if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab) == null)
			{
				return;
			}
			instance = UnityEngine.Object.Instantiate<GameObject>(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab));
			// Position, rotation and scale are reset after parenting, so the stand sits exactly at
			// this object's origin with no rotation and unit scale.
			instance.transform.SetParent(base.transform);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
			instance.transform.localScale = Vector3.one;
		}
		else
		{
			instance = this.preview;
		}
		// The ingredient level is a separate upgrade named nameObject plus Ingredients. The
		// instance must carry a StandObject component.
		int ingredientsUpgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.nameObject + "Ingredients");
		StandObject standObject = instance.GetComponent<StandObject>();
		standObject.Init(ingredientsUpgrade);
		// AdditionalCost is read from config under the prefab name and pushed to the dispenser
		// pipes.
		standObject.SetAdditionalCost(Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(namePrefab, "AdditionalCost")));
		this.stand = instance;
	}

	public void PreviewInit()
	{
		this.Init();
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		this.InstancePrefab(string.Format("{0}_{1}", this.nameObject, upgradeValue.Value));
	}

	public GameObject GetInstance()
	{
		return this.stand;
	}

	private int upgradeValue;

	[SerializeField]
	private string nameObject = "Default";

	public bool spawn = true;

	private GameObject stand;

	[SerializeField]
	private GameObject preview;
}
