/*
 * Drives the purchase popup for a plate upgrade. Init fills in the name, description and cost,
 * moves the panel to a screen position and hides the confirm buttons. When sprites are given, it
 * also shows a row of color swatches. Accept plays the buy sound, posts "OnUpgradeBought" and
 * reports true. Refuse runs only when LevelLoopManager allows closing: it reports false, picks
 * color 1 and re-applies the plate's stored upgrade value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Core;

public class UIPanelBuy : MonoBehaviour
{
    public delegate void MethodCallBack(bool IsAccept);
    private MethodCallBack m_CallBack = null;

    [SerializeField] private TextMeshProUGUI textNameUpgrade;
    [SerializeField] private TextMeshProUGUI textDescUpgrade;
    [SerializeField] private TextMeshProUGUI textCostUpgrade;
    public SkillMeterProgressBar SkillMeterProgressBar;

    [SerializeField] private GameObject[] Buttons;

    [Header("Colors")]
    [SerializeField] private GameObject panelColors;
    [SerializeField] private Image[] colorImages;
    private System.Action<int> selectColorCallback;

    private PlateUpgradeObject _currentPlate;

    public bool IsActive { get; set; }

    public void Init(string nameUpgrade, string descUpgrade, string costUpgrade, Vector3 position, MethodCallBack m_CallBack, PlateUpgradeObject plate, Sprite[] sprites = null, System.Action<int> colorCallback = null)
    {
        _currentPlate = plate;

        this.m_CallBack = m_CallBack;
        textNameUpgrade.text = nameUpgrade;
        textDescUpgrade.text = descUpgrade;

        textCostUpgrade.text = costUpgrade;
        GetComponent<RectTransform>().position = position;

        // The confirm buttons start hidden, so another caller must call SetActiveConfirm(true) to
        // show them.
        SetActiveConfirm(false);

        selectColorCallback = colorCallback;
        UpdateColorSprites(sprites);
    }

    public void SetActiveConfirm(bool value)
    {
        foreach (GameObject button in Buttons)
        {
            button.SetActive(value);
        }
    }

    public void AcceptButton()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("button_buy_click"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        // The notification is posted before the callback, so observers hear of the purchase before
        // the caller reacts to it.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnUpgradeBought");
        m_CallBack(true);
    }

    public void RefuseButton()
    {
        if (!LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy) return;
        
        m_CallBack(false);
        // Sends color 1 through the color callback, then hands the plate its own stored
        // UpgradeValue again.
        SelectColor(1);
        _currentPlate.SetUpgrade(_currentPlate.UpgradeValue);
    }

    public void SelectColor(int id)
    {
        selectColorCallback?.Invoke(id);
    }

    private void UpdateColorSprites(Sprite[] sprites)
    {
        bool value = sprites != null;

        // The swatch panel is visible exactly when sprites were passed. Unity's null check skips
        // this step when panelColors is unassigned.
        if (panelColors && panelColors.activeSelf != value) panelColors.SetActive(value);

        if (sprites != null)
        {
            // Sprites are matched to images by index, so the array must hold at least as many
            // entries as colorImages.
            for (int i = 0; i < colorImages.Length; i++) colorImages[i].sprite = sprites[i];
        }
    }
}
