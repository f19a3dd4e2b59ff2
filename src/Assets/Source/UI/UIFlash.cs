/*
 * Flashes an image. Starting from startColor, its alpha rises by powerFlash each step until it
 * reaches 1, then falls by powerDamping until it reaches 0, waiting delay seconds between steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFlash : MonoBehaviour
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private Color startColor;

    public void StartFlash(float powerFlash, float powerDamping, float delay)
    {
        StartCoroutine(Flashing(powerFlash, powerDamping, delay));
    }

    private IEnumerator Flashing(float powerFlash, float powerDamping, float delay)
    {
        image.color = startColor;
        var newColor = new Color(startColor.r, startColor.g, startColor.b, startColor.a);
        // From alpha 0 with powerFlash 0.25, four steps bring it to 1. The damping loop then takes
        // about 1/powerDamping steps back to 0.
        while (newColor.a < 1f)
        {
            newColor.a += powerFlash;
            image.color = newColor;
            yield return new WaitForSeconds(delay);
        }
        while (newColor.a > 0f)
        {
            newColor.a -= powerDamping;
            image.color = newColor;
            yield return new WaitForSeconds(delay);
        }
    }
}
