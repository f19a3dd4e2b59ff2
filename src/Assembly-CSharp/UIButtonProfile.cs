/*
 * Binds one profile to a menu button: it shows the profile name, toggles a highlight, selects the
 * profile in the main menu on click and deletes it on remove.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using Cyvatix.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonProfile : MonoBehaviour
{
    public int ID { get; set; }
    public Profile Profile { get; set; }

    [SerializeField] private TextMeshProUGUI textNameProfile;
    [SerializeField] private Sprite spriteOn;
    [SerializeField] private Image image;
    private Color colorOff = new Color(1f, 1f, 1f, 0f);

    public void Init(int id, Profile profile)
    {
        ID = id;
        Profile = profile;

        textNameProfile.text = profile.Name;
    }

    public void TurnButton(bool value)
    {
        image.sprite = value ? spriteOn : null;
        // The off state clears the sprite and sets alpha to 0, hiding the image rather than
        // disabling it.
        image.color = value ? Color.white : colorOff;
    }

    public void Click()
    {
        LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = Profile;
    }

    public void Remove()
    {
        if (Profile == null)
        {
            return;
        }

        ProfilesManager.Instance.DeleteProfile(Profile.Name);
        // Cleared after deletion, so a second Remove returns early.
        Profile = null;
    }
}
