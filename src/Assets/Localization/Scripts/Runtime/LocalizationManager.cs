/*
 * Serves localized text, texture paths and audio paths for the current language from a Project
 * held by one static instance. Assigning a Project splits its groups by resource type into three
 * dictionaries keyed by key name. Each lookup then picks the entry whose Language matches
 * CurrentLanguage. CurrentLanguage is resolved on first read, from the system language or a
 * default index, and changing it raises OnChangeLanguage so listeners can refresh. The texture and
 * sound getters load the resolved path through Resources.Load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;

namespace Cyvatix.Localization {
    [ComVisible(false)]
    public sealed class LocalizationManager {
        private bool isInitialize;

        /// <summary>
        /// Created with the type, so Instance is not null even before Initialize runs; IsInit tells
        /// whether a project was supplied.
        /// </summary>
        private static LocalizationManager instance = new LocalizationManager();

        [System.Serializable]
        public class EventLanguage : UnityEvent<string> { }

        private const string localizationFileName = "localization.json";
        [SerializeField]
        [Tooltip("Относительный путь к ресурсам.")]
        private string m_localFolder = string.Empty;

        /// <summary>
        /// Относительный путь к ресурсам.
        /// </summary>
        public string LocalFolder { get { return m_localFolder; } }

        [SerializeField]
        [Tooltip("Язык по умолчанию.")]
        private int m_defaultLanguageIndex = 0;

        [SerializeField]
        [Tooltip("Флаг использования языка системы.")]
        private bool m_doUseSystemLanguage = false;

        /// <summary>
        /// Empty means not yet resolved; the CurrentLanguage getter fills it on demand.
        /// </summary>
        private string currentLanguage = string.Empty;

        private Project project;

        /// <summary>
        /// Each value holds that key's entries for all languages; null until built, and rebuilt
        /// whenever Project is assigned.
        /// </summary>
        private Dictionary<string, KeyData[]> keysText;
        private Dictionary<string, KeyData[]> keysTexture;
        private Dictionary<string, KeyData[]> keysSound;

        public static LocalizationManager Instance { get { return instance; } }
        public static bool IsInit { get { return instance.isInitialize; } }

        public string SystemLanguage { get { return Application.systemLanguage.ToString(); } }

        public string CurrentLanguage {
            get {
                if (!string.IsNullOrEmpty(currentLanguage)) {
                    return currentLanguage;
                }

                // The system language is used only when the flag is set and the project lists it
                // under the same name, for example "English"; otherwise the default index is used.
                // If that index is out of range, ElementAtOrDefault yields null, the field stays
                // empty and the next read tries again.
                if (m_doUseSystemLanguage && AvailableLanguages.Contains(SystemLanguage)) {
                    currentLanguage = SystemLanguage;
                }
                else if (AvailableLanguages.ElementAtOrDefault(m_defaultLanguageIndex) != null) {
                    currentLanguage = AvailableLanguages[m_defaultLanguageIndex];
                }

                return currentLanguage;
            }
            set {
                // Unknown languages and repeats are ignored, so OnChangeLanguage fires only on a
                // real change to a language the project offers.
                if (currentLanguage == value || !AvailableLanguages.Contains(value)) {
                    return;
                }

                currentLanguage = value;
                OnChangeLanguage.Invoke(currentLanguage);
            }
        }

        public List<string> AvailableLanguages {
            get {
                // Without a project an empty list is returned, so CurrentLanguage resolves to
                // empty and lookups warn instead of throwing.
                if (Project == null) {
                    return new List<string>();
                }
                return Project.Languages;
            }
        }

        public Project Project {
            get { return project; }

            set {
                project = value;
                // Rebuilds all three dictionaries at once; assigning null sets them to null, after
                // which the Keys getters hand out a new empty dictionary on every read.
                UpdateKeys(project);
            }
        }

        public Dictionary<string, KeyData[]> KeysText {
            get {
                if (keysText == null) {
                    if (Project == null) {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysText = GetCategoryKeys(Project, ResourceType.TEXT);
                }

                return keysText;
            }
        }

        public Dictionary<string, KeyData[]> KeysTexture {
            get {
                if (keysTexture == null) {
                    if (Project == null) {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysTexture = GetCategoryKeys(Project, ResourceType.TEXTURE);
                }

                return keysTexture;
            }
        }

        public Dictionary<string, KeyData[]> KeysSound {
            get {
                if (keysSound == null) {
                    if (Project == null) {
                        return new Dictionary<string, KeyData[]>();
                    }

                    keysSound = GetCategoryKeys(Project, ResourceType.AUDIO);
                }

                return keysSound;
            }
        }

        public EventLanguage OnChangeLanguage = new EventLanguage();

        /// <summary>
        /// Project is assigned before the flag is set, so the keys are ready once IsInit is true;
        /// the method always returns true. CurrentLanguage is not cleared here, so a language
        /// already resolved stays in effect.
        /// </summary>
        public static bool Initialize(Project project, bool doUseSystemLanguage) {
            instance.Project = project;
            instance.m_doUseSystemLanguage = doUseSystemLanguage;

            instance.isInitialize = true;

            return instance.isInitialize;
        }

        public string GetText(string keyName) {
            return GetKeyValue(KeysText, CurrentLanguage, keyName);
        }

        public string GetTexturePath(string keyName) {
            return GetKeyValue(KeysTexture, CurrentLanguage, keyName);
        }

        public Texture GetTexture(string keyName) {
            return Resources.Load<Texture>(GetTexturePath(keyName));
        }

        public string GetSoundPath(string keyName) {
            return GetKeyValue(KeysSound, CurrentLanguage, keyName);
        }

        public AudioClip GetSound(string keyName) {
            return Resources.Load<AudioClip>(GetSoundPath(keyName));
        }

        /// <summary>
        /// A missing key, an empty language or no entry for that language each log a warning and
        /// return an empty string rather than null.
        /// </summary>
        private static string GetKeyValue(Dictionary<string, KeyData[]> keyDict, string language, string keyName) {
            if (keyDict == null) {
                Debug.LogWarning("Список ключей пуст.");
                return string.Empty;
            }
            if (!keyDict.ContainsKey(keyName)) {
                Debug.LogWarning(string.Format("Ключ '{0}' не найден.", keyName));
                return string.Empty;
            }

            var keyData = keyDict[keyName];
            if (string.IsNullOrEmpty(language)) {
                Debug.LogWarning("Язык не задан.");
                return string.Empty;
            }

            // Takes the first entry whose Language equals the language exactly; later entries for
            // the same language are ignored.
            var curKeyData = keyData.FirstOrDefault(data => data.Language == language);
            if (curKeyData != null) {
                return curKeyData.Value;
            }

            Debug.LogWarning(string.Format("Значение ключа '{0}' не установлено для текущего языка.", keyName));
            return string.Empty;
        }

        private static Dictionary<string, KeyData[]> GetCategoryKeys(Project project, ResourceType type) {
            if (project == null) {
                return null;
            }

            var result = new Dictionary<string, KeyData[]>();
            foreach (var group in project.Groups) {
                if (group.Type != type) {
                    continue;
                }

                foreach (var key in group.Keys) {
                    // Key names must be unique across all groups of one type, because
                    // Dictionary.Add throws ArgumentException on a repeated name. The entries are
                    // copied into an array at build time.
                    result.Add(key.Name, key.Data.ToArray());
                }
            }

            return result;
        }

        private void UpdateKeys(Project project) {
            keysText = GetCategoryKeys(project, ResourceType.TEXT);
            keysTexture = GetCategoryKeys(project, ResourceType.TEXTURE);
            keysSound = GetCategoryKeys(project, ResourceType.AUDIO);
        }
    }
}
