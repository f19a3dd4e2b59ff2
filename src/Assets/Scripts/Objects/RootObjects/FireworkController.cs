/*
 * Sets up the firework station that matches the player's upgrade level. With spawn on, Init
 * destroys the scene preview and instantiates the prefab named "{nameObject}_{level}" under this
 * transform. With spawn off, it activates the existing preview object instead. Outside preview
 * mode, the FireworkObject gets its Cooldown from config before its Init, since that Init copies
 * Cooldown into the bar maximum. A level of 0 leaves everything untouched. PreviewInit and
 * ShowUpgrade only instantiate or set the animator type, and never initialise a FireworkObject.
 */
using System;
using UnityEngine;
using Cyvatix.Audio;

public class FireworkController : ObjectController, IUpgradeObject
{
    [SerializeField]
    private string nameObject = "Default";
    /// <summary>
    /// Upgrade level read by Init or PreviewInit; it also forms the config key.
    /// </summary>
    private int upgradeValue;
    public bool spawn = true;

    public GameObject preview;
    public FastChanger fastChanger;

    private int saveValue;

    public void Init()
    {
        if (spawn)
        {
            if (preview != null)
            {
                // In spawn mode the placeholder gives way to an instantiated prefab.
                Destroy(preview);
            }
        }

        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);

        // Level 0 means no firework: the animator object stays as it is and nothing is
        // instantiated.
        if (upgradeValue == 0)
        {
            return;
        }

        anim.gameObject.SetActive(true);
        anim.SetInteger("type", upgradeValue);
        // For example, nameObject "Default" at level 2 gives "Default_2".
        InstancePrefab(String.Format("{0}_{1}", nameObject, upgradeValue), false);
    }

    public void InstancePrefab(string namePrefab, bool isPreview)
    {
        if (spawn)
        {
            // Looked up by the current scene world, the object name and the prefab name. Nothing
            // is created when this returns null.
            GameObject prefab = LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab);
            if (prefab != null)
            {
                var instance = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));
                // Parented with zero local offset, no rotation and unit scale, so it sits exactly
                // on this controller.
                instance.transform.SetParent(transform);
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                instance.transform.localScale = Vector3.one;

                if (!isPreview)
                {
                    // Cooldown must be set before Init, because Init reads it as the bar maximum.
                    instance.GetComponent<FireworkObject>().Cooldown = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(String.Format("{0}_{1}", nameObject, upgradeValue), "Cooldown"));
                    instance.GetComponent<FireworkObject>().Init();
                }
            }
        }
        else
        {
            if (!isPreview)
            {
                if (preview)
                {
                    preview.SetActive(true);
                }

                // Same configuration as the spawn path, applied to the preview object.
                preview.GetComponent<FireworkObject>().Cooldown = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(String.Format("{0}_{1}", nameObject, upgradeValue), "Cooldown"));
                preview.GetComponent<FireworkObject>().Init();
            }
        }
    }

    public void PreviewInit()
    {
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);
        if (upgradeValue == 0)
        {
            return;
        }

        if (spawn)
        {
            // This lookup passes the level number rather than a composed prefab name.
            GameObject prefab = LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, upgradeValue);
            if (prefab != null)
            {
                var instance = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, upgradeValue));
                instance.transform.SetParent(transform);
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                instance.transform.localScale = Vector3.one;
            }
        }
        else
        {
            // Without spawning, the preview only switches the animator variant through GetViewID.
            anim.SetInteger("type", GetViewID(upgradeValue));
        }
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        var objectValue = upgradeValue.Value;
        // Stores the shown level. The animator gets the raw value, not the GetViewID mapping.
        saveValue = objectValue;
        anim.SetInteger("type", objectValue);
    }
}
