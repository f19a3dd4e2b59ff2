/*
 * Base component for objects that show a localized value by key. It refreshes through UpdateValue
 * on Start, whenever KeyName changes and whenever the manager reports a language change, and it
 * unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Cyvatix.Localization {
    [ExecuteInEditMode]
    public abstract class LocalizationObject : MonoBehaviour {
        [HideInInspector]
        [SerializeField]
        private string m_keyName;
        public string KeyName {
            get { return m_keyName; }
            set {
                // Setting the same name again skips the refresh.
                if (m_keyName == value) {
                    return;
                }

                m_keyName = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// Subclasses apply the value for KeyName and report whether it took; the base does
        /// nothing.
        /// </summary>
        protected virtual bool UpdateValue() { return true; }

        protected virtual void Start() {
            UpdateValue();
            LocalizationManager.Instance.OnChangeLanguage.AddListener(HandleChangeLanguage);
        }

        protected virtual void OnDestroy() {
            LocalizationManager.Instance.OnChangeLanguage.RemoveListener(HandleChangeLanguage);
        }

        private void HandleChangeLanguage(string language) {
            UpdateValue();
        }

        #region Editor
        public Key Key { get; set; }

        public class LocalizationObjectEvent : UnityEvent<LocalizationObject> { }
        public LocalizationObjectEvent OnUpdated = new LocalizationObjectEvent();
        #endregion
    }
}
