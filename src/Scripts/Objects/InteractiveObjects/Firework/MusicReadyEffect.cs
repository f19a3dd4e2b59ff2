/*
 * Shows the view on each PlayEffect and hides it timeShow seconds later; a repeat call restarts
 * the timer.
 */
using System.Collections;
using UnityEngine;

// Shown for a moment when the firework is ready.
public class MusicReadyEffect : MonoBehaviour
{
    [SerializeField] private GameObject view;
    [SerializeField] private float timeShow = 1.5f;

    private void Awake()
    {
        view.SetActive(false);
    }

    public void PlayEffect()
    {
        view.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Hiding());
    }

    private IEnumerator Hiding()
    {
        // Counts scaled time, so a zero timeScale holds it.
        yield return new WaitForSeconds(timeShow);
        view.SetActive(false);
    }
}
