/*
 * A trash bin the player clicks to empty the inventory. On success it plays a sound and runs its
 * arrive animation once.
 */
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class TrashbinObject : InteractiveObject, INotificationCallback
{
	public void FailedCallback()
	{
	}

	public void SuccessfulCallback()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("trashbin"), AudioManager.TypesAudioSource.Sfx, false);
		if (this.anim != null)
		{
			// Setting this to true enters Arrive. AnimationHandler resets it after the state
			// finishes so the animation does not repeat.
			this.anim.SetBool("IsArrive", true);
			base.StartCoroutine(this.AnimationHandler());
		}
	}

	private IEnumerator AnimationHandler()
	{
		// Waits a frame so the animator has entered Arrive before polling; otherwise the loop
		// could end at once.
		yield return new WaitForEndOfFrame();
		while (this.anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
		{
			yield return null;
		}
		this.anim.SetBool("IsArrive", false);
		yield break;
	}

	protected override IEnumerator Processing()
	{
		// When clicking is not allowed, all pointers are cleared and nothing is posted.
		if (!this.CanClick)
		{
			this.CleanAllPointers();
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ClearInventory");
			// The pointer is cleared one frame after ClearInventory is posted.
			yield return null;
			this.CleanPointer();
		}
		yield break;
	}
}
