/*
 * Station that turns a held inventory item into a cooked version. Awake builds its own "Cooked"
 * ingredient from the serialized addedValue and spriteId, and SetAdditionalCost can raise that
 * ingredient's cost later. On click, Processing asks the InventoryManager for a matching item and
 * combines it with the cooked ingredient. It then posts notifications that take the original out
 * of inventory and put the combination in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CookingObject : InteractiveObject, INotificationCallback, IDispenserObject
{
    [SerializeField]
    protected int addedValue;
    [SerializeField]
    protected string spriteId;

    protected Ingredient required;
    protected Ingredient added;

    protected override void Awake()
    {
        this.added = new Ingredient("Cooked", this.addedValue, this.spriteId, false);

        if (this.anim == null)
        {
            this.anim = this.GetComponent<Animator>();
        }

        if (this.anim)
        {
            // The animator's "type" picks the visual variant from addedValue.
            this.anim.SetInteger("type", this.GetViewID(this.addedValue));
        }

        DoAwake();
    }

    public void SetAdditionalCost(int value)
    {
        // Building the ingredient here too lets this work when it is called before Awake.
        if (this.added == null)
        {
            this.added = new Ingredient("Cooked", this.addedValue, this.spriteId, false);
        }

        this.added.SetAddedCost(value);

        if (this.anim)
        {
            this.anim.SetInteger("type", this.GetViewID(this.addedValue));
        }
    }

    protected override IEnumerator Processing()
    {
        if (!this.CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        // The lookup uses both requiredValues and the cooked ingredient's value. A null result
        // means nothing suitable is held, so the click only clears pointers.
        this.required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(this.requiredValues, this.added.Value, -1);

        if (required == null)
        {
            CleanAllPointers();
            yield break;
        }

        // The combination comes from Ingredient's + operator.
        var combo = this.required + this.added;

        // The removal is posted before the addition, so the original is taken out first.
        NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", this.required);
        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", combo);

        // Waits one frame before clearing the pointer.
        yield return null;

        CleanPointer();
    }

    public virtual void SuccessfulCallback()
    {
        if (this.anim != null)
        {
            this.anim.SetTrigger("Work");
        }
    }

    public virtual void FailedCallback()
    {
    }
}
