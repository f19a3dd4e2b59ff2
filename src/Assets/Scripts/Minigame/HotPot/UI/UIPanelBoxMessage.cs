/*
 * Shows a reusable yes/no message window. A caller fills in the title and message and passes a
 * callback through Init. Each button plays the click sound, closes the "PanelShowBox" window and
 * sends true or false to that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Core;

public class UIPanelBoxMessage : MonoBehaviour
{
    public delegate void MethodCallBack(bool IsAccept);
    private MethodCallBack callBack;

    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI messageText;

    public void Init(string title, string message, MethodCallBack callBack)
    {
        titleText.text = title;
        messageText.text = message;
        this.callBack = callBack;
    }

    public void AcceptButton()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        // The window is closed before the callback runs. OnCloseBoxMessage is handed to
        // CloseWindow as its first argument.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(OnCloseBoxMessage, null, "PanelShowBox", false);

        if (callBack != null)
        {
            callBack(true);
        }
    }

    public void RefuseButton()
    {
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(OnCloseBoxMessage, null, "PanelShowBox", false);

        if (callBack != null)
        {
            callBack(false);
        }
    }

    /// <summary>
    /// Clears LevelLoopManager's pause flag only when it is set, so the level can resume after the
    /// box is dismissed.
    /// </summary>
    private void OnCloseBoxMessage()
    {
        if(LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
    }
}
