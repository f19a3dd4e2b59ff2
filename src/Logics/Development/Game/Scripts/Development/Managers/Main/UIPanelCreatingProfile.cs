/*
 * Dialog for naming a new profile. MainMenuManager.ShowPanelCreatingProfile stores the callback
 * through Init, clears the field and opens the window with OnOpen. Create trims spaces and calls
 * UserData.AddProfile. On an error it opens PanelError with a localized message. On success it
 * selects the new profile, reports true and closes. Cancel closes the dialog and reports false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using RENDATIA;
using Cyvatix.Core;
using Cyvatix.Audio;
using Cyvatix.Profiles;

public class UIPanelCreatingProfile : MonoBehaviour
{
    [SerializeField] private InputField nameInput;

    public delegate void MethodCallBack(bool success);
    /// <summary>
    /// May be null; Create and Cancel both check it before calling.
    /// </summary>
    private Action<bool> callback;

    public void Init(Action<bool> callback)
    {
        this.callback = callback;
    }
    public void OnOpen()
    {
        // Selecting the panel first makes the next call a real change of selection, so the input
        // field is selected even if it already was.
        EventSystem.current.SetSelectedGameObject(gameObject);
        EventSystem.current.SetSelectedGameObject(nameInput.gameObject); 
    }
    public void Create()
    {
        // Only spaces are trimmed, so "  Ann " becomes "Ann". The trimmed text stays in the field,
        // and GetProfile later looks up that same name.
        nameInput.text = nameInput.text.TrimEnd(' ');
        nameInput.text = nameInput.text.TrimStart(' ');
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        ErrorCode result = GlobalSingletonBehaviour<UserData>.I.AddProfile(nameInput.text);
        if(result != ErrorCode.none)
        {
            string error_text = string.Empty;
            // Both profile codes map to "profiles_txt2". A code not listed leaves error_text
            // empty.
            switch(result)
            {
                case ErrorCode.fieldIsEmpty:
                {
                    error_text = "profiles_txt8";
                    break;
                }
                case ErrorCode.profileDoesNotExit:  
                {
                    error_text = "profiles_txt2";
                    break;
                }
                case ErrorCode.profileIsExit: 
                {
                    error_text = "profiles_txt2";
                    break;
                }
            }
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelError").GetComponent<UIPanelError>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt1"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(error_text));
            GlobalSingletonBehaviour<UserData>.I.DumpsIsActual = false;
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelError");
        }
        else
        {
            // The selection is set before the callback runs, so MainMenuManager.Play, when
            // re-entered from the callback, finds SelectedProfile set.
            LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = ProfilesManager.Instance.GetProfile(nameInput.text);
            if(callback != null)
            {
                callback(true);
            }
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelError");
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelCreatingProfile");
        }
    }
    public void Cancel()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelCreatingProfile");
        if(callback != null)
        {
            callback(false);
        }
    }
    public void ClearInputField()
    {
        nameInput.text = "";
    }    
    public void PlayRandomSfxTyping()
    {
        // Random.Range with integers excludes the upper bound, so the names run from
        // "sfx_typing_01" to "sfx_typing_04".
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("sfx_typing_{0:00}", UnityEngine.Random.Range(1, 5))), AudioManager.TypesAudioSource.Sfx);
    }
}
