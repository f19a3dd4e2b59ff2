/*
 * Scene decoration whose look follows an upgrade level. Init reads the upgrade named KeyName, and
 * typeChange decides what happens next. Either the sprite becomes the environment sprite for the
 * level's current world, PrefabName and that level, or the key and level go to interiorSelector.
 * PreviewInit does the same with a given level, using the shop's current world instead.
 */
using UnityEngine;

public class EnvironmentObject : MonoBehaviour
{
    public enum TypeChange
    {
        Sprite,
        FastChanger,
    }

    public TypeChange typeChange;

    [Header("Sprites")]
    public string KeyName;
    public string PrefabName;

    private SpriteRenderer spriteRenderer;

    [Header("FastChanger")]
    public FastChanger fastChanger;

    public FastCounter fastCounter;

    public InteriorSelector interiorSelector;

    private void Awake()
    {
        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        }
    }

    public void SetSprite(Sprite sprite)
    {
        // Caching the renderer here lets SetSprite work before Awake has run.
        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        }

        this.spriteRenderer.sprite = sprite;
    }

    public void Init()
    {
        int value = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.KeyName);

        if (this.typeChange == TypeChange.Sprite)
        {
            this.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite((int)LocalSingletonBehaviour<LevelInitManager>.I.currentWorld, PrefabName, value));
        }
        else if (this.typeChange == TypeChange.FastChanger)
        {
            interiorSelector.SetByKey(this.KeyName, value);
        }
    }

    public void PreviewInit(int value)
    {
        // The level is raised to at least 1, so a preview of 0 or below asks for level 1.
        value = Mathf.Clamp(value, 1, int.MaxValue);

        if (this.typeChange == TypeChange.Sprite)
        {
            this.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite((int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld, this.PrefabName, value));
        }
        else if (this.typeChange == TypeChange.FastChanger)
        {
            interiorSelector.SetByKey(this.KeyName, value);
        }
    }
}
