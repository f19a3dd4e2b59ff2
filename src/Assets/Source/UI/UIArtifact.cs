/*
 * Drives one artifact slot in the shop. Init works out whether the slot is unlocked by the
 * player's score on a given level, reads the owned upgrade level and shows its sprite, cost and
 * affordability. Buy opens a confirmation panel with skill-meter data from ConfigsData.
 * BuyCallback then charges the cost, saves the new level and calls Init again to refresh.
 * Piastre-count notifications keep the cost colour current, and the pointer handlers preview the
 * next level's sprite while hovered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Cyvatix.Core;
using Cyvatix.Audio;

public class UIArtifact : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private TextMeshProUGUI textCost;

    [SerializeField]
    private Image imageCost;

    [SerializeField]
    private Sprite spriteAvailable;

    [SerializeField]
    private Sprite spriteUnavailable;

    [SerializeField]
    private Image plateUpgrade;

    [SerializeField]
    private Image artifactImage;

    [SerializeField]
    private Image lockImage;

    [SerializeField]
    private Image openImage;

    /// <summary>
    /// A level number of zero or less means the slot starts unlocked. A positive value needs that
    /// level's saved score to reach its goal.
    /// </summary>
    [SerializeField]
    private int levelUnlock;

    [SerializeField]
    private GameObject _description;

    [SerializeField]
    private string keyArtifact = "DefaultArtifact";

    /// <summary>
    /// Owned upgrade level read from UserData. A value of -1 is drawn as level 0's sprite at half
    /// alpha, so it stands for nothing bought yet.
    /// </summary>
    [SerializeField]
    private int upgradeValue = 0;

    /// <summary>
    /// Becomes false when there is no sprite for the next level. That hides the cost and upgrade
    /// plate, and blocks buying and hover previews.
    /// </summary>
    private bool canUpgradeNext = true;

    private bool unlock = true;

    /// <summary>
    /// Built once in the first Init, together with the observer registration, so calling Init again
    /// does not register a second observer.
    /// </summary>
    private AchievmentInfo achievmentInfo;

    #region Logic

    public void Init()
    {
        if (levelUnlock > 0)
        {
            unlock = false;
            // A missing saved record for the level keeps the slot locked. Otherwise it unlocks
            // only when Scores is at least the level's Goal.
            if (GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(levelUnlock) != null)
            {
                if (GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(levelUnlock).Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(levelUnlock).Goal)
                {
                    unlock = true;
                }
            }
            else
            {
                unlock = false;
            }
        }
        else
        {
            this.unlock = true;
        }

        if(this.achievmentInfo == null)
        {
            this.achievmentInfo = new AchievmentInfo("buyallartifacts", 1, true, 1);
            NotificationCenter.DefaultCenter().AddObserver(this, "OnPiastreCountChanged");
        }

        lockImage.gameObject.SetActive(!this.unlock);
        openImage.gameObject.SetActive(this.unlock);
        artifactImage.gameObject.SetActive(this.unlock);
        textCost.gameObject.SetActive(this.unlock);
        imageCost.gameObject.SetActive(this.unlock);

        // A locked slot only shows the lock text, formatted with the required level, and skips the
        // sprite and cost setup.
        if (!this.unlock)
        {
            lockImage.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("artifactshop_txt01"), levelUnlock);
            return;
        }

        artifactImage.color = new Color(1, 1, 1, 1);
        // Reset to full alpha first, because the -1 case below and Hide can leave the image half
        // transparent.
        upgradeValue = GlobalSingletonBehaviour<UserData>.I.GetArtifact(keyArtifact);

        if (LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact) != null)
        {
            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }
        else
        {
           artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }


        // The next level's sprite is used to check for a next level: if there is none, the
        // artifact is at its top level.
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact) == null)
        {
            canUpgradeNext = false;
            textCost.gameObject.SetActive(false);
            plateUpgrade.gameObject.SetActive(false);
            imageCost.gameObject.SetActive(false);
        }

        // For -1 the current level has no sprite of its own, so level 0's sprite is shown dimmed
        // as a preview.
        if (upgradeValue.Equals(-1))
        {
           artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact);
           artifactImage.color = new Color(1, 1, 1, 0.5f);
        }

        textCost.text = GetCostUpgrade().ToString();

        CheckReady(GlobalSingletonBehaviour<UserData>.I.Piasters);
    }

    private void OnPiastreCountChanged(Notification notification)
    {
        CheckReady((int) notification.data);
    }
    #endregion
    #region Animation

    private void CheckReady(int piasters)
    {
        // Green cost text and the available plate when the player has enough piastres, red text
        // and the unavailable plate otherwise.
        if (piasters >= GetCostUpgrade())
        {
            this.plateUpgrade.sprite = this.spriteAvailable;
            this.textCost.color = new Color(0, 0.505f, 0.023f, 1);
        }
        else
        {
            this.plateUpgrade.sprite = this.spriteUnavailable;
            this.textCost.color = new Color(1, 0, 0, 1);
        }
    }
    #endregion

    #region OnClick
    /// <summary>
    /// Buying needs both enough piastres and an existing next level.
    /// </summary>
    private bool CanUpgrade(int piasters)
    {
        if (piasters >= GetCostUpgrade())
        {
            if (canUpgradeNext)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public void BuyCallback(bool isAccept)
    {
        // Posted before the accept check, so listeners hear about both confirm and cancel.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnArtifactCallback");

        if (isAccept)
        {
            // The cost is taken while upgradeValue still holds the old level. If Init ran first,
            // it would reread the level, and GetCostUpgrade would return the following level's
            // cost instead.
            GlobalSingletonBehaviour<UserData>.I.Piasters -= GetCostUpgrade();
            GlobalSingletonBehaviour<UserData>.I.SavePiasters();
            GlobalSingletonBehaviour<UserData>.I.SaveArtifact(keyArtifact, upgradeValue + 1);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnArtifactBought");

            // A per-artifact PlayerPrefs flag makes the achievement notification go out only on
            // the first purchase of each artifact.
            if(PlayerPrefs.GetInt(keyArtifact) == 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);

                PlayerPrefs.SetInt(keyArtifact, 1);
                PlayerPrefs.Save();
            }

            // Rereads the saved level, so sprite, cost and canUpgradeNext reflect the purchase.
            Init();
        } 

        // The panel is closed whether the purchase was accepted or not.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelBuyArtifact", false, false);
    }

    public void Buy()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        if (!CanUpgrade(GlobalSingletonBehaviour<UserData>.I.Piasters))
            return;   

        // Meter data compares the current level with the next one and is filled before the panel's
        // bar is updated.
        SkillMeterData data = GetSkillMeterData(keyArtifact, upgradeValue);
        GameObject _panel = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuyArtifact");
        UIPanelBuyArtifact _panelAccept = _panel.GetComponent<UIPanelBuyArtifact>();
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(OnPanelAcceptOpen, null, "PanelBuyArtifact", false, true, false, 0);
        
        _panelAccept.SkillMeterProgressBar.UpdateBar(data.Value, data.MaxValue, data.DemoValue, data.Type);

        string TitleText = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt10");
        // The localization key is the artifact's text ID plus "_desc", formatted with the
        // per-level gain from GetValueUpgradeForBar.
        string finalText = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(this.GetIDArtifact(this.keyArtifact) + "_desc"), GetValueUpgradeForBar(this.keyArtifact, this.upgradeValue));

        _panelAccept.Init(TitleText, finalText, this);
    }

    private void OnPanelAcceptOpen()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelAcceptArtifactOpen");
    }

    #endregion

    #region Get

    private int GetCostUpgrade()
    {
        // The cost belongs to the next level, keyed "<keyArtifact>_<level+1>". For "firework" at
        // level 2 it reads property "cost" of "firework_3".
        return Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(keyArtifact + "_" + (upgradeValue + 1), "cost"));
    }

    #endregion

    public void OnPointerExit(PointerEventData eventData)
    {
        this.Hide();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.Show();
    }

    /// <summary>
    /// On hover, a bought artifact shows its next level's sprite, and an unbought one (-1) is
    /// raised to full opacity. Locked or maxed slots do nothing.
    /// </summary>
    public void Show()
    {
        if (!this.unlock)
            return;
        if (!this.canUpgradeNext)
            return;
        LocalSingletonBehaviour<ArtifactManager>.I.ShowName(this.GetIDArtifact(this.keyArtifact));
        if(this.upgradeValue <= -1)
        {
            this.artifactImage.color = Color.white;
            return;
        }
        this.artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(this.upgradeValue + 1, keyArtifact);
    }

    /// <summary>
    /// Undoes Show: restores the current level's sprite, or half alpha for -1.
    /// </summary>
    public void Hide()
    {
        if (!this.unlock)
            return;
        if (!this.canUpgradeNext)
            return;
        LocalSingletonBehaviour<ArtifactManager>.I.HideDescription();
        if (this.upgradeValue <= -1)
        {
            this.artifactImage.color = new Color(1, 1, 1, 0.5f);
            return;
        }
        this.artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(this.upgradeValue, keyArtifact);
    }

    /// <summary>
    /// Maps an artifact key to its localization ID. Unknown keys give an empty string.
    /// </summary>
    string GetIDArtifact(string key)
    {
        switch(key)
        {
            case "speedwaiter":
                return "artifactshop_txt_artifact01";
            case "startmood":
                return "artifactshop_txt_artifact02";
            case "timewait":
                return "artifactshop_txt_artifact03";
            case "firework":
                return "artifactshop_txt_artifact04";
            case "speeddog":
                return "artifactshop_txt_artifact05";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Gain shown in the description. Most artifacts use a fixed step, but firework takes
    /// next-level tips minus current-level tips, read at the field upgradeValue.
    /// </summary>
    int GetValueUpgradeForBar(string idArtifact, int currentUpgrade)
    {
        switch(idArtifact)
        {
            case "speedwaiter":
                return 10;
            case "startmood":
                return 10;
            case "timewait":
                return 8;
            case "firework":
                return Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + (upgradeValue + 1), "tips")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + upgradeValue, "tips"));
            case "speeddog":
                return 10;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Fills current value, next value and maximum for the skill meter. An unknown key returns a
    /// SkillMeterData left at its defaults.
    /// </summary>
    SkillMeterData GetSkillMeterData(string idArtifact, int currentUpgrade)
    {
        SkillMeterData data = new SkillMeterData();
        switch (idArtifact)
        {
            case "speedwaiter":
                // Speed is stored as a multiplier and shown as a percentage. For example, 1.15
                // becomes 115 on a 130 scale.
                data.Value = Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + currentUpgrade, "speed")) * 100);
                data.DemoValue = Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "speed")) * 100);
                data.MaxValue = 130;
                data.Type = SkillMeterData.Types.Speed;
                break;
            case "startmood":
                data.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + currentUpgrade, "mood")); 
                data.DemoValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "mood"));
                data.MaxValue = 9;
                data.Type = SkillMeterData.Types.Mood;
                break;
            case "timewait":
                // The time value is 80 times the configured factor, rounded, plus the current
                // world's customer wait time. A factor of 0.25 adds 20. The preview adds the same
                // 8 that GetValueUpgradeForBar reports.
                data.Value = Mathf.RoundToInt(80 * Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue("timewait_" + currentUpgrade, "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
                data.DemoValue = data.Value + 8;
                data.MaxValue = 113;
                data.Type = SkillMeterData.Types.Time;
                break;
            case "firework":
                data.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + currentUpgrade, "tips")); 
                data.DemoValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "tips"));
                data.MaxValue = 100;
                data.Type = SkillMeterData.Types.Tips;
                break;
            case "speeddog":
                data.Value = Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + currentUpgrade, "speed")) * 100);
                data.DemoValue = Mathf.RoundToInt(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(idArtifact + "_" + (currentUpgrade + 1), "speed")) * 100);
                data.MaxValue = 130;
                data.Type = SkillMeterData.Types.Speed;
                break;
        }
        return data;
    }
}
