/*
 * Settings is a PersistentObject whose values hold the current profile name, the list of profile
 * names, a version and one value per provider.
 */
using UnityEngine;

namespace Cyvatix.Profiles {
    [System.Serializable]
    public class Settings : PersistentObject {
        private const string VERSION_KEY = "version";
        private const string CURRENT_PROFILE_NAME = "currentProfileName";
        private const string PROFILES_NAMES = "profilesNames";
        public string CurrentProfileName {
            get { return GetValue<string>(CURRENT_PROFILE_NAME); }
            set { SetValue(CURRENT_PROFILE_NAME, value); }
        }
        public string[] ProfilesNames {
            get { return GetValue<string[]>(PROFILES_NAMES); }
            set { SetValue(PROFILES_NAMES, value); }
        }

        private Settings() {
        }

        /// <summary>
        /// With the constructor private, this is how Settings is built from outside: the version is
        /// stored first, then each provider's current value under the provider's Name.
        /// </summary>
        public static Settings Create(BaseValueProvider[] providerList, float version) {
            Settings newSettings = new Settings();
            newSettings.SetValue(VERSION_KEY, version);
            foreach (BaseValueProvider provider in providerList) {
                newSettings.SetValue(provider.Name, provider.GetValue());
            }
            return newSettings;
        }
    }
}
