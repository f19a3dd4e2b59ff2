/*
 * Groups UI panels into a page and tracks whether the page is opening, open or closing. Open and
 * Close start a coroutine on UiController.Instance that waits until the expected number of panels
 * report shown or hidden, then fire each named panel's animation trigger. When opening completes,
 * the page snapshots each panel's CanvasGroup state into m_panelsInfoList, which
 * SetPreviousStatePanels can later restore.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyvatix.PanelSystem {
    [System.Serializable]
    public class UiPage {
        public string Name;
        [SerializeField] private UiPanelInfo[] m_panelsInfoList;
        private IList<string> m_panelsNameList = new List<string>();
        public bool IsOpen { get; set; }
        public bool IsOpening { get; set; }
        public bool IsClosing { get; set; }

        /// <summary>
        /// Все панели страницы
        /// </summary>
        public UiPanel[] Panels {
            // Built afresh from the serialized info list on each read, so Panels and the info
            // entries keep the same order.
            get {
                return m_panelsInfoList.Select(x => x.Panel).ToArray();
            }
        }

        public void UpdateInfoPanels() {
            IEnumerable<UiPanel> items = Panels;

            // Panels is read into its own array before the field is replaced, so the loop still
            // walks the old panels.
            m_panelsInfoList = new UiPanelInfo[items.Count()];
            int arrIndex = 0;
            foreach (UiPanel panel in items) {
                UiPanelInfo filled = FillPanelInfo(panel);
                m_panelsInfoList[arrIndex] = filled;
                arrIndex++;
            }
        }
        public void SetPreviousStatePanels() {
            foreach (UiPanel l_panel in Panels) {
                // Matching is by game object name, so panels that share a name all take the first
                // matching entry's values.
                UiPanelInfo panelInfo = m_panelsInfoList.FirstOrDefault(x => x.Panel.name == l_panel.name);
                if (panelInfo != null) {
                    l_panel.CanvasGroup.interactable = panelInfo.PreviousValueIntrectable;
                    l_panel.CanvasGroup.blocksRaycasts = panelInfo.PreviousValueBlocksRaycasts;
                }
            }
        }

        public void Open(Dictionary<string, string> triggers) {
            // The target count is every panel already shown plus every triggered one; with one of
            // three panels shown and triggers for the other two, the page waits for all three. The
            // coroutine starts before the Show calls, and a trigger naming no panel is skipped.
            UiController.Instance.StartCoroutine(WaitAllShowing(Panels.Count(x => x.IsShowed || triggers.ContainsKey(x.name))));
            foreach (KeyValuePair<string, string> l_trigger in triggers) {
                UiPanel panel = Panels.FirstOrDefault(x => x.name == l_trigger.Key);
                if (panel != null) {
                    panel.Show(l_trigger.Value);
                }
            }
        }
        public void Close(Dictionary<string, string> triggers) {
            // && binds tighter than ||, so the target counts panels already hidden plus triggered
            // panels whose names are not in m_panelsNameList.
            UiController.Instance.StartCoroutine(WaitAllUnshowing(
                Panels.Count(x => !x.IsShowed || triggers.ContainsKey(x.name) && m_panelsNameList.FirstOrDefault(y => y == x.name) == null)));

            foreach (KeyValuePair<string, string> l_trigger in triggers) {
                UiPanel l_panel = Panels.FirstOrDefault(x => x.name == l_trigger.Key);
                if (l_panel == null) {
                    continue;
                }
                // A triggered panel named in m_panelsNameList that also has an info entry is only
                // removed from that list, not hidden.
                if (m_panelsNameList.Contains(l_panel.name)) {
                    if (m_panelsInfoList.FirstOrDefault(x => x.Panel.name == l_panel.name) != null) {
                        m_panelsNameList.Remove(l_panel.name);
                    }
                    else {
                        l_panel.Hide(l_trigger.Value);
                    }
                }
                else {
                    l_panel.Hide(l_trigger.Value);
                }
            }
        }

        private UiPanelInfo FillPanelInfo(UiPanel panel) {
            UiPanelInfo result = new UiPanelInfo();
            result.Panel = panel;
            if (panel.CanvasGroup != null) {
                result.PreviousValueBlocksRaycasts = panel.CanvasGroup.blocksRaycasts;
                result.PreviousValueIntrectable = panel.CanvasGroup.interactable;
            }
            result.IsOpen = panel.IsShowed;

            return result;
        }

        private IEnumerator WaitAllShowing(int countPanels) {
            IsOpening = true;

            while (Panels.Count(x => x.IsShowed) != countPanels)
                yield return null;

            // The snapshot is taken once every expected panel is shown, so it records their opened
            // CanvasGroup state.
            UpdateInfoPanels();

            IsOpen = true;
            IsOpening = false;
        }
        private IEnumerator WaitAllUnshowing(int countPanels) {
            IsClosing = true;

            while (Panels.Count(x => x.IsShowed == false) != countPanels)
                yield return null;

            IsOpen = false;
            IsClosing = false;
        }
    }

    [System.Serializable]
    public class UiPanelInfo {
        public UiPanel Panel;
        public bool IsOpen;
        public bool PreviousValueIntrectable;
        public bool PreviousValueBlocksRaycasts;
    }
}
