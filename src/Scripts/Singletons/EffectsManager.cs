using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EffectsManager : LocalSingletonBehaviour<EffectsManager>
{
    // The full-screen image that covers the scene; it is switched off while transparent so it lets clicks through.
    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeDuration = 0.5f;

    private Coroutine fade;
    private bool isFading;

    // Covers the screen at once.
    public void StartForceIn()
    {
        StopFade();
        SetFadeAlpha(1f);
    }

    // Covers the screen.
    public void StartFadeIn()
    {
        StartFade(1f);
    }

    // Uncovers the screen.
    public void StartFadeOut()
    {
        StartFade(0f);
    }

    public IEnumerator WaitForEndEffects()
    {
        return WaitForEndEffects(true);
    }

    // withLevelEffects: also wait for the level's own effects (menus, map and shop have none).
    public IEnumerator WaitForEndEffects(bool withLevelEffects)
    {
        while (isFading)
        {
            yield return null;
        }
    }

    private void StartFade(float targetAlpha)
    {
        StopFade();
        isFading = true;
        fade = StartCoroutine(Fade(targetAlpha));
    }

    private void StopFade()
    {
        if (fade != null)
        {
            StopCoroutine(fade);
            fade = null;
        }
        isFading = false;
    }

    // Runs in unscaled time, so a paused game fades as well.
    private IEnumerator Fade(float targetAlpha)
    {
        float startAlpha = fadeImage.color.a;
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime / fadeDuration)
        {
            SetFadeAlpha(Mathf.Lerp(startAlpha, targetAlpha, t));
            yield return null;
        }
        SetFadeAlpha(targetAlpha);
        isFading = false;
    }

    private void SetFadeAlpha(float alpha)
    {
        Color color = fadeImage.color;
        color.a = alpha;
        fadeImage.color = color;
        fadeImage.gameObject.SetActive(alpha > 0f);
    }
}
