/*
 * Keeps the settings and player profiles on disk under Application.persistentDataPath, behind one
 * lazily created instance. Settings load on first use from settings.dat, or are built fresh when
 * the file is missing or does not load, and their ProfilesNames list decides which profiles exist.
 * A profile loads from Profiles/<name>.profile only when listed, and is cached in loadedProfiles
 * once read or created. CreateProfile and DeleteProfile change both the list and the files, then
 * save the settings.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cyvatix.Profiles {
    public class ProfilesManager {
        private const float VERSION = 1f;
        private const string SETTINGS_FILE_NAME = "settings.dat";
        private const string PROFILES_FOLDER_NAME = "Profiles";
        private const string PROFILE_EXTENSION = ".profile";

        private static ProfilesManager instance;
        public static ProfilesManager Instance {
            get {
                if (instance == null) {
                    instance = new ProfilesManager();
                }
                return instance;
            }
        }

        private Settings settings;
        // Profiles read from their files, by name.
        private Dictionary<string, Profile> loadedProfiles = new Dictionary<string, Profile>();

        public Settings Settings {
            get {
                // Every member that reads Settings triggers the first load, so no explicit
                // LoadSettings call is needed.
                if (settings == null) {
                    LoadSettings();
                }
                return settings;
            }
        }
        public string CurrentProfileName {
            get { return Settings.CurrentProfileName; }
        }
        public Profile CurrentProfile {
            get { return GetProfile(CurrentProfileName); }
        }

        private string SettingsPath {
            get { return Path.Combine(Application.persistentDataPath, SETTINGS_FILE_NAME); }
        }
        private string ProfilesPath {
            get { return Path.Combine(Application.persistentDataPath, PROFILES_FOLDER_NAME); }
        }

        public void LoadSettings() {
            settings = null;
            if (File.Exists(SettingsPath)) {
                settings = BinData.LoadSettings(SettingsPath);
            }
            // A missing file and a null load both end here, with no current profile and an empty
            // name list.
            if (settings == null) {
                BaseValueProvider[] providers = {
                    new BaseValueProvider("currentProfileName", string.Empty),
                    new BaseValueProvider("profilesNames", new string[0])
                };
                settings = Settings.Create(providers, VERSION);
            }
        }

        public void SaveSettings() {
            Directory.CreateDirectory(Application.persistentDataPath);
            BinData.SaveSettings(SettingsPath, Settings);
        }

        public List<Profile> GetProfiles() {
            List<Profile> profiles = new List<Profile>();
            // Listed names whose file is missing or does not load are skipped rather than returned
            // as null.
            foreach (string name in Settings.ProfilesNames) {
                Profile profile = GetProfile(name);
                if (profile != null) {
                    profiles.Add(profile);
                }
            }
            return profiles;
        }

        public Profile GetProfile(string name) {
            Profile profile;
            if (loadedProfiles.TryGetValue(name, out profile)) {
                return profile;
            }
            // A file on disk whose name is not in the list is ignored and gives null.
            if (System.Array.IndexOf(Settings.ProfilesNames, name) < 0) {
                return null;
            }
            string path = GetProfilePath(name);
            if (!File.Exists(path)) {
                return null;
            }
            profile = BinData.LoadProfile(path);
            // Only a loaded profile is cached, so a null load is tried again on the next call.
            if (profile != null) {
                loadedProfiles.Add(name, profile);
            }
            return profile;
        }

        public Profile CreateProfile(string name) {
            Profile profile = new Profile(name);
            // A profile of the same name is replaced in the cache by the new one, which is then
            // saved; the name is listed only once.
            loadedProfiles[name] = profile;
            List<string> names = new List<string>(Settings.ProfilesNames);
            if (!names.Contains(name)) {
                names.Add(name);
                Settings.ProfilesNames = names.ToArray();
            }
            SaveProfile(profile);
            SaveSettings();
            return profile;
        }

        public void SetCurrentProfile(string name, bool save) {
            // The name is stored as given; with save false the change stays in memory until
            // settings are saved or reloaded.
            Settings.CurrentProfileName = name;
            if (save) {
                SaveSettings();
            }
        }

        public void DeleteProfile(string name) {
            loadedProfiles.Remove(name);
            List<string> names = new List<string>(Settings.ProfilesNames);
            names.Remove(name);
            Settings.ProfilesNames = names.ToArray();
            // Deleting the current profile clears the current name, so no profile stays current.
            if (name == CurrentProfileName) {
                Settings.CurrentProfileName = string.Empty;
            }
            string path = GetProfilePath(name);
            if (File.Exists(path)) {
                File.Delete(path);
            }
            SaveSettings();
        }

        public void SaveProfile(Profile profile) {
            Directory.CreateDirectory(ProfilesPath);
            // BinData gets the folder, not the path that GetProfilePath builds.
            BinData.SaveProfile(ProfilesPath, profile);
        }

        public void SaveAllProfiles() {
            // Only profiles cached in loadedProfiles are written; profile files never read stay as
            // they are.
            foreach (Profile profile in loadedProfiles.Values) {
                SaveProfile(profile);
            }
        }

        public void SaveAll() {
            SaveSettings();
            SaveAllProfiles();
        }

        private string GetProfilePath(string name) {
            return Path.Combine(ProfilesPath, name + PROFILE_EXTENSION);
        }
    }
}
