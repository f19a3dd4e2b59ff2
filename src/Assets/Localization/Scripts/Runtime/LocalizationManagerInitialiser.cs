/*
 * On Awake, passes its Project and system-language flag to LocalizationManager.Initialize when a
 * Project is set, then destroys its own game object.
 */
using UnityEngine;

namespace Cyvatix.Localization {
    [AddComponentMenu("Cyvatix/Localization/LocalizationManagerInitialiser")]
    public sealed class LocalizationManagerInitialiser : MonoBehaviour {
        public Project Project;
        public bool DoUseSystemLanguage;

        public void Awake() {
            if (LocalizationManager.IsInit) {
                Destroy(gameObject);
            }

            if (Project != null) {
                LocalizationManager.Initialize(Project, DoUseSystemLanguage);
            }

            Destroy(gameObject);
        }
    }
}
