/*
 * Runs the tutorial hint window: Init fills its text, OK button, callbacks and position, and
 * chooses how it may close: by the OK button, by a click when allowed, or by a countdown in
 * Update. Every way goes through Close, which hands both callbacks to the window manager.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Cyvatix.Core;

// The tutorial's hint window "PanelHint".
public class UIPanelHint : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TextMeshProUGUI hintText;
    [SerializeField] private GameObject buttonOk;

    private Action onAfterClose;
    private Action onBeforeClose;
    private bool canClickClose;
    private bool timeClose;
    private float delayClose;

    // timeClose: the window closes by itself delayClose seconds after it opens.
    public void Init(string text, bool buttonExist, Action onAfterClose, Action onBeforeClose, Vector3 position, bool canClickClose, bool timeClose, float delayClose)
    {
        hintText.text = text;
        // Without the OK button the window closes only by a click, when allowed, or by the
        // countdown.
        buttonOk.SetActive(buttonExist);
        this.onAfterClose = onAfterClose;
        this.onBeforeClose = onBeforeClose;
        transform.position = position;
        this.canClickClose = canClickClose;
        this.timeClose = timeClose;
        this.delayClose = delayClose;
    }

    private void Update()
    {
        if (!timeClose)
        {
            return;
        }

        // Scaled time, so the countdown halts while Time.timeScale is 0; a delayClose of 3 closes
        // on the first frame after 3 seconds of game time.
        delayClose -= Time.deltaTime;
        if (delayClose <= 0f)
        {
            Close();
        }
    }

    public void OkButton()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        Close();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (canClickClose)
        {
            Close();
        }
    }

    private void Close()
    {
        // Clearing the flag stops Update from calling Close again on the following frames.
        timeClose = false;
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(onAfterClose, onBeforeClose, "PanelHint", false);
    }
}
