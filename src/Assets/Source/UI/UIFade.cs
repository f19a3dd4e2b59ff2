/*
 * Fades a full-screen image between transparent and opaque black. It steps the alpha by power,
 * waiting delay seconds between steps. Callbacks run before the fade and after it passes its
 * limit. ForceIn and ForceOut set the alpha at once, without a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour
{
    [SerializeField]
    private Image fadeImage;

    public void StartIn(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        StartCoroutine(InFade(power, delay, callbacksStart, callBacksEnd));
    }

    public void StartOut(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        StartCoroutine(OutFade(power, delay, callbacksStart, callBacksEnd));
    }

    public void ForceIn()
    {
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
    }
    public void ForceOut()
    {
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0);
    }

    private IEnumerator OutFade(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        if (callbacksStart != null)
        {
            callbacksStart();
        }

        // The fade out always starts from opaque black, whatever colour the image had.
        Color newColor = new Color(0, 0, 0, 1);
        fadeImage.color = newColor;

        // The loop exits only once alpha has dropped below 0, so the last step takes it a little
        // past fully clear. It takes roughly 1/power steps of delay seconds, for example about 11
        // steps for a power of 0.1.
        while (fadeImage.color.a >= 0)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, fadeImage.color.a - power);
            yield return new WaitForSeconds(delay);
        }

        if (callBacksEnd != null)
        {
            callBacksEnd();
        }
    }

    private IEnumerator InFade(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        if (callbacksStart != null)
        {
            callbacksStart();
        }

        // The fade in always starts from transparent black. The loop ends only after alpha has
        // gone past 1.
        var newColor = new Color(0, 0, 0, 0);
        fadeImage.color = newColor;
        while (fadeImage.color.a <= 1)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, fadeImage.color.a + power);
            yield return new WaitForSeconds(delay);
        }

        if (callBacksEnd != null)
        {
            callBacksEnd();
        }
    }
}
