/*
 * Fills a drop marker with a number and an icon sprite. The public flying component is exposed for
 * callers to animate it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIDropElement : MonoBehaviour
{
    public TextMeshProUGUI text;
    public UIElementFlying uiElementFlying;

    public void Init(int value, Sprite icon)
    {
        text.text = value.ToString();
        GetComponent<Image>().sprite = icon;
    }
}
