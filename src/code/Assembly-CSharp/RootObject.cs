/*
 * Base for scene objects that place themselves at start and map numeric values to animation view
 * ids. Start calls Sort, which rewrites the Y position from a z value plus zOffset, and subclasses
 * can override either method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RootObject : MonoBehaviour
{
	protected virtual void Start()
	{
		this.Sort();
	}

	public virtual void Sort()
	{
		if (this.pivotSort != null)
		{
			// Uses the pivot object's z when one is set, so this object sorts by another object's
			// depth. The x and z of this transform are kept.
			base.transform.position = new Vector3(base.transform.position.x, Utils.SortSprite(this.pivotSort.transform.position.z) + this.zOffset, base.transform.position.z);
			return;
		}
		base.transform.position = new Vector3(base.transform.position.x, Utils.SortSprite(base.transform.position.z) + this.zOffset, base.transform.position.z);
	}

	/// <summary>
	/// Returns the 1-based index of the first match, or 0 when there is none. With viewValues [5,
	/// 7], value 7 gives 2 and value 9 gives 0.
	/// </summary>
	protected int GetViewID(int value)
	{
		for (int i = 0; i < this.viewValues.Count; i++)
		{
			if (value == this.viewValues[i])
			{
				return i + 1;
			}
		}
		return 0;
	}

	[SerializeField]
	protected GameObject pivotSort;

	public float zOffset;

	[SerializeField]
	protected Animator anim;

	[SerializeField]
	protected List<int> viewValues;
}
