/*
 * Button handlers for the extras window. Each closes "PanelExtras", and three of them then ask
 * TransitionManager to load the concepts, soundtrack or guides screen.
 */
using UnityEngine;

public class UIPanelExtras : MonoBehaviour
{
	public void OnBtn_Close()
	{
		RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");
	}

	public void OnBtn_Concepts()
	{
		RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");

		GlobalSingletonBehaviour<TransitionManager>.I.LoadConceptsScreen(true);
	}

	public void OnBtn_Soundtracks()
	{
		RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");

		GlobalSingletonBehaviour<TransitionManager>.I.LoadSoundtrackScreen(true);
	}

	public void OnBtn_Guides()
	{
		RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");

		GlobalSingletonBehaviour<TransitionManager>.I.LoadGuidesScreen();
	}
}
