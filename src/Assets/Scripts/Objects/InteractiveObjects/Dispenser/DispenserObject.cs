/*
 * Station that hands out one fixed ingredient, resolved from ingredientValue in Awake. If
 * canCombine is off, or the InventoryManager's Contains(requiredValues) is false, a click just
 * posts AddToInventory with that ingredient. Otherwise it fetches the matching held item and posts
 * UpdateInventory with both. SetAdditionalCost raises the ingredient's cost and works even before
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DispenserObject : InteractiveObject, INotificationCallback, IDispenserObject
{
    [SerializeField]
    private int ingredientValue;
    [SerializeField]
    private bool canCombine;
    [SerializeField]
    private List<int> removeValues;

    private Ingredient ingredient;
    protected Ingredient required;

    protected override void Awake()
    {
        this.ingredient = GameConst.GetIngredientWithValue(this.ingredientValue);
        if (this.anim)
        {
            // The animator's "type" shows the variant for ingredientValue.
            this.anim.SetInteger("type", this.GetViewID(this.ingredientValue));
        }

        base.Awake();
    }

    public void SetAdditionalCost(int value)
    {
        if (this.ingredient == null)
        {
            // The ingredient is resolved lazily so calls made before Awake still find it.
            this.ingredient = GameConst.GetIngredientWithValue(this.ingredientValue);
        }

        if (this.anim)
        {
            this.anim.SetInteger("type", this.GetViewID(this.ingredientValue));
        }

        this.ingredient.SetAddedCost(value);
    }

    protected override IEnumerator Processing()
    {
        if (!this.CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        if (!this.canCombine)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", this.ingredient);
        }
        else if (LocalSingletonBehaviour<InventoryManager>.I.Contains(this.requiredValues))
        {
            // removeValues is passed to the inventory lookup along with the dispensed value.
            this.required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(this.requiredValues, this.ingredientValue, this.removeValues);
            // The array order is fixed: the held item first, then the dispensed ingredient.
            NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory", new Ingredient[] { this.required, this.ingredient });
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", this.ingredient);
        }

        yield return null;

        CleanPointer();
    }

    public void SuccessfulCallback()
    {
        if (this.anim != null)
        {
            this.anim.SetTrigger("Work");
        }
    }

    public void FailedCallback()
    {
    }
}
