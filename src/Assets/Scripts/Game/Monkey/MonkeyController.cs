/*
 * Drives a monkey's eat and stand animations through coroutines, with flags that stay true while
 * each one runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonkeyController : MonoBehaviour
{
	private Animator animator;

	public bool IsEating { get; private set; }

	public bool IsStanding { get; private set; }

	// Включение/инициализация
	private void InitOnAwake()
	{
		animator = GetComponent<Animator>();
		IsEating = false;
		IsStanding = false;
	}

	protected void Awake()
	{
		InitOnAwake();
	}

	public void Eat()
	{
		StartCoroutine(Eating());
	}

	public void Stand()
	{
		StartCoroutine(Standing());
	}

	/// <summary>
	/// The configured eat duration is counted only from when the animator leaves the Idle state.
	/// </summary>
	private IEnumerator Eating()
	{
		IsEating = true;
		animator.SetBool("Work", true);
		while (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) yield return null;
		yield return new WaitForSeconds(
			Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Monkey", "EatDuration")));
		animator.SetBool("Work", false);
		IsEating = false;
	}

	/// <summary>
	/// IsStanding stays true until the Work state ends; if Work is not playing, it is cleared
	/// within the same call.
	/// </summary>
	private IEnumerator Standing()
	{
		IsStanding = true;
		while (animator.GetCurrentAnimatorStateInfo(0).IsName("Work")) yield return null;
		IsStanding = false;
	}
}
