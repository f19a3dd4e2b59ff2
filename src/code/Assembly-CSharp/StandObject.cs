/*
 * Shows the pipes of a stand that match an upgrade level. It can optionally show closed-pipe
 * objects for the pipes not yet open, and it passes an extra cost to dispenser pipes.
 */
using System;
using UnityEngine;

public class StandObject : RootObject
{
	public void Init(int upgradeValue)
	{
		// In World04 the level is replaced by the pipe count, so every pipe opens.
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == (int)Worlds.World04)
		{
			upgradeValue = this.pipes.Length;
		}
		this.TurnOnPipe(upgradeValue);
		if (this.fastCounter)
		{
			this.fastCounter.Set(upgradeValue);
		}
	}

	private void TurnOnPipe(int number)
	{
		// With useClose, every pipe is first reset to closed. Without it, pipes that are already
		// shown stay on.
		if (this.useClose)
		{
			this.CloseAllPipes();
		}
		if (number.Equals(0))
		{
			return;
		}
		// Opens at most three pipes, counted from 1. Number 2 opens pipes[0] and pipes[1] and
		// hides closePipes[0] and closePipes[1].
		for (int i = 1; i < 4; i++)
		{
			if (i <= number)
			{
				if (this.useClose)
				{
					this.closePipes[i - 1].SetActive(false);
				}
				this.pipes[i - 1].SetActive(true);
			}
		}
	}

	private void CloseAllPipes()
	{
		int closeCount = this.closePipes.Length;
		int pipeCount = this.pipes.Length;
		for (int i = 0; i < closeCount; i++)
		{
			this.closePipes[i].SetActive(true);
		}
		for (int j = 0; j < pipeCount; j++)
		{
			this.pipes[j].SetActive(false);
		}
	}

	public void SetAdditionalCost(int value)
	{
		int count = this.pipes.Length;
		for (int i = 0; i < count; i++)
		{
			// Only pipes whose first MonoBehaviour implements IDispenserObject receive the cost.
			if (this.pipes[i].GetComponent<MonoBehaviour>() is IDispenserObject)
			{
				(this.pipes[i].GetComponent<MonoBehaviour>() as IDispenserObject).SetAdditionalCost(value);
			}
		}
	}

	/// <summary>
	/// number is 1-based.
	/// </summary>
	public GameObject GetPipe(int number)
	{
		return this.pipes[number - 1];
	}

	public GameObject Stand;

	[SerializeField]
	private GameObject[] closePipes;

	[SerializeField]
	private GameObject[] pipes;

	public FastCounter fastCounter;

	[SerializeField]
	private bool useClose = true;
}
