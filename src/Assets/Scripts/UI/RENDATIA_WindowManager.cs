/*
 * Finds windows by object name through a cache and switches them on or off at once. Within this
 * class, State sits at Opening or Closing only around the first callback. The query methods read
 * the same cache and State. Opening also reorders the window among its siblings by Priority.
 */
using System;
using System.Collections.Generic;
using HGL;
using UnityEngine;

namespace RENDATIA
{
	// Opens and closes the scene's windows (objects with an HGL_BaseWindow, found by name, also while inactive).
	// Windows open and close at once; the flags keep the callers' forms: modal, instantly, hideOthers.
	public class RENDATIA_WindowManager : LocalSingletonBehaviour<RENDATIA_WindowManager>
	{
		private readonly Dictionary<string, HGL_BaseWindow> windows = new Dictionary<string, HGL_BaseWindow>();

		public GameObject GetWindow(string name)
		{
			HGL_BaseWindow window = FindWindow(name);
			return window != null ? window.gameObject : null;
		}

		public void OpenWindow(Action onOpened, Action onOpening, string name, bool modal = false, bool instantly = false, bool hideOthers = false)
		{
			// Passes the window's stored Priority, so the short form keeps it.
			OpenWindow(onOpened, onOpening, name, modal, instantly, hideOthers, FindWindow(name).Priority);
		}

		public void OpenWindow(Action onOpened, Action onOpening, string name, bool modal, bool instantly, bool hideOthers, int priority)
		{
			HGL_BaseWindow window = FindWindow(name);
			window.Priority = priority;
			window.State = HGL_BaseWindow.States.Opening;
			if (onOpening != null)
			{
				onOpening();
			}
			window.gameObject.SetActive(true);
			BringToFront(window);
			// Idle is set before onOpened, so IsOpen already holds inside that callback.
			window.State = HGL_BaseWindow.States.Idle;
			if (onOpened != null)
			{
				onOpened();
			}
		}

		public void CloseWindow(Action onClosed, Action onClosing, string name, bool modal = false, bool instantly = false)
		{
			HGL_BaseWindow window = FindWindow(name);
			window.State = HGL_BaseWindow.States.Closing;
			if (onClosing != null)
			{
				onClosing();
			}
			// onClosing ran while the object was still active; onClosed runs once it is inactive
			// and Idle.
			window.gameObject.SetActive(false);
			window.State = HGL_BaseWindow.States.Idle;
			if (onClosed != null)
			{
				onClosed();
			}
		}

		public bool IsOpen(string name)
		{
			HGL_BaseWindow window = FindWindow(name);
			return window != null && window.gameObject.activeSelf && window.State == HGL_BaseWindow.States.Idle;
		}

		public bool IsOpening(string name)
		{
			HGL_BaseWindow window = FindWindow(name);
			return window != null && window.State == HGL_BaseWindow.States.Opening;
		}

		public bool IsClosing(string name)
		{
			HGL_BaseWindow window = FindWindow(name);
			return window != null && window.State == HGL_BaseWindow.States.Closing;
		}

		public bool IsOpenOrOpening(string name)
		{
			return IsOpen(name) || IsOpening(name);
		}

		private HGL_BaseWindow FindWindow(string name)
		{
			HGL_BaseWindow window;
			// A cached entry that Unity reports as null, because it was destroyed or never found,
			// triggers a fresh scene search.
			if (!windows.TryGetValue(name, out window) || window == null)
			{
				// Inactive objects are included; when names repeat, the first one returned wins.
				window = Array.Find(FindObjectsOfType<HGL_BaseWindow>(true), found => found.name == name);
				windows[name] = window;
			}
			return window;
		}

		// The window goes in front of its siblings, but stays behind the open windows of a higher priority.
		private static void BringToFront(HGL_BaseWindow window)
		{
			Transform parent = window.transform.parent;
			window.transform.SetAsLastSibling();
			int index = parent.childCount - 1;
			// Walks down from just below the window, skipping inactive and non-window siblings,
			// and stops at the first window of equal or lower priority. Example: A(2), B(5), then
			// W(3) moved last; B lifts the index to 1, A stops the walk, and the order becomes A,
			// W, B.
			for (int i = parent.childCount - 2; i >= 0; i--)
			{
				HGL_BaseWindow other = parent.GetChild(i).GetComponent<HGL_BaseWindow>();
				if (other == null || !other.gameObject.activeSelf)
				{
					continue;
				}
				if (other.Priority <= window.Priority)
				{
					break;
				}
				index = i;
			}
			window.transform.SetSiblingIndex(index);
		}
	}
}
