/*
 * Base behaviour for tutorial steps: Launch starts the step unless tips are disabled, subclasses
 * subscribe to NotificationCenter events through StartObserve, and StopTutorial tears everything
 * down. ObservedEvents records each subscription so that StopAllObserves can remove them together.
 * StopTutorial restores the LevelLoopManager play flags, re-enables scene objects and every
 * collider, posts OnTutorialEnd, and closes the hint panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialImplementation : MonoBehaviour, ITutorialImplementation {

	public bool IsWork { get; set; }
	protected List<string> ObservedEvents = new List<string>();
	private DataTutorialArrow dataTutorialArrow;
	public Collider[] colliders;

	public virtual void Launch() {
		if (GlobalSingletonBehaviour<UserData>.I.DisableTips) {
			StopTutorial();
			return;
		}

		IsWork = true;
	}

	public virtual void StartObserve(string nameObserve) {
		// Calls are ignored until Launch sets IsWork, so a stopped or disabled tutorial adds no
		// observers.
		if (!IsWork) { return; }

		NotificationCenter.DefaultCenter().AddObserver(this, nameObserve);
		ObservedEvents.Add(nameObserve);
	}

	public virtual void StopObserve(string nameObserve) {
		NotificationCenter.DefaultCenter().RemoveObserver(this, nameObserve);
	}

	public void StopAllObserves() {
		foreach (var observedEvent in ObservedEvents) {
			StopObserve(observedEvent);
		}
		// The list is cleared after the loop, not inside it, because changing a list while foreach
		// enumerates it throws.
		ObservedEvents.RemoveRange(0, ObservedEvents.Count);
	}

	protected virtual void EnableCollider(int index, bool enable)
	{ 
		// Every collider is disabled first; with enable true only the one at index is switched
		// back on, so that one stays active alone.
		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = false;		
		if (enable)
			colliders[index].enabled = true;
	}

	public virtual void StopTutorial() {
		IsWork = false;
		StopAllObserves();
		StopAllCoroutines();
		
		
		
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = true;


		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnTutorialEnd");
		// If the panel is still opening, the close waits in a coroutine until opening ends. If the
		// panel is fully open, it closes now; otherwise nothing is done. The coroutine starts
		// after StopAllCoroutines, so that call does not cancel it.
		if (!LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelHint")) {
			if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
				StartCoroutine(DelayClosePanelHint());
		}
		else {
			LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
		}
		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = true;
	}

	private IEnumerator DelayClosePanelHint() {
		while(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
			yield return null;
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
    }

    /// <summary>
    /// Отправляет событие поворота стрелки, используя базовые параметры. Необходим для сокращения записи
    /// </summary>
    /// <param name="nameObject">Имя объекта, над которым будет отображаться стрелка</param>
    /// <param name="offsetArrow">Self-descriptive</param>
    /// <param name="side">Self-descriptive</param>
    protected virtual void SendEventRotateArrow(string nameObject, float offsetArrow = -1f, SidesTutorialArrow side = SidesTutorialArrow.None)
    {
        // One DataTutorialArrow is reused for every call, so a receiver that keeps the reference
        // will see the values of later calls.
        if (dataTutorialArrow == null) {
			dataTutorialArrow = new DataTutorialArrow(nameObject, offsetArrow, side);
		} else {
			dataTutorialArrow.NameObject = nameObject;
			dataTutorialArrow.OffsetArrow = offsetArrow;
			dataTutorialArrow.SideArrow = side;
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "OnRotateArrow", dataTutorialArrow);
	}
}
