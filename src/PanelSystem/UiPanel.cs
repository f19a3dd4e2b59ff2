/*
 * Shows and hides one UI panel by firing Animator triggers and waiting, in a coroutine, for layer
 * 0 to reach a named state: OpenState after showing, EntryPointState after hiding. IsShowed
 * changes only when that state is reached. An optional UiPanelEvents on the same object is raised
 * before each trigger and after each state is reached. A hidden panel's object is deactivated, and
 * one that starts without being shown deactivates itself in Awake.
 */
using System.Collections;
using UnityEngine;

namespace Cyvatix.PanelSystem {
    [RequireComponent(typeof(CanvasGroup))]
    [RequireComponent(typeof(Animator))]
    [DisallowMultipleComponent]
    [AddComponentMenu("Cyvatix/PanelSystem/UiPanel")]
    public class UiPanel : MonoBehaviour, IUiPanel {
        /// <summary>
        /// Both names must match states in the Animator's base layer, or the waits in
        /// WaitOpenAnimate and WaitCloseAnimate never end.
        /// </summary>
        public string EntryPointState = "Entry point";
        public string OpenState = "Open state";
        public bool UseOpenStateAnimation; 
        private CanvasGroup m_canvasGroup;
        public CanvasGroup CanvasGroup {
            get {
                if (m_canvasGroup == null) {
                    m_canvasGroup = gameObject.GetComponent<CanvasGroup>();
                }
                return m_canvasGroup;
            }
        }
        public bool IsShowed { get; protected set; }

        private Animator m_animator;
        private UiPanelEvents m_events;
        private bool m_isShowCalled;

        public void Show(string trigger) {
            if (IsShowed) {
                return;
            }

            // Cancels any pending wait. m_isShowCalled is set before activation because the first
            // SetActive(true) runs Awake, which would otherwise deactivate the panel again.
            StopAllCoroutines();
            m_isShowCalled = true;
            gameObject.SetActive(true);
            if (string.IsNullOrEmpty(trigger)) {
                Debug.LogError("Trigger cannot be empty");
                return;
            }
            if (m_events != null) {
                m_events.OnBeforeOpen?.Invoke(this);
            }
            if (m_animator != null) {
                m_animator.enabled = true;
                m_animator.SetTrigger(trigger);
            }
            // Moves the panel last among its siblings so it draws above them.
            transform.SetAsLastSibling();

            StartCoroutine(WaitOpenAnimate());
        }
        public void Hide(string trigger) {
            if (!IsShowed) {
                return;
            }

            StopAllCoroutines();
            if (string.IsNullOrEmpty(trigger)) {
                Debug.LogError("Trigger cannot be empty");
                return;
            }
            if(m_events != null) {
                m_events.OnBeforeClose?.Invoke(this);
            }
            if (m_animator != null) {
                m_animator.enabled = true;
                m_animator.SetTrigger(trigger);
            }

            StartCoroutine(WaitCloseAnimate());
        }
        /// <summary>
        /// Only blocksRaycasts changes; interactable is left untouched.
        /// </summary>
        public void SetInteractive(bool blocksRaycasts) {
            if(CanvasGroup != null) {
                CanvasGroup.blocksRaycasts = blocksRaycasts;
            }
        }

        private IEnumerator WaitCloseAnimate() {
            while (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(EntryPointState)) {
                yield return null;
            }
            IsShowed = false;
            if (m_events != null) {
                m_events.OnAfterClose?.Invoke(this);
            }
            gameObject.SetActive(false);
        }
        private IEnumerator WaitOpenAnimate() {
            while (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(OpenState)) {
                yield return null;
            }
            IsShowed = true;
            if (m_events != null) {
                m_events.OnAfterOpen?.Invoke(this);
            }
            // Unless the open state has its own animation, the Animator is switched off once that
            // state is reached; Show and Hide switch it back on.
            if(!UseOpenStateAnimation) {
                m_animator.enabled = false;
            }

        }
        private void Awake() {
            m_animator = gameObject.GetComponent<Animator>();
            m_events = gameObject.GetComponent<UiPanelEvents>();
            // A panel first woken by Show stays active.
            if (!m_isShowCalled) {
                gameObject.SetActive(false);
            }
        }
    }
}
