/*
 * A clickable upgrade plate in the scene. Init uses the config or an ObjectController to decide
 * whether the next level is offered and at what price. Hovering previews that level on the linked
 * objects and opens the shared PanelBuy window with a name, a description and a meter. A click
 * puts that window into confirm mode, and UpgradeCallback receives the answer. If the money still
 * covers the price, Upgrade raises the level through UpgradesManager, broadcasts the new money
 * total and hides the plate. Init must run before any hover or click, because it sets UpgradeValue
 * and CostUpgrade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class PlateUpgradeObject : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// When assigned, Init asks this controller whether the level id may be upgraded, instead of
    /// reading CanUpgradeNext from ConfigsData. The id "Firework1_1" always takes the config path.
    /// </summary>
    [SerializeField] private ObjectController objectController;
    [SerializeField] private GameObject parentObject; //can be null
    /// <summary>
    /// Chooses how SetUpgrade previews levels (EnvironmentObject.PreviewInit or
    /// IUpgradeObject.ShowUpgrade). It also chooses whether Init treats level zero as a special
    /// case.
    /// </summary>
    [SerializeField] private TypeUpgrade typeUpgrade;
    [SerializeField] private Color ColorPointerEnter;
    [SerializeField] private Color ColorPointerExit;

    /// <summary>
    /// Objects that receive the level preview and play the upgrade effect. Every entry must have
    /// the type that typeUpgrade implies, or the casts in SetUpgrade yield null.
    /// </summary>
    [SerializeField] private MonoBehaviour[] ObjectUpgrades;
    /// <summary>
    /// Anchor for the PanelBuy window: ShowInfoUpgrade passes this panel's world position to
    /// UIPanelBuy.Init.
    /// </summary>
    [SerializeField] private GameObject PointUIPanel;
    /// <summary>
    /// Holds the IsUpgraded flag that Upgrade checks and sets. Once it is set, by this plate or any
    /// other plate pointing at the same parent, later Upgrade calls do nothing.
    /// </summary>
    [SerializeField] private PlateUpgradeParent plateUpgradeParent;

    /// <summary>
    /// Lower bound applied to the level passed to Init. Values below it are raised to it.
    /// </summary>
    [SerializeField] private int minUpgrade = 0;
    [SerializeField] private Sprite plateAvailable;
    [SerializeField] private Sprite plateUnavailable;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Environment plates show themselves at level zero without consulting CanUpgradeNext. Object
    /// plates always consult it.
    /// </summary>
    public enum TypeUpgrade
    {
        Environment,
        Object
    }

    /// <summary>
    /// Current level of the upgrade. The id of the level on offer is KeyUpgrade followed by "_" and
    /// this value plus one.
    /// </summary>
    public int UpgradeValue
    {
        get { return upgradeValue; }
        set { upgradeValue = value; }
    }

    /// <summary>
    /// Price of the next level, read from config in Init. CheckReady, CanUpgrade and the panel's
    /// cost text compare against or show this value.
    /// </summary>
    public int CostUpgrade { get; set; }

    /// <summary>
    /// Cleared and set by the TurnOffObject, TurnOnObject and SetActiveAllObjects notifications.
    /// OnPointerClick does nothing while it is false.
    /// </summary>
    private bool CanClick { get; set; }

    /// <summary>
    /// Base of every config, localization and upgrade id this plate builds. For example, "Walls"
    /// gives level ids such as "Walls_2". The scene is expected to replace the default value.
    /// </summary>
    public string KeyUpgrade = "KeyUpgrade";
    /// <summary>
    /// When not empty, ShowInfoUpgrade puts this key in place of KeyUpgrade while it looks up
    /// icons, name, description and the bar value, then restores the original.
    /// </summary>
    [SerializeField] private string _crutchKeyUpgrade;

    private int upgradeValue;
    /// <summary>
    /// Color offset picked in the panel (picked id minus one). Upgrade adds it to the level sent to
    /// ImproveUpgrade, and Init subtracts it when building the price key.
    /// </summary>
    private int colorValue;

    /// <summary>
    /// Maps KeyUpgrade to the localization id of the upgrade's title. Several keys, such as the
    /// Juicer variants, share one title id. This table is static, so all plates share it.
    /// </summary>
    private static readonly Dictionary<string, string> UpgradeName = new Dictionary<string, string>()
    {
        {"Floor", "shop_txt_upgrade01_name"},
        {"FloorCustomers", "shop_txt_upgrade02_name"},
        {"Table01", "shop_txt_upgrade03_name"},
        {"Table02", "shop_txt_upgrade04_name"},
        {"Table03", "shop_txt_upgrade05_name"},
        {"Table04", "shop_txt_upgrade06_name"},
        {"Table05", "shop_txt_upgrade07_name"},
        {"Furniture", "shop_txt_upgrade08_name"},
        {"Walls", "shop_txt_upgrade09_name"},
        {"Photozone", "shop_txt_upgrade10_name"},
        {"Fruitbin1", "shop_txt_upgrade11_name"},
        {"Fruitbin2", "shop_txt_upgrade12_name"},
        {"Fruitbin3", "shop_txt_upgrade13_name"},
        {"Sauces1", "shop_txt_upgrade14_name"},
        {"Juicer1", "shop_txt_upgrade15_name"},
        {"Juicer2", "shop_txt_upgrade15_name"},
        {"Juicer3", "shop_txt_upgrade15_name"},
        {"JuicerBlenders", "shop_txt_upgrade15_name"},
        {"JuicerTraies", "shop_txt_upgrade16_name"},
        {"Juicer", "shop_txt_upgrade15_name"},
        {"Bar1Speed", "shop_txt_upgrade17_name"},
        {"KitchenStove1Speed", "shop_txt_upgrade17_name"},
		{"KitchenStove1TraiesNum", "shop_txt_upgrade18_name_Kitchen"},
		{"AddTraiesNum", "shop_txt_upgrade18_name"},
		{"Bread1", "shop_txt_upgrade19_name"},
        {"Freezer1", "shop_txt_upgrade20_name"},
        {"Freezer2", "shop_txt_upgrade21_name"},
        {"Firework1", "shop_txt_upgrade22_name"},
        {"InventoryCapacity", "shop_txt_upgrade23_name"},
        {"SushiBlenders", "shop_txt_upgrade24_name"},
        {"Wrapper1", "shop_txt_upgrade25_name"},
        {"Wrapper2", "shop_txt_upgrade26_name"},
        {"IceCreamBlenders", "shop_txt_upgrade27_name"},
        {"Sprinkling1", "shop_txt_upgrade28_name"},
        {"Sprinkling2", "shop_txt_upgrade29_name"},
    };

    /// <summary>
    /// Maps "Key_level" to a localization id for the description of reaching that level. For
    /// example, "Walls_2" is shown while Walls stands at level 1. A pair that is not listed gives
    /// an empty id.
    /// </summary>
    private Dictionary<string, string> UpgradeDesc = new Dictionary<string, string>(){
        {"Freezer1_1", "shop_txt_upgrade01_value01_desc"},
		{"Freezer1_2", "shop_txt_upgrade01_value02_desc"},
		{"Freezer2_1", "shop_txt_upgrade02_value01_desc"},
        {"Freezer2_2", "shop_txt_upgrade02_value02_desc"},
        {"Bread1_2", "shop_txt_upgrade03_value02_desc"},
        {"KitchenStove1TraiesNum_2", "shop_txt_upgrade04_value02_desc"},
        {"KitchenStove1TraiesNum_3", "shop_txt_upgrade04_value03_desc"},
        {"KitchenStove1TraiesNum_4", "shop_txt_upgrade04_value04_desc"},
		{"KitchenStove1Speed_2", "shop_txt_upgrade05_value02_desc"},
        {"AddTraiesNum_1", "upgrades_add_trays"},
		{"Bar1Speed_2", "shop_txt_upgrade05_value02_desc"},
        {"Juicer1_1", "shop_txt_upgrade07_value04_desc"},
        {"Juicer2_1", "shop_txt_upgrade07_value04_desc"},
        {"Juicer3_1", "shop_txt_upgrade07_value04_desc"},
        {"JuicerTraies_2", "shop_txt_upgrade06_value02_desc"},
        {"JuicerTraies_3", "shop_txt_upgrade06_value03_desc"},
        {"JuicerTraies_4", "shop_txt_upgrade06_value04_desc"},
        {"JuicerBlenders_2", "shop_txt_upgrade07_value02_desc"},
        {"JuicerBlenders_3", "shop_txt_upgrade07_value03_desc"},
        {"JuicerBlenders_4", "shop_txt_upgrade07_value04_desc"},
        {"SushiBlenders_2", "shop_txt_upgrade24_value02_desc"},
        {"SushiBlenders_3", "shop_txt_upgrade24_value03_desc"},
        {"SushiBlenders_4", "shop_txt_upgrade24_value04_desc"},
        {"IceCreamBlenders_2", "shop_txt_upgrade25_value02_desc"},
        {"IceCreamBlenders_3", "shop_txt_upgrade25_value03_desc"},
        {"IceCreamBlenders_4", "shop_txt_upgrade25_value04_desc"},
        {"Wrapper1_1", "shop_txt_upgrade23_value07_desc"},
        {"Wrapper1_2", "shop_txt_upgrade23_value08_desc"},
        {"Wrapper2_1", "shop_txt_upgrade23_value09_desc"},
        {"Wrapper2_2", "shop_txt_upgrade23_value10_desc"},
        {"Sprinkling1_1", "shop_txt_upgrade23_value13_desc"},
        {"Sprinkling1_2", "shop_txt_upgrade23_value14_desc"},
        {"Sprinkling2_1", "shop_txt_upgrade23_value15_desc"},
        {"Sprinkling2_2", "shop_txt_upgrade23_value16_desc"},
        {"Sauces1_2", "shop_txt_upgrade08_value02_desc"},
        {"Fruitbin1_2", "shop_txt_upgrade09_value02_desc"},
        {"Fruitbin2_2", "shop_txt_upgrade10_value02_desc"},
        {"Fruitbin3_2", "shop_txt_upgrade11_value02_desc"},
        {"Photozone_2", "shop_txt_upgrade12_value02_desc"},
        {"Walls_2", "shop_txt_upgrade13_value02_desc"},
        {"Furniture_2", "shop_txt_upgrade14_value02_desc"},
        {"Table01_2", "shop_txt_upgrade15_value02_desc"},
        {"Table02_2", "shop_txt_upgrade16_value02_desc"},
        {"Table03_2", "shop_txt_upgrade17_value02_desc"},
        {"Table04_2", "shop_txt_upgrade18_value02_desc"},
        {"Table05_2", "shop_txt_upgrade19_value02_desc"},
        {"FloorCustomers_2", "shop_txt_upgrade20_value02_desc"},
        {"Floor_2", "shop_txt_upgrade21_value02_desc"},
        {"Firework1_2", "shop_txt_upgrade22_value02_desc"},
        {"Firework1_3", "shop_txt_upgrade22_value03_desc"},
        {"InventoryCapacity_3", "shop_txt_upgrade23_value03_desc"},
        {"InventoryCapacity_4", "shop_txt_upgrade23_value04_desc"},
    };

    /// <summary>
    /// When true, SetUpgrade hands previews to InteriorSelector by key instead of touching
    /// ObjectUpgrades.
    /// </summary>
    public bool useInteriorSelector;

    /// <summary>
    /// Caches the sprite renderer, which some code paths allow to be absent, and registers for
    /// notifications. Each notification name matches a handler method of the same name below.
    /// </summary>
    private void Awake()
    {
        CanClick = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        NotificationCenter.DefaultCenter().AddObserver(this, "OnScoresCountChanged");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
    }

    public GameObject GetPointUI()
    {
        return PointUIPanel;
    }

    public void Init(int value)
    {
        if (parentObject != null && !parentObject.activeSelf)
        {
            gameObject.SetActive(false);
            return;
        }
		
		// A plate with exactly one linked object hides itself when that object is inactive. With
		// two or more objects this check does not run, and zero objects would index out of range.
		if(ObjectUpgrades.Length == 1 && !ObjectUpgrades[0].gameObject.activeSelf)
		{
            gameObject.SetActive(false);
            return;
        }

        // The clamp only raises the value. For example, minUpgrade 1 and value 0 give 1, so with
        // KeyUpgrade "Walls" the id becomes "Walls_1".
        value = Mathf.Clamp(value, minUpgrade, int.MaxValue);
        string idUpgrade = string.Format("{0}_{1}", KeyUpgrade, value);
        // The id "Firework1_1" skips the controller check and falls through to the config branch,
        // even when an ObjectController is assigned.
        if (objectController != null && idUpgrade != "Firework1_1")
        {
            if (!objectController.CanBeUpgrade(idUpgrade))
            {
                gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            // CanUpgradeNext is read for the level the plate stands at now, and goes through
            // Convert.ToBoolean.
            bool canUpgradeNext = Convert.ToBoolean(ConfigsData.I.GetObjectPropertieValue(idUpgrade, "CanUpgradeNext"));
            if (typeUpgrade == TypeUpgrade.Object)
            {
                if (!canUpgradeNext)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
            else
            {
                // Environment plates consult CanUpgradeNext only above level zero. At zero or
                // below, the plate is always shown.
                if (value > 0)
                {
                    if (!canUpgradeNext)
                    {
                        gameObject.SetActive(false);
                        return;
                    }
                }
                else
                {
                    // At level zero the plate offers level one: UpgradeValue becomes 1, and with
                    // colorValue 0 the price comes from "Key_2". This early return skips the
                    // zero-price hiding below.
                    UpgradeValue = value + 1;
                    gameObject.SetActive(true);
                    spriteRenderer.color = ColorPointerExit;
                    CostUpgrade = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(
                        string.Format("{0}_{1}", KeyUpgrade, UpgradeValue + 1 - colorValue),
                        string.Format("CostUpgradeWorld{0}", (int)ShopInitManager.I.CurrentWorld)));

                    CheckReady(UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
                    return;
                }
            }
        }

        // For example, level 2 with colorValue 0 reads the price from "Key_3". The column is
        // CostUpgradeWorld followed by the integer value of ShopInitManager.I.CurrentWorld.
        UpgradeValue = value;
        if (spriteRenderer)
        {
            spriteRenderer.color = ColorPointerExit;
        }
        
        CostUpgrade = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(
        string.Format("{0}_{1}", KeyUpgrade, UpgradeValue + 1 - colorValue),
        string.Format("CostUpgradeWorld{0}", (int)ShopInitManager.I.CurrentWorld)));
        // A zero price hides the plate, but CheckReady still runs afterwards.
        if (CostUpgrade.Equals(0))
        {
            gameObject.SetActive(false);
        }
        CheckReady(UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()));
    }

    private void OnScoresCountChanged(Notification notification)
    {
        // The notification data must be a boxed int holding the money total, which is how Upgrade
        // posts it.
        CheckReady((int)notification.data);
    }

    private void CheckReady(int money)
    {
        if (spriteRenderer)
        {
            // Only the sprite changes here; clicks are gated separately by CanUpgrade. Money equal
            // to the price counts as affordable.
            spriteRenderer.sprite = money >= CostUpgrade ? plateAvailable : plateUnavailable;
        }
    }

    private bool CanUpgrade()
    {
        // Reads the live money for the current scene world on every call, so spending since Init
        // is taken into account.
        if (UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld()) < CostUpgrade)
        {
            return false;
        }
        return true;
    }

    private void Upgrade()
    {
        // Guards against a second upgrade, for example a repeated confirm, once the parent flag is
        // set.
        if(plateUpgradeParent.IsUpgraded)
        {
            return;
        }

        plateUpgradeParent.IsUpgraded = true;

        // The level rises before ImproveUpgrade is called. For example, level 1 becomes 2, and
        // with colorValue 2 the manager receives 4 together with CostUpgrade.
        UpgradeValue++;
        UpgradesManager.I.ImproveUpgrade(KeyUpgrade, UpgradeValue + colorValue, CostUpgrade);
        // Money is read again after ImproveUpgrade and broadcast, so every observing plate reruns
        // CheckReady against the new total.
        int currentScores = UserData.I.GetMoney(TransitionManager.I.GetCurrentSceneWorld());
        Debug.LogFormat("Plate:Upgrade {0} {1}", KeyUpgrade, UpgradeValue + colorValue +"price "+ currentScores);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged", currentScores);
        // Turning off the collider and sprite removes the plate from pointer input and view
        // without deactivating its GameObject.
        GetComponent<BoxCollider>().enabled = false;
        spriteRenderer.enabled = false;
        ActivateEffectUpgrade();
    }

    private void ActivateEffectUpgrade()
    {
        int countUpgrades = ObjectUpgrades.Length;
        for (int i = 0; i < countUpgrades; i++)
        {
            // Entries without an EffectableObject component are skipped. The rest are cast to
            // IEffectableObject before PlayEffect is called.
            if (ObjectUpgrades[i].GetComponent<EffectableObject>() != null)
            {
                ((IEffectableObject)ObjectUpgrades[i].GetComponent<EffectableObject>()).PlayEffect();
            }
        }
    }

    /// <summary>
    /// Passed to UIPanelBuy.Init as the handler for the confirm answer.
    /// </summary>
    private void UpgradeCallback(bool isAccept)
    {
        if (isAccept)
        {
            // Money is checked again, because it may have changed between opening the confirm and
            // answering it.
            if (CanUpgrade())
            {
                Upgrade();
            }
        }
        else
        {
            // A rejection turns the panel's confirm mode back off.
            RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().SetActiveConfirm(false);
        }
        // Both answers close the panel and clear IsActive. That clearing re-enables the hover
        // handlers and the click handler of all plates.
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelBuy", false, false);
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive = false;
    }

    private void ShowInfoUpgrade()
    {
        // The meter data is built with the real KeyUpgrade, read before the key swap below.
        SkillMeterData skillMeterData = GetSkillMeterData(KeyUpgrade, UpgradeValue);
        if (skillMeterData == null)
            Debug.LogErrorFormat("DataEmpty! {0} {1}", KeyUpgrade, UpgradeValue);

        string tempId = "";
        // The key is swapped on the field itself, so every lookup until the restore at the end
        // uses the alternate key.
        if (!string.IsNullOrEmpty(_crutchKeyUpgrade))
        {
            tempId = KeyUpgrade;
            KeyUpgrade = _crutchKeyUpgrade;
        }

        Sprite[] currentIcons = null;
        // ColoredIcons is optional. Without it, currentIcons stays null.
        if(ColoredIcons.I)
        {
            currentIcons = ColoredIcons.I.GetSpritesByKey(KeyUpgrade);
        }

        // The panel calls this when a color is picked. Id 1 gives colorValue 0 and id 3 gives 2.
        // The preview is then redrawn at the next level with the new offset.
        Action<int> callback = (id) =>
        {
            colorValue = id - 1;
            SetUpgrade(UpgradeValue + 1);
        };

        // The description uses the localization of "Key_(level+1)", with GetValueUpgradeForBar
        // filling its first placeholder. The price line formats "shop_txt1" with CostUpgrade.
        UIPanelBuy uiPanelBuy = RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>();
        uiPanelBuy.Init(LocalizationManager.Instance.GetText(GetIdUpgradeName(KeyUpgrade)),
                        string.Format(LocalizationManager.Instance.GetText(GetIdUpgradeDesc(string.Format("{0}_{1}", KeyUpgrade, UpgradeValue + 1))),
                                                                            GetValueUpgradeForBar(KeyUpgrade, UpgradeValue)),
                        string.Format(LocalizationManager.Instance.GetText("shop_txt1"), CostUpgrade),
                        GetPointUI().transform.position,
                        UpgradeCallback,
                        this,
                        currentIcons,
                        callback);
        // The meter gets its value, maximum, preview value and display type from the data built
        // above.
        uiPanelBuy.SkillMeterProgressBar.UpdateBar(skillMeterData.Value, skillMeterData.MaxValue, skillMeterData.DemoValue, skillMeterData.Type);
        // The window is opened after its content is set up by Init and UpdateBar.
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelBuy", false, false, false, 0);

        // Puts KeyUpgrade back so that later Upgrade and preview calls use the plate's own key.
        if (!string.IsNullOrEmpty(_crutchKeyUpgrade))
        {
            KeyUpgrade = tempId;
        }
    }

    /// <summary>
    /// Returns the number placed into the description text. It is either a fixed figure, an
    /// AdditionalCost from config, or a rounded percentage drop from the current level to the next.
    /// Keys not listed return 0.
    /// </summary>
    private int GetValueUpgradeForBar(string idUpgrade, int currentUpgrade)
    {
        string currentId = string.Format("{0}_{1}", idUpgrade, currentUpgrade);
        string nextId = string.Format("{0}_{1}", idUpgrade, currentUpgrade + 1);
        int value = 0;
        switch (idUpgrade)
        {
            // Upgrade 1 //
            case "Floor":
                value = 1;
                break;
            // Upgrade 2 //
            case "FloorCustomers":
                value = 1;
                break;
            // Upgrade 3 //
            case "Table01":
                value = 1;
                break;
            // Upgrade 4 //
            case "Table02":
                value = 1;
                break;
            // Upgrade 5 //
            case "Table03":
                value = 1;
                break;
            // Upgrade 6 //
            case "Table04":
                value = 1;
                break;
            // Upgrade 7 //
            case "Table05":
                value = 1;
                break;
            // Upgrade 8 //
            case "Furniture":
                value = 1;
                break;
            // Upgrade 9 //
            case "Walls":
                value = 1;
                break;
            // Upgrade 10 //
            case "Photozone":
                // Fixed 25 for Photozone at every level.
                value = 25;
                break;
            // Upgrade 11 //
            case "Fruitbin1":
                // The AdditionalCost column of the next level, for example "Fruitbin1_2" while at
                // level 1.
                value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                break;
            // Upgrade 12 //
            case "Fruitbin2":
                value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                break;
            // Upgrade 13 //
            case "Fruitbin3":
                value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                break;
            // Upgrade 14 //
            case "Sauces1":
                value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                break;
            // Upgrade 15 //
            case "JuicerBlenders":
                // Next levels below 4 show 1. From current level 3 on, the drop in WorkDuration is
                // shown as a percentage instead.
                if (currentUpgrade + 1 < 4)
                {
                    value = Mathf.RoundToInt(1);
                }
                else
                {
                    value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) -
                                        Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "WorkDuration"))) /
                                        Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) * 100f);
                }
                break;

            case "JuicerTraies":
                value = Mathf.RoundToInt(1);
                break;

            case "Juicer1":
            case "Juicer2":
            case "Juicer3":
                // Percent cut in WorkDuration, computed as (current - next) / current * 100 and
                // rounded. For example, 10 to 8 gives 20.
                value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) -
                                    Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "WorkDuration"))) /
                                    Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) * 100f);
                break;

            // Upgrade 17 //
            case "Bar1Speed":
                // Same percent formula on TimeMultiplier. For example, 2 to 1.5 gives 25.
                value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                                    Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier"))) /
                                    Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) * 100f);
                break;
            // Upgrade 17 //
            case "KitchenStove1Speed":
                value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                                   Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier"))) /
                                   Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) * 100f);
                break;

            // Upgrade 18 //
            case "KitchenStove1TraiesNum":
                value = Mathf.RoundToInt(1);
                break;
            case "AddTraiesNum":
                value = Mathf.RoundToInt(1);
                break;

            // Upgrade 19 //
            case "Bread1":
                value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                break;
            // Upgrade 20 //
            case "Freezer1":
                // Fixed 50 for Freezer1 at every level.
                value = Mathf.RoundToInt(50);
                break;
            // Upgrade 21 //
            case "Freezer2":
                // At level 0 the text shows 1. Later levels show the percent cut in WorkDuration.
                if (currentUpgrade == 0)
                {
                    value = Mathf.RoundToInt(1);
                }
                else
                {
                    value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) -
                                        Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "WorkDuration"))) /
                                        Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration")) * 100f);
                }
                break;
            // Upgrade 22 //
            case "Firework1":
                // Divides the cooldown drop by a constant 30 rather than by the current cooldown.
                // For example, 30 to 24 gives 6 / 30 * 100 = 20.
                value = Mathf.RoundToInt((Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(currentId, "Cooldown")) -
                                        Convert.ToSingle(ConfigsData.I.GetObjectPropertieValue(nextId, "Cooldown"))) /
                                        30f * 100f);
                break;
            case "InventoryCapacity":
                value = Mathf.RoundToInt(1);
                break;
        }
        return value;
    }

    /// <summary>
    /// Builds the meter shown in the panel. Value is the current figure and DemoValue the figure
    /// after upgrading, both on a scale up to MaxValue, with Type choosing how the bar presents
    /// them. Keys not listed get a default SkillMeterData.
    /// </summary>
    private SkillMeterData GetSkillMeterData(string idUpgrade, int currentUpgrade)
    {
        string currentId = string.Format("{0}_{1}", idUpgrade, currentUpgrade);
        string nextId = string.Format("{0}_{1}", idUpgrade, currentUpgrade + 1);
        Debug.LogFormat("{0} {1}", currentId, nextId);
        SkillMeterData skillMeterData = new SkillMeterData();
        switch (idUpgrade)
        {
            // Upgrade 1 //
            case "Floor":
                // The artifact "time" factor from the user's timewait artifact level is scaled by
                // 80, rounded, and the world's customer wait time is added. For example, factor
                // 1.0 and world wait 20 give 100 with DemoValue 101.
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            // Upgrade 2 //
            case "FloorCustomers":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;

            // Upgrade 3 //
            case "Table01":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;

            // Upgrade 4 //
            case "Table02":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;

            // Upgrade 5 //
            case "Table03":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;

            // Upgrade 6 //
            case "Table04":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            // Upgrade 7 //
            case "Table05":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            // Upgrade 8 //
            case "Furniture":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            // Upgrade 9 //
            case "Walls":
                skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(ConfigsData.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(TransitionManager.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            // Upgrade 10 //
            case "Photozone":
                // Level 1 shows 25 and any other level shows 50, always against a maximum and
                // preview of 50.
                skillMeterData.Value = currentUpgrade == 1 ? 25 : 50;
                skillMeterData.DemoValue = 50;
                skillMeterData.MaxValue = 50;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 11 //
            case "Fruitbin1":
                // Value is fruit01's ingredient cost, and the preview adds the next level's
                // AdditionalCost. MaxValue equals the preview, so the bar fills completely at the
                // upgraded figure.
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("fruit01", "Cost"));
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                skillMeterData.MaxValue = skillMeterData.DemoValue;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 12 //
            case "Fruitbin2":
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("fruit02", "Cost"));
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                skillMeterData.MaxValue = skillMeterData.DemoValue;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 13 //
            case "Fruitbin3":
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("fruit03", "Cost"));
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                skillMeterData.MaxValue = skillMeterData.DemoValue;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 14 //
            case "Sauces1":
                // Integer average of the three sauce costs. For example, 10, 11 and 13 give 34 / 3
                // = 11.
                skillMeterData.Value = (Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("sauce01", "Cost")) +
                                        Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("sauce02", "Cost")) +
                                        Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("sauce03", "Cost"))) / 3;
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                skillMeterData.MaxValue = skillMeterData.DemoValue;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 15 //
            case "Juicer1":
            case "Juicer2":
            case "Juicer3":
                // Value is the next WorkDuration, while DemoValue and MaxValue are the current
                // one. A shorter next duration therefore fills less of the bar.
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "WorkDuration"));
                skillMeterData.DemoValue = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration"));
                skillMeterData.MaxValue = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration"));
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            // Upgrade 15 //
            case "JuicerBlenders":
                // Below next level 4 the meter counts blenders out of 4. From level 3 on it
                // switches to the WorkDuration comparison used for the juicers.
                if (currentUpgrade + 1 < 4)
                {
                    skillMeterData.Value = currentUpgrade;
                    // Clamp with the minimum equal to the value only caps at 4. Within this branch
                    // the next level is below 4, so the cap never applies here.
                    skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
                    skillMeterData.MaxValue = 4;
                    skillMeterData.Type = SkillMeterData.Types.Amount;
                }
                else
                {
                    skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "WorkDuration"));
                    skillMeterData.DemoValue = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration"));
                    skillMeterData.MaxValue = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "WorkDuration"));
                    skillMeterData.Type = SkillMeterData.Types.Speed;
                }
                break;
            // Upgrade 16 //
            case "JuicerTraies":
                skillMeterData.Value = currentUpgrade;
                // The preview is capped at 4: at level 4, Clamp(5, 5, 4) returns 4.
                skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
                skillMeterData.MaxValue = 4;
                skillMeterData.Type = SkillMeterData.Types.Amount;
                break;
            // Upgrade 17 //
            case "Bar1Speed":
                // Current - (current - next) reduces to the next TimeMultiplier, and DemoValue
                // then adds the difference back to give the current one. For example, 3 to 2 gives
                // Value 2 and DemoValue 3.
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                    (Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) - Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier")));
                skillMeterData.DemoValue = skillMeterData.Value + (Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                    Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier")));
                skillMeterData.MaxValue = 3;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            // Upgrade 17 //
            case "KitchenStove1Speed":
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                    (Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) - Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier")));
                skillMeterData.DemoValue = skillMeterData.Value + (Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "TimeMultiplier")) -
                    Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "TimeMultiplier")));
                skillMeterData.MaxValue = 3;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            // Upgrade 18 //
            case "KitchenStove1TraiesNum":
                skillMeterData.Value = currentUpgrade;
                skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
                skillMeterData.MaxValue = 4;
                skillMeterData.Type = SkillMeterData.Types.Amount;
                break;
            // Upgrade 18 //
            case "AddTraiesNum":
                skillMeterData.Value = currentUpgrade;
                // Same amount meter with a cap of 2: at level 2, Clamp(3, 3, 2) returns 2.
                skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 2);
                skillMeterData.MaxValue = 2;
                skillMeterData.Type = SkillMeterData.Types.Amount;
                break;
            // Upgrade 19 //
            case "Bread1":
                skillMeterData.Value = (Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("bread01", "Cost")) +
                                        Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("bread02", "Cost")) +
                                        Convert.ToInt32(ConfigsData.I.GetIngredientPropertieValue("bread03", "Cost"))) / 3;
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "AdditionalCost"));
                skillMeterData.MaxValue = skillMeterData.DemoValue;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            // Upgrade 20 //
            case "Freezer1":
                // Fixed 1-of-2 meter, independent of level.
                skillMeterData.Value = 1;
                skillMeterData.DemoValue = 2;
                skillMeterData.MaxValue = 2;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            // Upgrade 21 //
            case "Freezer2":
                skillMeterData.Value = 1;
                skillMeterData.DemoValue = 2;
                skillMeterData.MaxValue = 2;
                // Only the display type changes with level: Amount at level 0, Speed afterwards.
                if (currentUpgrade == 0) { skillMeterData.Type = SkillMeterData.Types.Amount; }
                else { skillMeterData.Type = SkillMeterData.Types.Speed; }
                break;
            // Upgrade 22 //
            case "Firework1":
                // Value is the cooldown saved since level 1, plus 10. The preview adds the next
                // step's saving. For example, cooldowns 30 (level 1), 30 (current) and 25 (next)
                // give Value 10, DemoValue 15 and MaxValue 30.
                skillMeterData.Value = Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(string.Format("{0}_{1}", idUpgrade, 1), "Cooldown"))
                                        - Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "Cooldown")) + 10;
                skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(currentId, "Cooldown"))
                                        - Convert.ToInt32(ConfigsData.I.GetObjectPropertieValue(nextId, "Cooldown"));
                skillMeterData.MaxValue = 30;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            // Upgrade 23 //
            case "InventoryCapacity":
                // Reads the field rather than currentUpgrade. These are equal when called from
                // ShowInfoUpgrade.
                skillMeterData.Value = upgradeValue;
                skillMeterData.DemoValue = skillMeterData.Value + 1;
                skillMeterData.MaxValue = 4;
                skillMeterData.Type = SkillMeterData.Types.Amount;
                break;
        }

        return skillMeterData;
    }

    /// <summary>
    /// Returns an empty string for keys missing from UpgradeName, and that empty string is then
    /// passed to the localization lookup.
    /// </summary>
    private string GetIdUpgradeName(string input)
    {
        if (UpgradeName.ContainsKey(input))
        {
            return UpgradeName[input];
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns an empty string for "Key_level" pairs missing from UpgradeDesc.
    /// </summary>
    private string GetIdUpgradeDesc(string input)
    {
        if (UpgradeDesc.ContainsKey(input))
        {
            return UpgradeDesc[input];
        }
        return string.Empty;
    }

    /// <summary>
    /// Shows the objects at the given level without buying it. Hover calls it with the next level
    /// and exit calls it with the current one.
    /// </summary>
    public void SetUpgrade(int value)
    {
        if(useInteriorSelector)
        {
            // The interior selector receives the level with colorValue already added.
            InteriorSelector.I.SetByKey(KeyUpgrade, value + colorValue);
            return;
        }

        int countUpgrades = ObjectUpgrades.Length;
        if (typeUpgrade == TypeUpgrade.Environment)
        {
            for (int i = 0; i < countUpgrades; i++)
            {
                (ObjectUpgrades[i] as EnvironmentObject).PreviewInit(value);
            }
        }
        else
        {
            for (int i = 0; i < countUpgrades; i++)
            {
                (ObjectUpgrades[i] as IUpgradeObject).ShowUpgrade(new UpgradeValue(KeyUpgrade, value));
            }
        }
    }

    /// <summary>
    /// Only acts while PanelBuy is open or opening, which hovering does through ShowInfoUpgrade. It
    /// switches that panel to confirm mode rather than buying straight away.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!RENDATIA.RENDATIA_WindowManager.I.IsOpen("PanelBuy") && !RENDATIA.RENDATIA_WindowManager.I.IsOpening("PanelBuy"))
            return;

        // The panel is already awaiting a confirm, so a second click is ignored.
        if(RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive)
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }

        // Without enough money the click does nothing, and the panel stays in info mode.
        if (!CanUpgrade())
        {
            return;
        }

        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().SetActiveConfirm(true);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelBuyOpen");

        // From here until UpgradeCallback clears it, IsActive freezes the hover handlers of every
        // plate, so the panel stays on this plate.
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While a confirm is pending, hovering another plate must not replace the panel's
        // contents.
        if (RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy") != null && RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive)
        {
            return;
        }

        // Previews the next level, highlights the plate, and fills and opens the panel.
        SetUpgrade(UpgradeValue + 1);
        spriteRenderer.color = ColorPointerEnter;
        ShowInfoUpgrade();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // While a confirm is pending, leaving the plate keeps the preview and the panel open.
        if (RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy") != null && RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive)
        {
            return;
        }

        // Reverts the preview to the current level and closes the info panel.
        SetUpgrade(UpgradeValue);
        spriteRenderer.color = ColorPointerExit;
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelBuy", false, false);
    }

    private void TurnOnObject(Notification notification)
    {
        // The data must be a string. It matches when it equals "Upgrade" followed by KeyUpgrade,
        // for example "UpgradeWalls".
        if (!((string)notification.data).Equals(string.Format("Upgrade{0}", KeyUpgrade)))
            return;

        CanClick = true;
    }

    private void TurnOffObject(Notification notification)
    {
        if (!((string)notification.data).Equals(string.Format("Upgrade{0}", KeyUpgrade)))
            return;

        CanClick = false;
    }

    private void SetActiveAllObjects(Notification notification)
    {
        // The data must be a boxed bool, and it sets clickability for every plate regardless of
        // key.
        CanClick = (bool)(notification.data);
    }

    private void OnRotateArrow(Notification notification)
    {
        // Uses the same "Upgrade" + KeyUpgrade name match to decide whether the tutorial arrow
        // points at this plate.
        DataTutorialArrow data = (DataTutorialArrow)notification.data;
        if (!data.NameObject.Equals(string.Format("Upgrade{0}", KeyUpgrade)))
            return;

        TutorialManager.I.SetArrow(gameObject, data.SideArrow, data.OffsetArrow);
    }
}
