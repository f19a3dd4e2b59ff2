using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyvatix.PanelSystem {
    [DisallowMultipleComponent]
    [AddComponentMenu("Cyvatix/PanelSystem/UiController")]
    public class UiController : MonoBehaviour {
        [SerializeField] private List<UiPage> m_pagesList = new List<UiPage>();
        private List<OpenPageInfo> m_openPagesList = new List<OpenPageInfo>();

        private static UiController instance = null;
        public static UiController Instance => instance;

        /// <summary>
        /// Открыть страницу с триггером - всеми панелями страницы.
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="trigger">Имя триггера для панелей</param>
        /// <param name="onAfterOpen">Событие по окончании анимаций всех панелей</param>
        public static void Open(string name, string trigger, System.Action onAfterOpen = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                // One trigger for every panel on the page. Duplicate panel names keep a single
                // entry.
                Dictionary<string, string> triggers = new Dictionary<string, string>();
                foreach (UiPanel panel in page.Panels) {
                    if (!triggers.Keys.Contains(panel.name)) {
                        triggers.Add(panel.name, trigger);
                    }
                }
                Instance.OpenPage(page, triggers, onAfterOpen);
            }
        }
        /// <summary>
        /// Открыть страницу с триггерами - панелями <seealso cref="UiPage.Panels"/> и их триггерами.
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="triggers">Имена панелей и триггеров</param>
        /// <param name="onAfterOpen">Событие по окончании анимаций всех панелей</param>
        public static void Open(string name, Dictionary<string, string> triggers, System.Action onAfterOpen = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                Instance.OpenPage(page, triggers, onAfterOpen);
            }
        }

        /// <summary>
        /// Открыть страницу с триггером и подложкой (содержит все панели страницы).
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="trigger">Имя триггера для панелей</param>
        /// <param name="onAfterOpen">Событие по окончании анимаций всех панелей</param>
        public static void OpenModal(string name, string trigger, System.Action onAfterOpen = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                Dictionary<string, string> triggers = new Dictionary<string, string>();
                foreach (UiPanel panel in page.Panels) {
                    if (!triggers.Keys.Contains(panel.name)) {
                        triggers.Add(panel.name, trigger);
                    }
                }
                Instance.OpenPage(page, triggers, onAfterOpen, true);
            }
        }
        /// <summary>
        /// Открыть страницу с триггерами - панелями <seealso cref="UiPage.Panels"/> и их триггерами и подложкой (содержит все панели страницы).
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="triggers">Имена панелей и триггеров</param>
        /// <param name="onAfterOpen">Событие по окончании анимаций всех панелей</param>
        public static void OpenModal(string name, Dictionary<string, string> triggers, System.Action onAfterOpen = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                Instance.OpenPage(page, triggers, onAfterOpen, true);
            }
        }

        /// <summary>
        /// Закрыть страницу
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="trigger">Имя триггера для панелей</param>
        /// <param name="onBeforeClose">Событие по окончании анимаций всех панелей</param>
        public static void Close(string name, string trigger, System.Action onBeforeClose = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                Dictionary<string, string> triggers = new Dictionary<string, string>();
                foreach (UiPanel panel in page.Panels) {
                    if (!triggers.Keys.Contains(panel.name)) {
                        triggers.Add(panel.name, trigger);
                    }
                }
                Instance.ClosePage(page, triggers, onBeforeClose);
            }
        }
        /// <summary>
        /// Закрыть страницу с триггерами
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <param name="triggers">Имена панелей и триггеров</param>
        /// <param name="onBeforeClose">Событие по окончании анимаций всех панелей</param>
        public static void Close(string name, Dictionary<string, string> triggers, System.Action onBeforeClose = null) {
            UiPage page = Instance.GetPage(name);
            if (page != null) {
                Instance.ClosePage(page, triggers, onBeforeClose);
            }
        }

        /// <summary>
        /// Открыта ли страница
        /// </summary>
        /// <param name="name">Имя страницы</param>
        public static bool IsOpen(string name) {
            UiPage page = Instance.GetPage(name);
            if (page is null) {
                return false;
            }
            return page.IsOpen;
        }
        /// <summary>
        /// Открывается ли страница
        /// </summary>
        /// <param name="name">Имя страницы</param>
        public static bool IsOpening(string name) {
            UiPage page = Instance.GetPage(name);
            if (page is null) {
                return false;
            }
            return page.IsOpening;
        }
        /// <summary>
        /// Закрывается ли страница
        /// </summary>
        /// <param name="name">Имя страницы</param>
        public static bool IsClosing(string name) {
            UiPage page = Instance.GetPage(name);
            if (page is null) {
                return false;
            }
            return page.IsClosing;
        }

        /// <summary>
        /// Проверяет валидность названия страницы
        /// </summary>
        /// <param name="name">Имя страницы</param>
        /// <returns>Валидное ли имя</returns>
        public bool CheckValidName(string name) {
            // Rejects an empty name and a name shared by more than one page; a name used by no
            // page passes.
            if (string.IsNullOrEmpty(name) || m_pagesList.Count(x => x.Name == name) > 1) {
                return false;
            } 
            return true;
        }

        private void Awake() {
            instance = this;
        }
        /// <summary>
        /// Open pages are identified by page name.
        /// </summary>
        private void DeleteFromOpens(UiPage page) {
            if(Instance.m_openPagesList.Any(x => x.Page.Name == page.Name)) {
                Instance.m_openPagesList.RemoveAll(x => x.Page.Name == page.Name);
            }
        }
        private void AddToOpens(UiPage page, bool isModal = false) {
            // A page already listed is not added twice, so its original modal flag is kept.
            if (!Instance.m_openPagesList.Any(x => x.Page.Name == page.Name)) {
                Instance.m_openPagesList.Add(new OpenPageInfo() { Page = page, IsModal = isModal });
            }
        }
        private void SetInteractiveOpenedPages(bool isActive) {
            // Made interactive again from the topmost modal page up: the pages beneath it stay blocked.
            foreach (var openedPage in m_openPagesList.Skip(isActive ? m_openPagesList.FindLastIndex(x => x.IsModal) : 0)) {
                foreach(UiPanel panel in openedPage.Page.Panels) {
                    panel.SetInteractive(isActive);
                }
            }
        }

        /// <summary>
        /// Pages that are already open are ignored.
        /// </summary>
        private void OpenPage(UiPage page, Dictionary<string, string> triggers, System.Action onAfterOpen = null, bool isModal = false) {
            if (!page.IsOpen) {
                if(isModal) {
                    // Existing pages are blocked before this page joins the list, so the new modal
                    // page itself stays interactive.
                    Instance.SetInteractiveOpenedPages(false);
                }

                Instance.AddToOpens(page, isModal);
                page.Open(triggers);
                StartCoroutine(Wait(true, page, onAfterOpen));
            }
        }
        private void ClosePage(UiPage page, Dictionary<string, string> triggers, System.Action onBeforeClose = null) {
            if (page.IsOpen) {
                // The modal flag is read before removal, because the entry is gone afterwards.
                OpenPageInfo openedPageInfo = Instance.m_openPagesList.FirstOrDefault(x => x.Page.Name == page.Name);
                // Removed before re-enabling, so the closing page is not re-enabled and the next
                // topmost modal is found.
                Instance.DeleteFromOpens(page);
                if (openedPageInfo != null && openedPageInfo.IsModal) {
                    Instance.SetInteractiveOpenedPages(true);
                }

                page.Close(triggers);
                StartCoroutine(Wait(false, page, onBeforeClose));
            }
        }
        private UiPage GetPage(string name) {
            return Instance.m_pagesList.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Polls each frame until the page reaches the expected state, then runs the action. After
        /// that, CanvasGroup alpha is forced to 1 when open and 0 when closed.
        /// </summary>
        private IEnumerator Wait(bool expectedState, UiPage page, System.Action action) {
            while (page.IsOpen != expectedState) {
                yield return null;
            }
            action?.Invoke();

            foreach (UiPanel uiPanel in page.Panels) {
                if (uiPanel.GetComponent<CanvasGroup>() != null) {
                    uiPanel.GetComponent<CanvasGroup>().alpha = expectedState ? 1 : 0;
                }
            }
        }
    }

    /// <summary>
    /// Open-list entry; IsModal decides which pages regain interaction when this page closes.
    /// </summary>
    internal class OpenPageInfo {
        public bool IsModal { get; set; }
        public UiPage Page { get; set; }
    }
}
