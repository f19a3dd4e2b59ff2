/*
 * Shows the upgrade level of a fruit bin. Init reads the level stored under nameObject and, for a
 * non-zero level, either instantiates prefab nameObject_level (level 2 gives the suffix "_2")
 * under this object with an identity local transform or, when spawn is off, activates preview.
 */
using UnityEngine;

public class FruitbinController : ObjectController, IUpgradeObject
{
	[SerializeField]
	private string nameObject = "Default";

	private int upgradeValue;

	public bool spawn = true;

	[SerializeField]
	private GameObject preview;

	public void Init()
	{
		// The preview is removed only on the spawn route; with spawn off it is the object that
		// gets shown.
		if (spawn && preview != null)
		{
			Object.Destroy(preview);
		}
		upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);
		if (upgradeValue != 0)
		{
			InstancePrefab(nameObject + "_" + upgradeValue);
		}
	}

	private void InstancePrefab(string namePrefab)
	{
		if (spawn)
		{
			if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab) == null)
			{
				return;
			}
			GameObject obj = Object.Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));
			obj.transform.SetParent(base.transform);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}
		else
		{
			preview.SetActive(value: true);
		}
	}

	public void PreviewInit()
	{
		Init();
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		InstancePrefab(nameObject + "_" + upgradeValue.Value);
	}
}
