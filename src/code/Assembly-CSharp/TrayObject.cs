/*
 * A tray that holds one ingredient, shows it as a sprite and an animator view, and trades items
 * with the inventory when clicked. Each Init posts OnTrayIngredient with the tray, the ingredient
 * and the tray kind. SuccessfulCallback empties the tray, plays its Work trigger and, if a
 * callback was given, posts that stored notification name. A null currentIngredient means the tray
 * is free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class TrayObject : InteractiveObject, INotificationCallback
{
	public Ingredient CurrentIngredient
	{
		get
		{
			return this.currentIngredient;
		}
	}

	/// <summary>
	/// The bar-tray form clears any stored callback, so emptying the tray posts nothing extra.
	/// </summary>
	public void Init(Ingredient ingredient)
	{
		this.currentIngredient = ingredient;
		if (this.showIngredient)
		{
			this.ingredientSprite.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient);
		}
		if (this.anim)
		{
			// The animator type is the ingredient's 1-based position in viewValues, or 0 when it
			// has no view.
			this.anim.SetInteger("type", this.GetViewID(this.currentIngredient.Value));
		}
		this.callback = string.Empty;
		NotificationCenter.DefaultCenter().PostNotification(this, "OnTrayIngredient", new TrayIngridient(this, ingredient, TrayIngridientType.barTray));
	}

	/// <summary>
	/// The juicer-tray form stores a callback name that is posted when the tray is later emptied
	/// through SuccessfulCallback.
	/// </summary>
	public void Init(Ingredient ingredient, string callback)
	{
		this.currentIngredient = ingredient;
		if (this.showIngredient)
		{
			this.ingredientSprite.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient);
		}
		if (this.anim)
		{
			this.anim.SetInteger("type", this.GetViewID(this.currentIngredient.Value));
		}
		this.callback = callback;
		NotificationCenter.DefaultCenter().PostNotification(this, "OnTrayIngredient", new TrayIngridient(this, ingredient, TrayIngridientType.JuicerTray));
	}

	public bool IsFree()
	{
		return this.currentIngredient == null;
	}

	/// <summary>
	/// Empties the tray without the Work trigger, animator reset or callback that
	/// SuccessfulCallback performs.
	/// </summary>
	public void RobotTakeJuice()
	{
		this.currentIngredient = null;
		this.ingredientSprite.sprite = null;
		// With a blender, its ready flag is cleared and this tray's BoxCollider is disabled.
		if (this.blender)
		{
			this.blender.Anim.SetBool("ready", false);
			base.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void RobotPutDish(Ingredient robotIngredient)
	{
		this.Init(robotIngredient);
	}

	protected override IEnumerator Processing()
	{
		if (!this.CanClick)
		{
			this.CleanAllPointers();
		}
		else
		{
			// A tray that cannot combine hands its ingredient to the inventory and announces that
			// the tray is clear.
			if (!this.canCombine)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", this.currentIngredient);
				NotificationCenter.DefaultCenter().PostNotification(this, "OnTrayClear", this);
			}
			else if (this.currentIngredient == null)
			{
				// An empty combining tray takes a matching item from the inventory only if canPut
				// is set. It then returns without the one-frame wait.
				if (this.canPut)
				{
					Ingredient item = LocalSingletonBehaviour<InventoryManager>.I.GetItem(this.requiredValues, 100, -1);
					if (item != null)
					{
						NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", item);
						this.Init(item);
					}
				}
				this.CleanPointer();
				yield break;
			}
			else if (LocalSingletonBehaviour<InventoryManager>.I.Contains(GameConst.GetRequiredValuesWithID(this.currentIngredient.Value)))
			{
				// When the inventory holds an item that combines with the tray's ingredient, the
				// picked item and the tray's ingredient are posted together for the inventory to
				// update. Otherwise, the tray's ingredient is offered to the inventory.
				Ingredient pickedItem = LocalSingletonBehaviour<InventoryManager>.I.GetItem(GameConst.GetRequiredValuesWithID(this.currentIngredient.Value), this.currentIngredient.Value, this.removeValues);
				NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory", new Ingredient[]
				{
					pickedItem,
					this.currentIngredient
				});
			}
			else
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", this.currentIngredient);
			}
			// The pointer is cleared one frame after the notification is posted.
			yield return null;
			this.CleanPointer();
		}
		yield break;
	}

	public void SuccessfulCallback()
	{
		this.currentIngredient = null;
		this.ingredientSprite.sprite = null;
		if (this.blender)
		{
			this.blender.Anim.SetBool("ready", false);
			base.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		if (this.anim != null)
		{
			// Work fires only if a view was showing, that is, when type was above 0.
			if (this.anim.GetInteger("type") > 0)
			{
				this.anim.SetTrigger("Work");
			}
			this.anim.SetInteger("type", 0);
		}
		// The callback is set only by the juicer Init; the bar Init and an empty string skip this
		// step.
		if (!string.IsNullOrEmpty(this.callback))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, this.callback);
		}
	}

	public void FailedCallback()
	{
	}

	[SerializeField]
	private bool showIngredient = true;

	[SerializeField]
	private SpriteRenderer ingredientSprite;

	[SerializeField]
	private bool canCombine;

	[SerializeField]
	private bool canPut;

	[SerializeField]
	private List<int> removeValues;

	private Ingredient currentIngredient;

	[SerializeField]
	private BlenderObject blender;

	private string callback;
}
