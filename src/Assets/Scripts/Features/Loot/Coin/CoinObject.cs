/*
 * Coin drop that prices itself from the client's mood, or at a fixed extra-tip amount, and picks a
 * coin sprite by that price. It flies to its landing point, becomes takeable there, and flies to
 * the money bar when taken. Init sets Value before the sprite and the achievement payload are
 * built, because both read it. StartMoveToPointDrop runs the landing flight, which enables the
 * collider and announces the coin. Take runs the collection flight, which credits MoneyLevel and
 * hands the object back to the ObjectPool.
 */
using System.Collections;
using Cyvatix.Audio;
using UnityEngine;

public class CoinObject : DropObject
{
    /// <summary>
    /// Achievement payload for "takemoney", carrying this coin's Value. It is built in each Init
    /// and posted once the coin reaches the money bar.
    /// </summary>
    private AchievmentInfo achievmentInfo;

    public override void Init(Vector3 pointDrop, Client client)
    {
        // The base resets the flags, caches components, disables the collider and starts the
        // Living coroutine. Value is assigned only after it returns.
        base.Init(pointDrop, client);
        if (!client.ExtraTips)
        {
            Value = GetTrueCost(client.Mood);
        }
        else
        {
            Value = GetTrueCost();
        }

        this.pointDrop = pointDrop;
        // The sprite lookup reads this.Value, so it must stay after the Value assignment. Passing
        // the client makes extra-tip coins always use the extra sprite.
        this.spriteRenderer.sprite = GetSpriteCoin(client);
        // Clearing the trail keeps a reused pooled coin from drawing a streak from where it last
        // was.
        this.trailRenderer.Clear();
        achievmentInfo = new AchievmentInfo("takemoney", this.Value, false, 1);
    }

    public override void Init(Vector3 pointDrop, int Value)
    {
        base.Init(pointDrop, Value);

        this.Value = Value;
        this.pointDrop = pointDrop;
        // No client is passed here, so the sprite depends on Value alone.
        this.spriteRenderer.sprite = GetSpriteCoin();
        this.trailRenderer.Clear();

        achievmentInfo = new AchievmentInfo("takemoney", this.Value, false, 1);
    }

    /// <summary>
    /// Thresholds checked from highest down: mood 9 or more gives 50, 7 or 8 gives 20, 5 or 6 gives
    /// 10, anything lower gives 0.
    /// </summary>
    private int GetTrueCost(int value)
    {
        if (value >= 9)
        {
            return 50;
        }

        if (value >= 7)
        {
            return 20;
        }

        if (value >= 5)
        {
            return 10;
        }

        return 0;
    }

    private int GetTrueCost()
    {
        return 100;
    }

    public override void StartMoveToPointDrop()
    {
        this.StartCoroutine(Move());
    }

    private IEnumerator Move()
    {
        // The coin cannot be hovered or taken during this flight, because Init left the collider
        // off and IsAppear false.
        yield return StartCoroutine(MoveToPoint(this.transform.position, pointDrop));
        yield return new WaitForSeconds(0.05f);
        // Take checks IsAppear, so a coin becomes collectable only from here.
        this.IsAppear = true;
        this.spriteCollider.enabled = true;
        // Resets the layer that Take sets to 9, which matters for a pooled coin that was collected
        // before.
        this.gameObject.layer = 0;
        Sort();

        // Posts that the landed coin is a dog target, then that a coin was dropped.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnDogTarget", new TargetDog(this.gameObject.transform, DogController.TargetType.Coin));
        NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinDropped", this.gameObject);
    }

    /// <summary>
    /// Extra-tip clients and values of 100 or more use the extra sprite; 50 uses gold, 20 silver
    /// and 10 copper. Below 10, such as the 0 from a low mood, it returns null.
    /// </summary>
    private Sprite GetSpriteCoin(Client client = null)
    {
        if (client != null && client.ExtraTips)
        {
            return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("coin_extra");
        }

        if (this.Value >= 100)
        {
            return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("coin_extra");
        }

        if (this.Value >= 50)
        {
            return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("coin_gold");
        }

        if (this.Value >= 20)
        {
            return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("coin_silver");
        }

        if (this.Value >= 10)
        {
            return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("coin_copper");
        }

        return null;
    }

    public override void Take()
    {
        // Ignored before landing, after a first take, or while the level disallows loot.
        if (!IsAppear || this.isTaked || !LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot)
        {
            return;
        }

        // base.Take stops every coroutine on this object, including Living, so TakeMove has to be
        // started after it.
        base.Take();

        // Takes the pooled UI element at index numberUIObject and puts it under the UI canvas at
        // the coin's position. It shows the coin's value and current sprite.
        var objforUi = LocalSingletonBehaviour<ObjectPool>.I.GetItem(this.numberUIObject, LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform);
        objforUi.transform.position = this.transform.position;
        objforUi.GetComponent<UIDropElement>().Init(this.Value, this.GetComponent<SpriteRenderer>().sprite);

        var droppedUi = objforUi.GetComponent<UIElementFlying>();
        droppedUi.Restore();
        droppedUi.StartFly();

        StartCoroutine(TakeMove(LocalSingletonBehaviour<UIManagerGame>.I.MoneyBar.transform.position));
    }

    private IEnumerator TakeMove(Vector3 target)
    {
        yield return StartCoroutine(MoveToPoint(this.transform.position, target));

        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);

        // Money is credited only on arrival, after the achievement post.
        LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel += this.Value;

        LocalSingletonBehaviour<EffectsManager>.I.RemoveMeFromDrop(this.gameObject);
        // Back in the pool, the coin needs a fresh Init before reuse.
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.gameObject);

        NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinTaked");
    }
}
