/*
 * Moves a UI element upward while fading its CanvasGroup alpha from 1 to 0 over timeLife seconds,
 * then returns the object to the ObjectPool under the effects canvas. Restore resets the timer and
 * alpha, so a pooled element must be restored before StartFly is called again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIElementFlying : MonoBehaviour
{
    [SerializeField] private bool workInStart = true;

    [SerializeField]
    private float timeLife = 1;

    [SerializeField]
    private float Speed = 3;

    private float currentTimeLife;
    /// <summary>
    /// Stores the full lifetime so the fade ratio stays correct while currentTimeLife counts down.
    /// </summary>
    private float startTimeLife = 2;

    private RectTransform rectTransform;

    private Coroutine cr_Move;

    void Awake()
    {
        currentTimeLife = timeLife;
        startTimeLife = timeLife;

        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        Restore();
    }

    public void StartFly()
    {
        cr_Move = StartCoroutine(StartMove());
    }

    private IEnumerator StartMove()
    {
        while (currentTimeLife > 0)
        {
            // Moves Speed units per frame, not per second, so the distance travelled depends on
            // the frame rate.
            rectTransform.localPosition += Vector3.up * Speed;
            currentTimeLife -= Time.deltaTime;

            // Alpha is the remaining fraction of the lifetime. With timeLife 1, after 0.25 s it is
            // 0.75.
            GetComponent<CanvasGroup>().alpha = currentTimeLife / startTimeLife;

            yield return null;
        }

        StopCoroutine(cr_Move);
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject, LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform);
    }

    public void Restore()
    {
        currentTimeLife = timeLife;
        startTimeLife = timeLife;
        GetComponent<CanvasGroup>().alpha = 1;
    }
}
