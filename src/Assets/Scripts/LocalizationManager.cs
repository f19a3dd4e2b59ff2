using UnityEngine;

// The game's access to the localized texts and sprites of Cyvatix.Localization.
public class LocalizationManager : GlobalSingletonBehaviour<LocalizationManager>
{
	public string GetText(string key)
	{
		return Cyvatix.Localization.LocalizationManager.Instance.GetText(key);
	}

	public Sprite GetSprite(string key)
	{
		return Resources.Load<Sprite>(Cyvatix.Localization.LocalizationManager.Instance.GetTexturePath(key));
	}
}
