/*
 * Pools AudioSource children in two lists, music and sound effects, and treats an inactive child
 * as free: PlaySound reuses one or adds one, and Update deactivates any that has finished unless
 * PauseSFX paused it. A source's volume is the master volume times its category's volume,
 * reapplied to every pooled source whenever one of the three changes. StopSound either ends a
 * source at once or starts a FadeOut coroutine recorded in m_fades, and Stop cancels such a fade.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Core;
using UnityEngine;

namespace Cyvatix.Audio {
    // Plays each clip on a source of its own, a child object named after the clip while it plays.
    public class AudioManager : SingletonGlobal<AudioManager> {
        public enum TypesAudioSource {
            Music,
            Sfx
        }

        /// <summary>
        /// Master factor multiplied into both categories; DoInit sets it to 0 to mute while keeping
        /// the category volumes.
        /// </summary>
        private float m_volume = 1f;
        private float m_volumeMusic = 1f;
        private float m_volumeSounds = 1f;

        private readonly List<AudioSource> m_musicSources = new List<AudioSource>();
        private readonly List<AudioSource> m_sfxSources = new List<AudioSource>();
        /// <summary>
        /// Sources paused by PauseSFX; being listed keeps FreeIfEnded from reclaiming them, since a
        /// paused source reports isPlaying as false.
        /// </summary>
        private readonly List<AudioSource> m_pausedSources = new List<AudioSource>();
        /// <summary>
        /// At most one running fade per source; the key blocks a second fade and lets Stop cancel
        /// the first.
        /// </summary>
        private readonly Dictionary<AudioSource, Coroutine> m_fades = new Dictionary<AudioSource, Coroutine>();

        public float Volume {
            set {
                m_volume = value;
                ApplyVolumes();
            }
        }
        public float VolumeMusic {
            set {
                m_volumeMusic = value;
                ApplyVolumes();
            }
        }
        public float VolumeSounds {
            set {
                m_volumeSounds = value;
                ApplyVolumes();
            }
        }

        public void DoInit(float music, float sound, bool mute) {
            m_volumeMusic = music;
            m_volumeSounds = sound;
            m_volume = mute ? 0f : 1f;
            ApplyVolumes();
        }

        public void PlaySound(AudioClip clip, TypesAudioSource type = TypesAudioSource.Sfx, bool loop = false) {
            if (clip == null) {
                return;
            }

            List<AudioSource> sources = type == TypesAudioSource.Music ? m_musicSources : m_sfxSources;
            // A source is free when its object is inactive; FreeIfEnded and Stop deactivate
            // sources when they are done.
            AudioSource source = sources.Find(free => !free.gameObject.activeSelf);
            if (source == null) {
                // With no free source the pool grows by one, and the new source stays in the list
                // for later reuse.
                source = new GameObject().AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                sources.Add(source);
            }
            source.gameObject.name = clip.name;
            source.gameObject.SetActive(true);
            source.clip = clip;
            source.loop = loop || type == TypesAudioSource.Music;
            // For example master 1 and music 0.5 give 0.5; with master 0 every new source is
            // silent.
            source.volume = GetVolume(type);
            source.Play();
        }

        public void StopSound(AudioClip clip) {
            StopSound(clip, 0f);
        }

        public void StopSound(AudioClip clip, float fade) {
            foreach (AudioSource source in GetSources(clip)) {
                // Only a playing source fades; an idle or paused one stops at once, and one
                // already fading keeps its running fade.
                if (fade > 0f && source.isPlaying) {
                    if (!m_fades.ContainsKey(source)) {
                        m_fades.Add(source, StartCoroutine(FadeOut(source, fade)));
                    }
                }
                else {
                    Stop(source);
                }
            }
        }

        /// <summary>
        /// A paused clip counts as not playing, because isPlaying is false while a source is
        /// paused.
        /// </summary>
        public bool IsPlaying(AudioClip clip) {
            return GetAudioSource(clip) != null;
        }

        public AudioSource GetAudioSource(AudioClip clip) {
            return m_musicSources.Find(source => source.clip == clip && source.isPlaying)
                ?? m_sfxSources.Find(source => source.clip == clip && source.isPlaying);
        }

        public void PauseSFX() {
            foreach (AudioSource source in m_sfxSources) {
                if (source.isPlaying && !m_pausedSources.Contains(source)) {
                    source.Pause();
                    m_pausedSources.Add(source);
                }
            }
        }

        public void ResumeSFX() {
            foreach (AudioSource source in m_pausedSources) {
                source.UnPause();
            }
            m_pausedSources.Clear();
        }

        private void Update() {
            // A source whose clip has ended is free again.
            foreach (AudioSource source in m_musicSources) {
                FreeIfEnded(source);
            }
            foreach (AudioSource source in m_sfxSources) {
                FreeIfEnded(source);
            }
        }

        private void FreeIfEnded(AudioSource source) {
            if (source.gameObject.activeSelf && !source.isPlaying && !m_pausedSources.Contains(source)) {
                source.gameObject.SetActive(false);
            }
        }

        private IEnumerator FadeOut(AudioSource source, float fade) {
            float startVolume = source.volume;
            // Unscaled time keeps the fade running while Time.timeScale is 0, and the loop ends
            // early if the source stops by itself. With fade 2 and start volume 1, at time 0.5 the
            // volume is 0.75.
            for (float time = 0f; time < fade && source.isPlaying; time += Time.unscaledDeltaTime) {
                source.volume = startVolume * (1f - time / fade);
                yield return null;
            }
            // Its own entry is removed first so that Stop does not call StopCoroutine on this
            // coroutine.
            m_fades.Remove(source);
            Stop(source);
        }

        private void Stop(AudioSource source) {
            // Stopping a fading source cancels the fade, so the coroutine no longer changes its
            // volume.
            if (m_fades.TryGetValue(source, out Coroutine fade)) {
                StopCoroutine(fade);
                m_fades.Remove(source);
            }
            source.Stop();
            m_pausedSources.Remove(source);
            source.gameObject.SetActive(false);
        }

        private List<AudioSource> GetSources(AudioClip clip) {
            List<AudioSource> sources = m_musicSources.FindAll(source => source.clip == clip && source.gameObject.activeSelf);
            sources.AddRange(m_sfxSources.FindAll(source => source.clip == clip && source.gameObject.activeSelf));
            return sources;
        }

        private float GetVolume(TypesAudioSource type) {
            return m_volume * (type == TypesAudioSource.Music ? m_volumeMusic : m_volumeSounds);
        }

        private void ApplyVolumes() {
            foreach (AudioSource source in m_musicSources) {
                source.volume = GetVolume(TypesAudioSource.Music);
            }
            foreach (AudioSource source in m_sfxSources) {
                source.volume = GetVolume(TypesAudioSource.Sfx);
            }
        }
    }
}
