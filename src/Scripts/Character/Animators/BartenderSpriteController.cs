/*
 * Animates and moves the bartender sprite in response to bar notifications. When cooking starts, a
 * base order plays the left cooking animation and shifts the sprite 60 units left of its start
 * position. A dessert plays the right animation, shifts 60 units right and mirrors the sprite.
 * When the orders queue empties, the cooking bools are cleared and the sprite returns to its start
 * position. A coroutine also picks a random idle variant every 2 seconds.
 */
using System.Collections;
using UnityEngine;

public class BartenderSpriteController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;

    private SpriteRenderer _bartenderSprite;
    /// <summary>
    /// Position captured in Start; every left or right offset and the reset are measured from it,
    /// so the shifts never add up.
    /// </summary>
    private Vector3 _basePosition;

    // Use this for initialization
    void Start()
    {
        _basePosition = GetComponent<Transform>().position;
        _bartenderSprite = GetComponent<SpriteRenderer>();

        NotificationCenter.DefaultCenter().AddObserver(this, "OnBarStartCooking");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrdersQueueEmpty");

        StartCoroutine(ChangeIdleAnim());
    }

    private void OnBarStartCooking(Notification notification)
    {
        // Data must be a BarOrder, otherwise the as-cast gives null and this line throws.
        OrderType typeOfOrder = (notification.data as BarOrder).OrderType;

        switch (typeOfOrder)
        {
            case OrderType.BaseOrder:
                anim.SetBool("CookingLeft", true);
                anim.SetBool("CookingRight", false);
                // Example: with a base x of 100, a base order moves the sprite to x 40, and a
                // dessert moves it to 160.
                transform.position = new Vector3(_basePosition.x - 60f, _basePosition.y, _basePosition.z);
                _bartenderSprite.flipX = false;
                break;

            case OrderType.Dessert:
                anim.SetBool("CookingRight", true);
                anim.SetBool("CookingLeft", false);
                transform.position = new Vector3(_basePosition.x + 60f, _basePosition.y, _basePosition.z);
                // Mirrors the sprite so that it faces the right-hand station; the base-order
                // branch undoes this.
                _bartenderSprite.flipX = true;
                break;
        }
    }

    private void OnOrdersQueueEmpty(Notification notification)
    {
        anim.SetBool("CookingLeft", false);
        anim.SetBool("CookingRight", false);
        // flipX is left as it was, so after a dessert the idle sprite stays mirrored until the
        // next base order.
        transform.position = new Vector3(_basePosition.x, _basePosition.y, _basePosition.z);
    }

    IEnumerator ChangeIdleAnim()
    {
        while(true)
        {
            // Integer Random.Range excludes the maximum, so RandomIdle takes 0, 1 or 2.
            anim.SetInteger("RandomIdle", Random.Range(0, 3));

            yield return new WaitForSeconds(2f);
        }
    }
}
