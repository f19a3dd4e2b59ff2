/*
 * Shows a floating combo label: it resets and starts the fly-and-fade animation, then writes the
 * combo value into a localized format string.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIComboElement : MonoBehaviour
{
    public TextMeshProUGUI textCombo;

    public void Init(int value)
    {
        GetComponent<UIElementFlying>().Restore();
        GetComponent<UIElementFlying>().StartFly();

        textCombo.text = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt03"), value);
    }

}
