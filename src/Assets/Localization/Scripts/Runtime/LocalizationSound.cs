/*
 * Swaps an AudioSource's clip for the localized sound of its key, taking the source from the same
 * object when none is set.
 */
using UnityEngine;

namespace Cyvatix.Localization {
    [ExecuteInEditMode]
    [AddComponentMenu("Cyvatix/Localization/Sound")]
    public class LocalizationSound : LocalizationObject {
        [Tooltip("Ссылка на локализуемый источник звука.")]
        [SerializeField] protected AudioSource m_audioSource;

        protected override void Start() {
            m_audioSource = m_audioSource ?? GetComponent<AudioSource>();
            if (m_audioSource == null) {
                Debug.LogWarning("Компонент AudioSource не найден.");
            }

            base.Start();
        }

        protected override bool UpdateValue() {
            if (m_audioSource == null) {
                return false;
            }
            // Before initialization no lookup is made and the clip stays as it was.
            if (!LocalizationManager.IsInit) {
                return false;
            }

            // A playing source is stopped and then restarted, so the new clip plays from its
            // start.
            var isPlaying = m_audioSource.isPlaying;
            m_audioSource.Stop();
            m_audioSource.clip = LocalizationManager.Instance.GetSound(KeyName);
            if (isPlaying) {
                m_audioSource.Play();
            }

            return m_audioSource.clip != null;
        }
    }
}
