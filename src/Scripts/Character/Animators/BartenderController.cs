/*
 * Drives the bartender's Animator from notifications. When cooking starts at the bar, it sets the
 * CookingLeft and CookingRight bools from the order type and, for desserts, from whether the
 * ingredient value is listed in ingredientLeft. When the orders queue empties, both bools are
 * cleared. Start registers both observers and begins a coroutine that picks a random idle variant
 * every 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BartenderController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;

    private SpriteRenderer _bartenderSprite;
    private Vector3 _basePosition;

    /// <summary>
    /// Ingredient values that make a dessert order play the left-side cooking animation; any other
    /// dessert ingredient plays the right side.
    /// </summary>
    public List<int> ingredientLeft;

    // Use this for initialization
    void Start()
    {
        _basePosition = GetComponent<Transform>().position;

        // The names passed here match the handler methods below.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnBarStartCooking");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrdersQueueEmpty");

        StartCoroutine(ChangeIdleAnim());
    }

    private void OnBarStartCooking(Notification notification)
    {
        // The notification data is expected to be a BarOrder; with any other data the as-cast
        // yields null and reading OrderType throws.
        OrderType typeOfOrder = (notification.data as BarOrder).OrderType;
        Ingredient ingredient = (notification.data as BarOrder).Ingredient;
        Debug.Log("Bar input " + ingredient.Value);

        // Order types other than BaseOrder and Dessert leave both cooking bools as they were.
        switch (typeOfOrder)
        {
            case OrderType.BaseOrder:
                anim.SetBool("CookingLeft", true);
                anim.SetBool("CookingRight", false);
                break;

            case OrderType.Dessert:

                // Example: with ingredientLeft holding 3, a dessert whose ingredient value is 3
                // sets CookingLeft, while a value of 5 sets CookingRight.
                if (ingredientLeft.Contains(ingredient.Value))
                {
                    anim.SetBool("CookingRight", false);
                    anim.SetBool("CookingLeft", true);
                }
                else
                {
                    anim.SetBool("CookingRight", true);
                    anim.SetBool("CookingLeft", false);
                }

                break;
        }
    }

    private void OnOrdersQueueEmpty(Notification notification)
    {
        anim.SetBool("CookingLeft", false);
        anim.SetBool("CookingRight", false);
    }

    IEnumerator ChangeIdleAnim()
    {
        while(true)
        {
            // The integer overload of Random.Range excludes its upper bound, so RandomIdle is 0, 1
            // or 2.
            anim.SetInteger("RandomIdle", Random.Range(0, 3));

            yield return new WaitForSeconds(2f);
        }
    }
}
