/*
 * A bin that gives one fixed ingredient per click. Awake builds it from ingredientValue with an
 * added cost read from config key NameObject_upgradeValue and sets the animator view type;
 * Processing posts it to the inventory and SuccessfulCallback plays Work.
 */
using UnityEngine;

public class FruitbinObject : InteractiveObject, INotificationCallback
{
	[SerializeField]
	private int ingredientValue;

	[SerializeField]
	private int upgradeValue = 1;

	private Ingredient ingredient;

	protected override void Awake()
	{
		ingredient = GameConst.GetIngredientWithValue(ingredientValue);
		ingredient.SetAddedCost(System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(NameObject + "_" + upgradeValue, "AdditionalCost")));
		if (anim == null)
		{
			anim = GetComponent<Animator>();
		}
		if (anim)
		{
			anim.gameObject.SetActive(value: true);
			anim.SetInteger("type", GetViewID(ingredientValue));
		}
		// base.Awake runs last, after the ingredient and animator are set up.
		base.Awake();
	}

	protected override System.Collections.IEnumerator Processing()
	{
		if (!CanClick)
		{
			CleanAllPointers();
			yield break;
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", ingredient);
		yield return null;
		CleanPointer();
	}

	public void SuccessfulCallback()
	{
		if (anim != null)
		{
			anim.SetTrigger("Work");
		}
	}

	public void FailedCallback()
	{
	}

	protected override void OnRotateArrow(Notification notification)
	{
		base.OnRotateArrow(notification);
	}
}
