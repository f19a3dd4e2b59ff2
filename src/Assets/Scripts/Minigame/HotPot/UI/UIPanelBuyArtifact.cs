/*
 * Shows the purchase popup for an artifact. Init writes the name and description and shows the
 * confirm buttons right away. Accept and Refuse pass true or false to the UIArtifact given to
 * Init, and Accept also plays the buy sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Core;

public class UIPanelBuyArtifact : MonoBehaviour
{
    public SkillMeterProgressBar SkillMeterProgressBar;

    [SerializeField] private TextMeshProUGUI textNameUpgrade;
    [SerializeField] private TextMeshProUGUI textDescUpgrade;

    [SerializeField] private GameObject[] Buttons;

    private UIArtifact uiArtifact;

    public void Init(string nameUpgrade, string descUpgrade, UIArtifact uiArtifact)
    {
        this.uiArtifact = uiArtifact;

        textNameUpgrade.text = nameUpgrade;
        textDescUpgrade.text = descUpgrade;

        SetActiveConfirm(true);
    }

    private void SetActiveConfirm(bool value)
    {
        foreach (GameObject button in Buttons)
        {
            button.SetActive(value);
        }
    }

    public void AcceptButton()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("button_buy_click"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        uiArtifact.BuyCallback(true);
    }

    public void RefuseButton()
    {
        // Refusing is ignored while LevelLoopManager.CanClosePanelBuy is false, which leaves the
        // popup open until Accept is pressed.
        if (!LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy) return;
        
        uiArtifact.BuyCallback(false);
    }
}
