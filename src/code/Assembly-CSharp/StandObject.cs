using System;
using UnityEngine;

public class StandObject : RootObject
{
	public void Init(int UpgradeValue)
	{
		if (GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld() == 4)
		{
			UpgradeValue = this.pipes.Length;
		}
		this.TurnOnPipe(UpgradeValue);
		if (this.fastCounter)
		{
			this.fastCounter.Set(UpgradeValue);
		}
	}

	private void TurnOnPipe(int number)
	{
		if (this.useClose)
		{
			this.CloseAllPipes();
		}
		if (number.Equals(0))
		{
			return;
		}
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
		int num = this.closePipes.Length;
		int num2 = this.pipes.Length;
		for (int i = 0; i < num; i++)
		{
			this.closePipes[i].SetActive(true);
		}
		for (int j = 0; j < num2; j++)
		{
			this.pipes[j].SetActive(false);
		}
	}

	public void SetAdditionalCost(int value)
	{
		int num = this.pipes.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.pipes[i].GetComponent<MonoBehaviour>() is IDispenserObject)
			{
				(this.pipes[i].GetComponent<MonoBehaviour>() as IDispenserObject).SetAdditionalCost(value);
			}
		}
	}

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
