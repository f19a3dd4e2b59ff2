/*
 * A pooled firework spark. Init records its start position and starts a lifetime coroutine, and
 * Update sways it sideways and moves it along z every frame. When the lifetime ends, it returns
 * itself to the pool and posts OnFireworkBlownUp with the tips count. Init must be called on each
 * reuse because it resets the elapsed time and start position.
 */
using System;
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class SparkObject : MonoBehaviour
{
	public void Init(int tipsCount)
	{
		this.tipsCount = tipsCount;
		this.timeLifed = 0f;
		this._offset = new Vector3(0f, 0f, 80f);
		this.startPos = base.transform.position + this._offset;
		base.StartCoroutine(this.LifeChecker());
	}

	private IEnumerator LifeChecker()
	{
		this.PlayPlayRandomSfxBlowUp();
		yield return new WaitForSeconds(this.timeLife);
		// Run on EffectsManager so the delayed sound keeps going after this object is handed back
		// to the pool on the next line.
		LocalSingletonBehaviour<EffectsManager>.I.StartCoroutine(this.PlaySfxMoodUp());
		LocalSingletonBehaviour<ObjectPool>.I.FreeItem(base.gameObject);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnFireworkBlownUp", this.tipsCount);
		yield break;
	}

	private IEnumerator PlaySfxMoodUp()
	{
		yield return new WaitForSeconds(0.5f);
		// The mood-up sound plays only while some table is occupied.
		if (!LocalSingletonBehaviour<CustomerManager>.I.AreTablesEmpty())
		{
			SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_mood_up"), AudioManager.TypesAudioSource.Sfx, false);
		}
		yield break;
	}

	private void PlayPlayRandomSfxBlowUp()
	{
		// Random.Range with ints excludes the upper bound, so this picks firework01, firework02 or
		// firework03.
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("firework{0:00}", UnityEngine.Random.Range(1, 4))), AudioManager.TypesAudioSource.Sfx, false);
	}

	private void Update()
	{
		this.timeLifed += Time.deltaTime;
		float offsetX = this.Bobbing(this.x, this.y);
		// Keeps the start Y, adds the sway to the start X, and advances z by speedMove per second
		// from the current position.
		base.transform.position = new Vector3(this.startPos.x + offsetX, this.startPos.y, base.transform.position.z + this.speedMove * Time.deltaTime);
	}

	/// <summary>
	/// With x = 1 and y = 5, the offset swings between -5 and 5 and repeats every 2π seconds of
	/// lifetime.
	/// </summary>
	public float Bobbing(float x, float y)
	{
		return y * Mathf.Sin(x * this.timeLifed);
	}

	[SerializeField]
	private float timeLife = 1f;

	[SerializeField]
	private float speedMove = 5f;

	[SerializeField]
	private float x = 1f;

	[SerializeField]
	private float y = 5f;

	private float timeLifed;

	private Vector3 startPos;

	private Vector3 _offset;

	private int tipsCount;
}
