/*
 * Runs the main menu scene. Start waits for the LevelsData, UserData and ConfigsData singletons to
 * appear, then restores or asks for a profile, loads configs, starts the menu music and fades the
 * screen out. Only after the configs load does it set modulesIsLoaded; before that, the button
 * handlers play the click sound and return. The SelectedProfile setter keeps the welcome text, the
 * saved "currentProfileName" setting and the profile chooser's highlights in step. The transit
 * flag is shared by Start and the two scene-leaving coroutines, so only one fade sequence can
 * begin at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Core;
using Cyvatix.Profiles;
using Cyvatix.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene-local singleton. Other panels reach it through
/// LocalSingletonBehaviour&lt;MainMenuManager&gt;.I to read or change the selected profile.
/// </summary>
public class MainMenuManager : LocalSingletonBehaviour<MainMenuManager>
{
#pragma warning restore 649

    [SerializeField] private TextMeshProUGUI textWelcome;
    [SerializeField] private GameObject btnExtras;
	[SerializeField] private Image logo;
    
	private Profile selectedProfile = null;
    /// <summary>
    /// Starts true in Start and is cleared only after the opening fade ends. IEnumeratorOpenMetaMap
    /// and LoadTrophyEffect set it and do not clear it, so later clicks that would start a
    /// transition are ignored.
    /// </summary>
    private bool transit = false;
    [SerializeField] private Button buttonTrophy;
    /// <summary>
    /// Set in Start once LoadConfigs has run. Until then, the public menu handlers stop right after
    /// playing the click sound.
    /// </summary>
    private bool modulesIsLoaded;

	public Profile SelectedProfile
    {
        get
        {
            return selectedProfile;
        }
        // Assigning null hides the welcome text and stores an empty current name. Any other value
        // becomes ProfilesManager's current profile, is stored by name, and is shown through the
        // localized "menu_txt1" pattern. Both paths then save and call RefreshButtons on the
        // chooser. This means an assignment made from inside UIPanelChooseProfile.Init also
        // re-highlights that panel.
        set
        {
            selectedProfile = value;
            if(value == null)
            {
                textWelcome.gameObject.SetActive(false);
                ProfilesManager.Instance.Settings.SetValue("currentProfileName", string.Empty);
            }
            else
            {
                ProfilesManager.Instance.SetCurrentProfile(value.Name, false);
                ProfilesManager.Instance.Settings.SetValue("currentProfileName", value.Name);
                textWelcome.gameObject.SetActive(true);
                textWelcome.text = string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("menu_txt1"), SelectedProfile.Name);
            }
            ProfilesManager.Instance.SaveAll();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelChooseProfile").GetComponent<UIPanelChooseProfile>().RefreshButtons();
        }
    }
#pragma warning restore 649

    public void ExitGame()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        if(!modulesIsLoaded)
        {
            return;
        }
        // The box gets its title, text and answer callback before the window is opened.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("title_txt_exit_header"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("title_dlg_exit_confirm"), OnExitConfirm);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox");
    }
    private void OnExitConfirm(bool confirm)
    {
        // Only a true answer quits. Application.Quit is ignored inside the Unity editor, but the
        // log line still records the request.
        if(confirm)
        {
            Application.Quit();
            Debug.Log("Quit...");
        }
    }
    public void ShowAuthors()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        if(!modulesIsLoaded)
        {
            return;
        }
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelAuthors");
    }
    public void ChoosePlayer()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        if(!modulesIsLoaded)
        {
            return;
        }
        // The chooser is opened and then rebuilt by Init from the current profile list, so each
        // opening shows profiles added or removed since the last one.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelChooseProfile");
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelChooseProfile").GetComponent<UIPanelChooseProfile>().Init();
    }
	public void ShowExtras()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

		if(!modulesIsLoaded)
		{
			return;
		}
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelExtras");
	}
    /// <summary>
    /// With a selection, Play makes that profile current in UserData, initializes it and fades to
    /// the meta map. With no profiles at all, it opens profile creation, and a successful creation
    /// calls Play again. Otherwise it selects UserData's first profile and fades out. Example: on a
    /// first run the creation panel assigns SelectedProfile before its callback fires, so the
    /// re-entered Play takes the first branch.
    /// </summary>
    public void Play()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        
        if(!modulesIsLoaded)
        {
            return;
        }
        if(SelectedProfile != null)
        {
            GlobalSingletonBehaviour<UserData>.I.SetCurrentProfile(SelectedProfile.Name);
            GlobalSingletonBehaviour<UserData>.I.DoInit(SelectedProfile.Name);
            StartCoroutine(IEnumeratorOpenMetaMap());
        }
        else
        {
            if(ProfilesManager.Instance.GetProfiles().Count.Equals(0)) 
            {// New Player   
                ShowPanelCreatingProfile(HandlerCreatingProfile);
            }
            else
            {
                SelectedProfile = GlobalSingletonBehaviour<UserData>.I.GetFirstProfile();
                GlobalSingletonBehaviour<UserData>.I.SetCurrentProfile(SelectedProfile.Name);
                StartCoroutine(IEnumeratorOpenMetaMap());
            }            
        }
    }
    /// <summary>
    /// Guarded by transit, so repeated Play clicks start a single transition. Levels are loaded
    /// only if LevelsData has not loaded them yet. Dumps are reloaded each time before the meta map
    /// scene is requested.
    /// </summary>
    private IEnumerator IEnumeratorOpenMetaMap()
    {
        if(transit == true)
            yield break;
        transit = true;

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();

        if(GlobalSingletonBehaviour<LevelsData>.I.IsLoaded == false)
        {
            GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();
        }
        GlobalSingletonBehaviour<UserData>.I.LoadDumps();
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMetaMap(true);
    }
    private void HandlerCreatingProfile(bool success)
    {
        if(success)
        {// Continue
            Play();
        }
    }
    public void Settings()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        if(!modulesIsLoaded)
        {
            return;
        }
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelSettings").GetComponent<UIPanelSettings>().LoadSettings();
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelSettings");
    }
    /// <summary>
    /// Each while loop polls once per frame until its singleton exists. transit is set at once, so
    /// the exit coroutines cannot start during the loading fade.
    /// </summary>
    private IEnumerator Start()
    {
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
        while(GlobalSingletonBehaviour<LevelsData>.I == null)
        {
            yield return null;
        }
        // The Collector flag controls both the Extras button and the logo: "logo_ce" when set,
        // "logo" otherwise.
        btnExtras.SetActive(GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Collector);
		logo.sprite = GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Collector ? GlobalSingletonBehaviour<LocalizationManager>.Instance.GetSprite("logo_ce") : GlobalSingletonBehaviour<LocalizationManager>.Instance.GetSprite("logo");
		logo.preserveAspect = true;

		while(GlobalSingletonBehaviour<UserData>.I == null)
        {
            yield return null;
        }
        // CheckExistProfiles may assign SelectedProfile. Dumps are then loaded only if a profile
        // is selected and the dumps are marked stale or were never loaded.
        CheckExistProfiles();
        if((GlobalSingletonBehaviour<UserData>.I.DumpsIsActual == false || GlobalSingletonBehaviour<UserData>.I.LoadedDumps == null) && SelectedProfile != null)
        {
            GlobalSingletonBehaviour<UserData>.I.LoadDumps();
        }
        while(GlobalSingletonBehaviour<ConfigsData>.I == null)
        {
            yield return null;
        }
        GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();
        modulesIsLoaded = true;

        SingletonGlobal<AudioManager>.Instance.DoInit(GlobalSingletonBehaviour<UserData>.I.VolumeMusic, GlobalSingletonBehaviour<UserData>.I.VolumeSound, GlobalSingletonBehaviour<UserData>.I.MuteAudio);
        buttonTrophy.gameObject.SetActive(GlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled);
        // The menu track is restarted only when it is not already playing.
        if(SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu")) == false)
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), AudioManager.TypesAudioSource.Music, true);
        }
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
        transit = false;
    }
    public void LoadTrophy()
    {
        StartCoroutine(LoadTrophyEffect());
    }
    /// <summary>
    /// LoadTrophy has no modulesIsLoaded check. While Start is still loading, the transit flag it
    /// set makes this coroutine exit immediately.
    /// </summary>
    private IEnumerator LoadTrophyEffect()
    {
        if(transit == true)
            yield break;
        transit = true;

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();

        GlobalSingletonBehaviour<TransitionManager>.I.LoadTrophyScreen();        
    }
    /// <summary>
    /// On Android and iPhone, the profile always comes from UserData.DoInit("Player"). Elsewhere,
    /// the saved current profile name is restored. When no name is saved, the selection is cleared
    /// and the creation panel appears after 0.3 seconds.
    /// </summary>
    private void CheckExistProfiles()
    {
        ProfilesManager.Instance.LoadSettings();
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        { 
            SelectedProfile = GlobalSingletonBehaviour<UserData>.I.DoInit("Player");
        }
        else
        {
            if(!string.IsNullOrEmpty(ProfilesManager.Instance.Settings.CurrentProfileName))
            {
                SelectedProfile = GlobalSingletonBehaviour<UserData>.I.DoInit(ProfilesManager.Instance.Settings.CurrentProfileName);
            }
            else
            {
                SelectedProfile = null;
                StartCoroutine(DelayShowPanelCreatingProfile());
            }
        }
    }
    private IEnumerator DelayShowPanelCreatingProfile()
    {
        yield return new WaitForSeconds(.3f);
        ShowPanelCreatingProfile(HandlerCreatingProfile);
    }
#pragma warning restore 649

    public void HidePanelSettings()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelSettings");
    }
    /// <summary>
    /// The callback is stored, the name field cleared, and the window opened with window.OnOpen as
    /// its open handler. The creation panel calls back with true on success and false on cancel.
    /// </summary>
    public void ShowPanelCreatingProfile(Action<bool> callback)
    {
        UIPanelCreatingProfile window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelCreatingProfile").GetComponent<UIPanelCreatingProfile>();
        window.Init(callback);
        window.ClearInputField();
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, window.OnOpen, "PanelCreatingProfile");
    }
}
