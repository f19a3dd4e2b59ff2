/*
 * Shows one serialized button per stored profile and keeps the highlighted button matched to
 * MainMenuManager.SelectedProfile. Init rebuilds the whole panel from ProfilesManager's list,
 * while RefreshButtons only re-highlights. Creating a profile goes through
 * MainMenuManager.ShowPanelCreatingProfile and re-runs Init on success. Removing asks for
 * confirmation, removes the selected button's profile, clears the selection and rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RENDATIA;
using Cyvatix.Profiles;
using Cyvatix.Audio;
using Cyvatix.Core;

public class UIPanelChooseProfile : MonoBehaviour
{
    /// <summary>
    /// The length of this list is the profile limit. Init hides the create button once the profile
    /// count reaches it and indexes these slots by profile position.
    /// </summary>
    [SerializeField] private List<UIButtonProfile> buttons = new List<UIButtonProfile>();
    
    [SerializeField] private Button ButtonRemove;
    [SerializeField] private Button ButtonCreate;
    
    public void Init()
    {
        List<Profile> profiles = ProfilesManager.Instance.GetProfiles();
        // With zero or one profile the remove button is hidden, so the last profile cannot be
        // removed here.
        if(profiles.Count <= 1)
        {
            ButtonRemove.gameObject.SetActive(false);
        }
        else
        {
            ButtonRemove.gameObject.SetActive(true);
        }
        // Example: with four slots, four profiles hide the create button, while three profiles
        // show it.
        if(profiles.Count >= buttons.Count)
        {
            ButtonCreate.gameObject.SetActive(false);
        }
        else
        {
            ButtonCreate.gameObject.SetActive(true);
        }
        for(int i = 0; i < profiles.Count; i++)
        {
            Profile profile = profiles[i];
            buttons[i].gameObject.SetActive(true);
            if(profile == null)
            {
                buttons[i].gameObject.SetActive(false);
                continue;
            } 
            else
            {
                buttons[i].Init(i, profile);
            }
            // A button is highlighted when its Profile is the same instance as the selection. A
            // name match also highlights it and rebinds the button to the selected instance.
            if(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile != null)
            {
                if(buttons[i].Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile)
                {
                    buttons[i].TurnButton(true);
                }   
                else
                {
                    buttons[i].TurnButton(false);
                }
                if(buttons[i].Profile.Name.Equals(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name))
                {  
                    buttons[i].Profile = LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile;
                    buttons[i].TurnButton(true);
                }
            }
            else
            {
                // With no selection, the first profile is selected through the MainMenuManager
                // setter, which saves and calls RefreshButtons on this panel.
                if(i.Equals(0))
                {
                    LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = profiles[i];
                    buttons[i].TurnButton(true);
                }                    
            }
        }
        // Slots beyond the profile count are hidden. For example, two profiles and four slots hide
        // slots 2 and 3.
        for(int i = 0; i < buttons.Count; i++)
        {
            if(i >= profiles.Count)
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Returns one name per button slot in slot order, hidden slots included.
    /// </summary>
    public string[] GetProfiles()
    {
        string[] profilesName = new string[buttons.Count];
        int count = buttons.Count;
        for(int i = 0; i < count; i++)
        {
            profilesName[i] = buttons[i].Profile.Name;
        }
        return profilesName;
    }
    public void RefreshButtons()
    {
        int count = buttons.Count;
        for(int i = 0; i < count; i++)
        {
            UIButtonProfile button = buttons[i];
            // Comparison is by reference only, unlike Init, which also matches by name.
            bool value = button.Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile;
            button.TurnButton(value);
        }
    }
    public void NewProfile()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        LocalSingletonBehaviour<MainMenuManager>.I.ShowPanelCreatingProfile(HandlerCreatingProfile);
    }
    private void HandlerCreatingProfile(bool success)
    {
        if(success)
        {
            Init();
        }
    }
    public void RemoveProfile()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox");
        // The selected profile's name is formatted into the "profiles_txt4" text, so a selection
        // must exist.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("profiles_txt5"), string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("profiles_txt4"), LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name), CallbackRemoveProfile);
    }
    private void CallbackRemoveProfile(bool isAccept)
    {
        // The first button holding the selected instance is removed. Clearing the selection saves
        // settings and refreshes the buttons. The dumps are marked stale so the next check in
        // MainMenuManager.Start reloads them, and then the panel is rebuilt.
        if(isAccept == true)
        {
            int count = buttons.Count;
            for(int i = 0; i < count; i++)
            {
                UIButtonProfile button = buttons[i];
                if(button.Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile)
                {
                    button.Remove();
                    break;
                }
            }
            LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = null;
            ProfilesManager.Instance.SaveAllProfiles();
            GlobalSingletonBehaviour<UserData>.I.DumpsIsActual = false;
            Init();
        }
    }
    public void Ok()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        // Without a selection the window just closes.
        if(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile != null)
        {
            GlobalSingletonBehaviour<UserData>.I.SetCurrentProfile(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name);
        }
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelChooseProfile");
    }
}
