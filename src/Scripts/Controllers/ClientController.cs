/*
 * Base behaviour for a customer seat: it plays one Client through arrival, ordering, paying and
 * leaving, and tracks that client's mood. Init resets the seat and starts Appearing, which calls
 * OnAppear and the Processing loop; that loop lowers mood over time and starts an angry exit at
 * zero. Player actions drive the normal path: b_GiveMenu runs Ordering, b_CompleteOrders runs
 * Paying and OnPay, and b_TakePayment runs Leaving and OnLeave. CurrentClient and IsReserved mark
 * the seat as taken; OnLeave, Kick and OnAngryLeave each clear both. Subclasses supply
 * WaiterArrived and TakePayment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using UnityEngine;
using Cyvatix.Core;

public abstract class ClientController : RootObject
{
    [SerializeField]
    private SpriteRenderer clientSpriteView;
    [SerializeField]
    private GameObject clientSkeletedView;
    [SerializeField]
    private ParticleSystem clientParticleSystem;
    

    private MoodEffect _moodEffect;
    /// <summary>
    /// Stage the seat is in. Ordering sets Ordering and then WaitForOrder, OnPay sets WaitForCheck,
    /// and b_TakePayment sets None.
    /// </summary>
    public enum State
    {
        None,
        WaitForMenu,
        Ordering,
        WaitForOrder,
        WaitForCheck,
        Leaving
    }
    public State CurrentState;
    protected Client currClient;
    [SerializeField]
    private int index;
    [SerializeField]
    private MoodMeter moodMeter;
    [SerializeField]
    protected Animator animator;
    [SerializeField]
    protected GameObject[] views;

    public GameObject PointDrop;
    public GameObject MainParent;
    public GameObject SuccessTipPoint;

    [SerializeField]
    protected BubbleController bubble;
    protected ClientController()
    {
    }

    /// <summary>
    /// Implemented by each concrete seat; TakePayment is called from b_TakePayment after Leaving
    /// has started.
    /// </summary>
    public abstract void WaiterArrived();
    public abstract void TakePayment();

    public Client CurrentClient
    {
        get { return currClient; }
        set { currClient = value; }
    }

    public MoodMeter MoodMeter
    {
        get { return moodMeter; }
    }

    /// <summary>
    /// Falls back to an Animator on this object when the serialized field is empty; Awake then
    /// tries the children if that also finds none.
    /// </summary>
    protected Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
        set { animator = value; } 
    }

    public int Index
    {
        get { return index; }
    }

    public bool IsReserved { get; set; }

    private void Awake()
    {
        if (Animator == null)
        {
            Animator = GetComponentInChildren<Animator>();
        }

        if (clientParticleSystem == null)
        {
            clientParticleSystem = GetComponent<ParticleSystem>();
        }

        // The first child is treated as the shadow, so the prefab needs at least one child; the
        // shadow stays hidden until Init.
        _shadow = transform.GetChild(0).gameObject;
        _shadow.SetActive(false);

        moodMeter.Show(false);

        IsReserved = false;
        // Each observer name matches a private handler below.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnFireworkBlownUp");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnUpdateMoodCustomers");
    }

    /// <summary>
    /// Seconds since the mood last changed; Processing adds frame time to it, and UpdateMood resets
    /// it.
    /// </summary>
    private float downTimeMood = 0;
    public string tagTable = "L";

    protected bool IsMoodEnable = true;
    public bool Clickable = true;
    private AchievmentInfo achievmentInfo;

    [SerializeField]
    protected InteractiveObject clientTable;

    [SerializeField]
    protected GameObject clientObject;

    public bool isAppeared;
    protected bool IsLeaving = false;
    protected bool IsOrdering = false;

    [HideInInspector]
    public int cachedClientType;
    [HideInInspector]
    public bool isFunGirl = false;
    /// <summary>
    /// Makes the angry sound play only once per drop below mood 3; UpdateMood rearms it when mood
    /// is back at 3 or more.
    /// </summary>
    bool isAngryMoodStarted = false;
    private GameObject _shadow;
    private const bool usePrefabLoading = false;

    /// <summary>
    /// Prepares the seat for a new client and starts its arrival. Running coroutines are stopped
    /// and the flags are reset first, so a reused seat keeps none of the previous client's timers.
    /// </summary>
    public virtual void Init(Client client)
    {
        StopAllCoroutines();
        isAngryMoodStarted = false;
        IsLeaving = false;
        IsOrdering = false;
        IsReserved = true;
        isAppeared = false;
        CurrentClient = client;
        // A zero delta only refreshes the meter and bubble and resets the mood timer, with no up
        // or down effect. _moodEffect is still null on the first Init, which does not matter here
        // because neither effect branch runs for zero.
        UpdateMood(0, false);
        _shadow.SetActive(true);
        cachedClientType = CurrentClient.Type;
        if(cachedClientType==12)
        {
            isFunGirl = true;
        }

        if (_moodEffect == null)
        {
            // The mood effect is taken from the object pool once per seat and placed at the mood
            // meter's position.
            _moodEffect = LocalSingletonBehaviour<ObjectPool>.I.GetItem(11).GetComponent<MoodEffect>();
            _moodEffect.transform.position = moodMeter.transform.position;
        }

        // Client types start at 1 while views are indexed from 0, so type 3 shows views[2].
        SetView(cachedClientType - 1);

        // Types 12, 11 and 10 each notify their own tutorial if one is present in the scene.
        if (cachedClientType == 12)
        {
            var tutorialOrderFunGirl = FindObjectOfType<TutorialImplementation5>();
            if (tutorialOrderFunGirl != null)
            {
                tutorialOrderFunGirl.OnClientAppear(transform.position);
            }
        }
        if (cachedClientType == 11)
        {
            var tutorialColagenOrder = FindObjectOfType<TutorialImplementation7>();
            if (tutorialColagenOrder != null)
            {
                tutorialColagenOrder.ClientManager(transform.position);
            }
        }
        if (cachedClientType == 10)
        {
            var tutorialOrderCritick = FindObjectOfType<TutorialImplementation9>();
            if (tutorialOrderCritick != null)
            {
                tutorialOrderCritick.ClientCritick(transform.position);
            }
        }

        // The animator controller depends on the client type and on the world number of the
        // current level.
        Animator.runtimeAnimatorController = LocalSingletonBehaviour<ResourcesManager>.I.GetClientAnimator(cachedClientType, GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number));

        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAdded", client.Orders);

        Animator.SetBool("LeavingAngry", false);

        StartCoroutine(Appearing());

        // Type 10 counts toward a makesnapshot achievement and every other type toward
        // servecustomers; OnLeave posts this info.
        achievmentInfo = cachedClientType != 10?
            new AchievmentInfo("servecustomers", 1, false, 1):new AchievmentInfo("makesnapshot", 1, false, 1);
    }

    /// <summary>
    /// Activates only the view at index id and deactivates the rest, changing only views whose
    /// state differs; an id outside the array hides them all.
    /// </summary>
    private void SetView(int id)
    {
        bool isActive = false;
        for (int i = 0; i < views.Length; i++)
        {
            isActive = id == i;
            if (views[i].activeSelf!= isActive)
            {
                views[i].SetActive(isActive);
            }
        }
    }

    public void OnHighlightOnCurrentOrder()
    {
        bubble.LightOnOrder();
    }

    public void OnHighlightOffCurrentOrder()
    {
        bubble.LightOffOrder();
    }

    /// <summary>
    /// Tips drop only at mood 5 or above.
    /// </summary>
    public void TryDropTips()
    {
        if (CurrentClient.Mood >= 5)
        {
            LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this);
        }
    }

    public void TryDropTips(int value)
    {
        LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this,value);
    }

    /// <summary>
    /// Adds delta to the client's mood, refreshes the meter and plays an up or down effect by the
    /// sign of delta. Below 3 the bubble turns angry, and the angry sound plays once until mood
    /// recovers to 3. IsTime also passes the mood to the animator and fires Idle again; the timer
    /// path in Processing uses this.
    /// </summary>
    protected void UpdateMood(int delta, bool IsTime = false)
    {
        if (CurrentClient == null)
        {
            return;
        }

        // Any mood change restarts the countdown in Processing.
        downTimeMood = 0;

        CurrentClient.Mood += delta;
        moodMeter.UpdateVisuals(CurrentClient.Mood);

        if (delta > 0)
        {
            _moodEffect.ShowEffect(MoodEffect.EffectType.up);
        }

        if (delta < 0)
        {
            _moodEffect.ShowEffect(MoodEffect.EffectType.down);
        }

        if (CurrentClient.Mood < 3)
        {
            if (!isAngryMoodStarted)
            {
                AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_to_angry"));
                isAngryMoodStarted = true;
            }

            bubble.SetAngryBubble();
        }
        else
        {
            isAngryMoodStarted = false;
            bubble.SetNeutralBubble();
        }

        if (IsTime)
        {
            Animator.SetInteger("Mood", CurrentClient.Mood);
            Animator.SetTrigger("Idle");
        }
    }

    protected void ShowMoodMeter(bool show)
    {
        moodMeter.Show(show);
    }

    protected void PlayPlayRandomSfxOrderComplete()
    {
        // Random.Range with ints excludes the upper bound, so the suffix runs from 01 to 05, as in
        // waiter_bring03.
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_bring{0:00}", UnityEngine.Random.Range(1, 6))));
    }

    protected void PlayPlayRandomSfxMenuGived()
    {
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_menu_give{0:00}", UnityEngine.Random.Range(1, 6))));
    }

    protected void PlayPlayRandomSfxMoneyTaked()
    {
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_money_take{0:00}", UnityEngine.Random.Range(1, 6))));
    }

    private void OnInventoryUpdate(Notification notification)
    {
        OnHighlightOffCurrentOrder();
    }

    /// <summary>
    /// Ignored for free seats and for type 10. Otherwise it drops coins in the amount carried by
    /// the notification and sets mood straight to 9, resetting the mood timer as UpdateMood would.
    /// </summary>
    private void OnFireworkBlownUp(Notification notification)
    {
        if (CurrentClient == null || !IsReserved || cachedClientType == 10)
        {
            return;
        }

        LocalSingletonBehaviour<EffectsManager>.I.DropCoin(this,(int)notification.data);

        CurrentClient.Mood = 9;
        moodMeter.UpdateVisuals(CurrentClient.Mood);

        _moodEffect.ShowEffect(MoodEffect.EffectType.up);

        bubble.SetNeutralBubble();

        Animator.SetInteger("Mood", CurrentClient.Mood);
        Animator.SetTrigger("Idle");

        downTimeMood = 0;
    }

    /// <summary>
    /// Leaving posts this notification with MoodExitHappy, so a happy exit raises the mood of every
    /// other seated client; the sender skips its own post.
    /// </summary>
    private void OnUpdateMoodCustomers(Notification notification)
    {
        if (notification.sender == this)
        {
            return;
        }

        UpdateMood((int) notification.data, false);
    }

    /// <summary>
    /// Starts the mood countdown and announces the arrival along with the client's table.
    /// </summary>
    public virtual void OnAppear()
    {
        isAppeared = true;
        StartCoroutine(Processing());
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_appear"));
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientAppear", clientTable);
        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());
    }

    /// <summary>
    /// Reached after the Paying animation; it shows the cash bubble and waits for b_TakePayment.
    /// </summary>
    public void OnPay()
    {
        bubble.Show(null, BubbleController.Type.Cash);
        CurrentState = State.WaitForCheck;
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientPay");
    }

    protected List<ClientOrder> completeOrders = new List<ClientOrder>();
    /// <summary>
    /// Happy exit, called at the end of Leaving: posts the achievement and the serve-customers
    /// task, cleans the bubble and frees the seat.
    /// </summary>
    public void OnLeave()
    {
        if (completeOrders != null)
        {
            completeOrders.Clear();
        }
        
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_happy"));

        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        NotificationCenter.DefaultCenter().PostNotification(this, "ServeCustomersTask", 1);

        bubble.Clean();

        IsReserved = false;
        CurrentClient = null;
        ClearSpriteRenderer();

        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());
    }

    /// <summary>
    /// Frees the seat at once and stops every coroutine, with none of the sounds, animations or
    /// notifications that OnLeave produces.
    /// </summary>
    public void Kick()
    {
        StopAllCoroutines();
        completeOrders.Clear();
        bubble.Clean();
        ClearSpriteRenderer();
        IsReserved = false;
        ShowMoodMeter(false);
        CurrentClient = null;
    }

    /// <summary>
    /// Angry exit started by Processing at mood zero. It hides the cash bubble if the client was
    /// waiting to pay and the order bubble otherwise, plays the leave animation, then frees the
    /// seat through OnAngryLeave.
    /// </summary>
    public IEnumerator OnPreAngryLeave()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "NotToMissTask", false);

        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_angry"));
        completeOrders.Clear();
        bubble.Clean();

        if (CurrentState == State.WaitForCheck)
        {
            bubble.HideCash();
        }
        else
        {
            bubble.Hide();
        }

        ShowMoodMeter(false);

        _moodEffect.ShowEffect(MoodEffect.EffectType.leave);

        IsLeaving = true;
        Animator.SetBool("LeavingAngry", true);

        // The short wait lets the animator enter the new state before its clip length is read; the
        // second wait then covers that clip. Leaving and Paying use the same pattern.
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForSeconds(Animator.GetCurrentAnimatorStateInfo(0).length);

        Animator.SetBool("LeavingAngry", false);
        OnAngryLeave();
    }

    public void OnAngryLeave()
    {
        // The first remaining order is marked as not revealed again.
        if (CurrentClient.Orders.Count > 0)
        {
            CurrentClient.Orders[0].Revealed = false;
        }

        bubble.Clean();

        CurrentClient = null;
        IsReserved = false;
        ClearSpriteRenderer();
    }

    public void ClearSpriteRenderer()
    {
        if (clientSpriteView)
        {
            clientSpriteView.sprite = null;
            clientSpriteView.color = Color.white;
        }
    }

    protected IEnumerator Appearing()
    {
        Animator.SetTrigger("Appearing");

        yield return new WaitForSeconds(0.01f);

        OnAppear();
    }

    /// <summary>
    /// Mood countdown that runs while a client sits here. It pauses while IsMoodEnable is false or
    /// while the level does not allow clients to leave. Each frame adds Time.deltaTime, and once
    /// the total reaches GetTimeDropOneMoodPoint the mood drops by one. For example, with 4 seconds
    /// per point, a client at mood 3 reaches 0 after about 12 seconds and leaves angry.
    /// </summary>
    IEnumerator Processing()
    {
        downTimeMood = 0;
        while (CurrentClient != null)
        {
            while (!IsMoodEnable)
            {
                yield return null;
            }

            while (!LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave)
            {
                yield return null;
            }

            // CurrentClient can be cleared during the waits above; continue then rechecks the loop
            // condition, which ends the loop.
            if (CurrentClient == null)
            {
                continue;
            }

            if (CurrentClient.Mood <= 0)
            {
                ShowMoodMeter(false);

                StartCoroutine(OnPreAngryLeave());

                yield break;
            }

            downTimeMood += Time.deltaTime;
            if (downTimeMood >= CurrentClient.GetTimeDropOneMoodPoint())
            {
                UpdateMood(-1, true);
                downTimeMood = 0;
            }

            yield return null;
        }
    }

    protected virtual void OnOrder() { }


    /// <summary>
    /// Plays the ordering animation for the client's TimeOrder, then shows the order bubble, whose
    /// type is cast from the order count, so two orders give enum value 2. The first order is
    /// revealed, and OrderShowed lets DogController record the ordered juices.
    /// </summary>
    protected IEnumerator Ordering()
    {
        CurrentState = State.Ordering;

        bubble.Hide();

        Animator.SetBool("Ordering", true);

        yield return new WaitForSeconds(0.01f);

        yield return new WaitForSeconds(CurrentClient.TimeOrder);
        Animator.SetBool("Ordering", false);

        bubble.Show(CurrentClient.Orders, (BubbleController.Type)CurrentClient.Orders.Count );

        if (CurrentClient.Orders.Count > 0)
        {
            CurrentClient.Orders[0].Revealed = true;
        }

        yield return new WaitForSeconds(0.1f);
        NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory");
       
        // Needs at least one order, because Orders[0] is read here.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAppear", CurrentClient.Orders[0]);
        NotificationCenter.DefaultCenter().PostNotification(this, "OrderShowed", CurrentClient.Orders);

        CurrentState = State.WaitForOrder;


        OnOrder();

        // A type 10 client still waiting 3.5 seconds later sets isCritick and switches to the
        // frowning bubble.
        if (cachedClientType == 10)
        {
            yield return new WaitForSeconds(3.5f);
            if (CurrentState == State.WaitForOrder)
            {
                isCritick = true;
                bubble.Show(CurrentClient.Orders, BubbleController.Type.FrowningFaceSix);
            }
        }
    }

    /// <summary>
    /// Once the menu is handed over, starts Ordering and adds MoodFromWaiter to the mood.
    /// </summary>
    public void b_GiveMenu()
    {
        IsOrdering = true;
        
        NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", clientTable);
        StartCoroutine(Ordering());
        
        UpdateMood(CurrentClient.MoodFromWaiter, false);
    }

    /// <summary>
    /// Moves every order to completeOrders and adds MoodFromWaiter once per order. Removing at i
    /// and then decrementing keeps i at 0, so each pass takes the head of the list. With two
    /// orders, mood rises by twice MoodFromWaiter, and Paying starts once, when the list empties.
    /// </summary>
    public void b_CompleteOrders()
    {
        for (int i = 0; i < CurrentClient.Orders.Count; i++)
        {
            completeOrders.Add(CurrentClient.Orders[i]);
            UpdateMood(CurrentClient.MoodFromWaiter,false);
            CurrentClient.Orders.Remove(CurrentClient.Orders[i]);
            i--;
            if (CurrentClient.Orders.Count.Equals(0))
            {
                StartCoroutine(Paying());
            }
        }
    }

    /// <summary>
    /// A positive MoodExitHappy is broadcast to the other seats before the leave animation plays;
    /// OnLeave runs after the animation's length.
    /// </summary>
    protected IEnumerator Leaving()
    {
        IsLeaving = true;

        ShowMoodMeter(false);
        
        if (CurrentClient.MoodExitHappy > 0)
        {
            AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("boy_mood_up"));

            NotificationCenter.DefaultCenter().PostNotification(this, "OnUpdateMoodCustomers", CurrentClient.MoodExitHappy);
        }

        if (Animator == null)
        {
            Animator = GetComponent<Animator>();
        }

        Animator.SetTrigger("Leaving");
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForSeconds(Animator.GetCurrentAnimatorStateInfo(0).length);


        OnLeave();

        yield return null;
    }

    protected IEnumerator Paying()
    {
        bubble.Hide();
        Animator.SetBool("Paying", true);
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForSeconds(Animator.GetCurrentAnimatorStateInfo(0).length);

        Animator.SetBool("Paying", false);

        OnPay();
    }

    /// <summary>
    /// StartCoroutine runs Leaving up to its first yield right away, so the exit animation and mood
    /// broadcast start before TakePayment, the tips and the final mood update. OnLeave clears
    /// CurrentClient only after the animation, so the calls below still see the client.
    /// </summary>
    public void b_TakePayment()
    {
        StartCoroutine(Leaving());
        
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");

        TakePayment();

        bubble.HideCash();
        TryDropTips();

        UpdateMood(CurrentClient.MoodFromWaiter, false);
        CurrentState = State.None;
    }

    protected bool isCritick = false;
}
