using System;
using UnityEngine;

public class StandController : ObjectController, IUpgradeObject
{
	public void Init()
	{
		if (this.spawn && this.preview != null)
		{
			UnityEngine.Object.Destroy(this.preview);
		}
		this.upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.nameObject);
		this.InstancePrefab(string.Format("{0}_{1}", this.nameObject, this.upgradeValue));
	}

	private void InstancePrefab(string namePrefab)
	{
		GameObject gameObject;
		if (this.spawn)
		{
			if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab) == null)
			{
				return;
			}
			gameObject = UnityEngine.Object.Instantiate<GameObject>(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab));
			gameObject.transform.SetParent(base.transform);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
		}
		else
		{
			gameObject = this.preview;
		}
		int valueUpgradeWithName = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.nameObject + "Ingredients");
		StandObject component = gameObject.GetComponent<StandObject>();
		component.Init(valueUpgradeWithName);
		component.SetAdditionalCost(Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(namePrefab, "AdditionalCost")));
		this.stand = gameObject;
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
