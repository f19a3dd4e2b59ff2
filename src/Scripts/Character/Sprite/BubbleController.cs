/*
 * Shows a customer's speech bubble, holding up to three order icons, a snapshot dish, a cash
 * bubble or a displeased face, and fades it in and out. Show first calls Clean, which stops every
 * coroutine and hides all the icon objects. It then enables the icons that the Type calls for and
 * starts a fade-in. Each fade is a stored IEnumerator that stops the other three fades when it
 * begins. When it finishes, it replaces its own field with a fresh iterator so that it can be
 * started again. Hide and HideCash fade out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleController : MonoBehaviour
{
    /// <summary>
    /// Selects which icons Show enables. One, Two and Three read that many entries of the orders
    /// list; None, Snapshot, Cash, FrowningFaceSix and Critic do not read it.
    /// </summary>
    public enum Type { None, One, Two, Three, Snapshot, Cash, FrowningFaceSix, Critic }

    [SerializeField]
    private Sprite angryBubbleSprite;
    [SerializeField]
    private Sprite neutralBubbleSprite;
    [SerializeField]
    private Sprite snapshotBubbleSprite;

    [SerializeField]
    private SpriteRenderer bubbleSprite;
    [SerializeField]
    private SpriteRenderer orderSprite;

    [SerializeField]
    private SpriteRenderer secondOrderBubble;
    [SerializeField]
    private SpriteRenderer secondOrderSprite;

    [SerializeField]
    private SpriteRenderer thirdOrderBubble;
    [SerializeField]
    private SpriteRenderer thirdOrderSprite;

    [SerializeField]
    private GameObject blinkBubble;

    [SerializeField]
    private GameObject cashBubble;
    private SpriteRenderer cashBubleSprite;
    private SpriteRenderer cashSprite;

    /// <summary>
    /// Every SpriteRenderer on this object and its children, this object's own renderer included;
    /// Showing and Hiding set the same color on each of them.
    /// </summary>
    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    /// <summary>
    /// Iterator instances are kept, not just started, so that StopCoroutine can be given the same
    /// instance and a finished fade can be swapped for a new one.
    /// </summary>
    private IEnumerator showing;
    private IEnumerator showingCash;
    private IEnumerator hiding;
    private IEnumerator hidingCash;

    private void Awake()
    {
        showing = Showing(2.5f);
        showingCash = ShowCashBubble(2.5f);
        hiding = Hiding(2.5f);
        hidingCash = HideCashBubble(2.5f);

        // Replaces any Inspector value with this object's own renderer and makes it fully
        // transparent, so the first Show fades in from alpha 0.
        bubbleSprite = GetComponent<SpriteRenderer>();
        bubbleSprite.color = new Color(1, 1, 1, 0);

        sprites.AddRange(GetComponentsInChildren<SpriteRenderer>());

        cashBubleSprite = cashBubble.GetComponent<SpriteRenderer>();
        cashSprite = cashBubble.transform.GetChild(0).GetComponent<SpriteRenderer>();

        // Hides every icon object at startup, which leaves only the transparent bubble.
        Clean();
    }

    public void Show(List<ClientOrder> orders, Type type)
    {
        // Clears the previous content first, so that icons from an earlier call with more orders
        // do not remain visible.
        Clean();

        switch (type)
        {
            case Type.None:
                EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("menu"));
                break;

            case Type.One:
                EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                // Particular ingredient sprite ids also notify a tutorial component, but only when
                // one exists in the scene.
                if (orders[0].ingredient.SpriteId == "Fruit01+Juice")
                {
                    var tutorial = FindObjectOfType<TutorialImplementation07>();
                    if (tutorial != null)
                        tutorial.ShowJuicer();
                }
                if (orders[0].ingredient.SpriteId == "Fruit02+Juice+Ice")
                {
                    var tutorial = FindObjectOfType<TutorialImplementation4>();
                    if (tutorial != null)
                        tutorial.OnClientAppear();
                }
                break;

            case Type.Two:
                EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                EnableSecondOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[1].ingredient));
                break;

            case Type.Three:
                EnableFirstOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[0].ingredient));
                EnableSecondOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[1].ingredient));
                EnableThirdOrder(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(orders[2].ingredient));
                break;

            case Type.Snapshot:
                EnableSnapshotOrder(GetSpecialDishSprite());
                break;

            case Type.Cash:
                // The cash case returns before the main fade-in, so the main bubble stays
                // transparent and only the cash bubble fades in.
                bubbleSprite.color = new Color(1, 1, 1, 0);
                cashBubble.SetActive(true);
                StartCoroutine(showingCash);
                return;

            case Type.FrowningFaceSix:
                EnableFirstOrder(LoadSpriteFrowningFace("Sprites/Ingredients/FrowningFace"));
                break;
            case Type.Critic:
                EnableFirstOrder(LoadSpriteFrowningFace("Sprites/Ingredients/Displeased")); 
                break;
        }

        StartCoroutine(showing);
    }

    /// <summary>
    /// Loads from a Resources folder path; Resources.Load returns null when no sprite exists at
    /// that path.
    /// </summary>
    private Sprite LoadSpriteFrowningFace(string nameSprite)
    {
        return Resources.Load<Sprite>(nameSprite);
    }

    public Sprite GetSpecialDishSprite()
    {
        return LocalSingletonBehaviour<ResourcesManager>.I.GetSpecialDishSprite();
    }

    public void Hide()
    {
        StartCoroutine(hiding);
    }

    public void HideCash()
    {
        StartCoroutine(hidingCash);
    }

    public void SetAngryBubble()
    {
        bubbleSprite.sprite = angryBubbleSprite;
    }

    public void SetNeutralBubble()
    {
        bubbleSprite.sprite = neutralBubbleSprite;
    }

    public void LightOnOrder()
    {
        blinkBubble.SetActive(true);
    }

    public void LightOffOrder()
    {
        blinkBubble.SetActive(false);
    }

    private void EnableFirstOrder(Sprite sprite)
    {
        // Clears any mirroring left by an earlier snapshot order, which uses the same renderer.
        orderSprite.flipX = false;
        orderSprite.sprite = sprite;
        orderSprite.gameObject.SetActive(true);
    }

    private void EnableSecondOrder(Sprite sprite)
    {
        secondOrderSprite.sprite = sprite;
        secondOrderBubble.gameObject.SetActive(true);
        secondOrderSprite.gameObject.SetActive(true);
    }

    private void EnableThirdOrder(Sprite sprite)
    {
        thirdOrderSprite.sprite = sprite;
        thirdOrderBubble.gameObject.SetActive(true);
        thirdOrderSprite.gameObject.SetActive(true);
    }

    private void EnableSnapshotOrder(Sprite dishSprite)
    {
        orderSprite.flipX = true;
        orderSprite.sprite = dishSprite;
        orderSprite.gameObject.SetActive(true);
    }

    public void Clean()
    {
        // Stops all coroutines on this component, fades included. The bubble's alpha and sprite
        // are not reset here.
        StopAllCoroutines();

        orderSprite.gameObject.SetActive(false);
        secondOrderBubble.gameObject.SetActive(false);
        secondOrderSprite.gameObject.SetActive(false);
        thirdOrderBubble.gameObject.SetActive(false);
        thirdOrderSprite.gameObject.SetActive(false);
        cashBubble.SetActive(false);

        blinkBubble.SetActive(false);
    }

    private IEnumerator Showing(float speed)
    {
        // Stops the other three fades but not itself, since it is the one running.
        StopCoroutinesBubble(showing);

        Color color = Color.white;
        color.a = 0;

        // Alpha grows by deltaTime × speed. At speed 2.5 it takes about 0.4 s to pass 1, and at 3
        // about 0.33 s. If the bubble is already opaque, the loop is skipped.
        while (bubbleSprite.color.a < 1)
        {
            color.a += Time.deltaTime * speed;
            bubbleSprite.color = color;

            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.color = color;
            }

            yield return null;
        }

        // A finished iterator cannot run again, so a fresh one is stored, at speed 3 from now on.
        showing = Showing(3f);
    }

    private IEnumerator ShowCashBubble(float speed)
    {
        StopCoroutinesBubble(showingCash);

        Color color = Color.white;
        color.a = 0;

        while (cashBubleSprite.color.a < 1)
        {
            color.a += Time.deltaTime * speed;
            cashBubleSprite.color = color;
            cashSprite.color = color;
            yield return null;
        }

        showingCash = ShowCashBubble(3f);
    }

    /// <summary>
    /// Always starts fading from full opacity, whatever the current alpha. It also turns the blink
    /// highlight off.
    /// </summary>
    private IEnumerator Hiding(float speed)
    {
        StopCoroutinesBubble(hiding);
        LightOffOrder();

        Color color = Color.white;

        // If the bubble is already fully transparent, no frame runs and the iterator is simply
        // renewed.
        while (bubbleSprite.color.a > 0)
        {
            color.a -= Time.deltaTime * speed;
            bubbleSprite.color = color;

            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.color = color;
            }

            yield return null;
        }

        hiding = Hiding(3f);
    }

    private IEnumerator HideCashBubble(float speed)
    {
        StopCoroutinesBubble(hidingCash);

        Color color = Color.white;
        // Sets both cash renderers to opaque before the loop, so the fade always starts from alpha
        // 1.
        cashBubleSprite.color = color;
        cashSprite.color = color;

        while (cashBubleSprite.color.a > 0)
        {
            color.a -= Time.deltaTime * speed;
            cashBubleSprite.color = color;
            cashSprite.color = color;
            yield return null;
        }

        hidingCash = HideCashBubble(3f);
    }

    /// <summary>
    /// The exception argument names the fade that is calling, so that it does not stop itself.
    /// </summary>
    private void StopCoroutinesBubble(IEnumerator exception = null)
    {
        StopCoroutineBubble(showing, exception);
        StopCoroutineBubble(showingCash, exception);
        StopCoroutineBubble(hiding, exception);
        StopCoroutineBubble(hidingCash, exception);
    }

    private void StopCoroutineBubble(IEnumerator coroutine, IEnumerator exception = null)
    {
        if (coroutine != null && coroutine != exception)
        {
            StopCoroutine(coroutine);
        }
    }
}
