/*
 * Runs the first guided level as a chain of notification handlers. Each handler reacts to one game
 * event, shows a localized hint with an arrow, unlocks the next table, object or collider, and
 * observes the next event name while it stops observing the finished one. Counters decide whether
 * the shared client and menu handlers are at the meat, fruit or sauce step, and flags keep the
 * payment handlers to one run. Client tables are cached when their client appears and reused later
 * to toggle CanClick and aim the arrow. Two coroutines wait each frame for the hint panel before
 * showing the next hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TutorialImplementation01 : TutorialImplementation
{
    //Client wand appeared
    private int countClientsAppear = 0;
    //Menu wand gived
    private int countMenuGived = 0;
    //Client pay
    private int countClientPay = 0;

    //Bar order is meat ready
    private bool meatIsReady = false;
    //Client paid
    private bool clientIsPay = false;
    //Take payment
    private bool takedPayment = false;
    //A coin dropped
    private bool onCoinDropped = false;
    //Coin taked to box
    private bool onCoinTaked = false;
    //meat sauce order completed
    private bool meatSauceOrderComplete = false;
    //Fruit order completed
    private bool fruitOrderComplete = false;
    //Cache TableMeat
    private InteractiveObject cacheTableMeat;
    //Cache TableFruit
    private InteractiveObject cacheTableFruit;
    //Cache TableMeatSauce
    private InteractiveObject cacheTableMeatSauce;

    /// <summary>
    /// Holds the ingredient name of the latest order, set in OnOrderAppear; AddToInventory runs the
    /// sandwich-meat step only while this equals "010_Meat01", and it starts empty so no order name
    /// matches before the first order appears.
    /// </summary>
    private string _currentOrder = "";

    /// <summary>
    /// Before the level starts, clients cannot leave and collider 0 is off; only OnLevelStart is
    /// observed, so no other step reacts until the level begins.
    /// </summary>
    public override void Launch()
    {
        base.Launch();
        StartObserve("OnLevelStart");
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        EnableCollider(0, false);
    }

    /// <summary>
    /// Locks level end and new orders, hides every object by broadcast, and shows the first hint
    /// with OnLevelStart_OnPanelHintAfterClose handed over as its callback; the timer stays frozen
    /// until that callback runs.
    /// </summary>
    private void OnLevelStart(Notification notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        //Скрыть все объекты
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint1"), true, null, OnLevelStart_OnPanelHintAfterClose, null, true, true);
        
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

        // Observing stops so a repeated start notification is ignored; AddToInventory is observed
        // from here on because ingredient pickups drive several later steps.
        StopObserve("OnLevelStart");
        StartObserve("AddToInventory");
    }

    /// <summary>
    /// Reopens the timer, orders and collider 0 and begins watching for clients.
    /// </summary>
    private void OnLevelStart_OnPanelHintAfterClose()
    {
        // Returns early when IsWork is false, so a callback that fires after the tutorial has
        // stopped does not reopen orders or the timer.
        if (!IsWork) return;

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        StartObserve("OnClientAppear");
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        EnableCollider(0, true);
    }

    /// <summary>
    /// Branches on how many clients have appeared: 1 caches and highlights the meat table, 2 caches
    /// the fruit table and starts the fruit wait, 3 caches the sauce table, and a 4th or later only
    /// freezes the timer; notification.data must be an InteractiveObject for the cast to yield a
    /// table.
    /// </summary>
    private void OnClientAppear(Notification notification)
    {
        countClientsAppear++;

        if (countClientsAppear == 1)
        {
            cacheTableMeat = notification.data as InteractiveObject;
            cacheTableMeat.CanClick = true;

            //Включить панельку подсказки
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(200f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Right));
            StartObserve("OnMenuGived");
        }
        else if (countClientsAppear == 2)
        {
            cacheTableFruit = notification.data as InteractiveObject;
            StartCoroutine(OnClientAppearFruitWait());
        }
        else if (countClientsAppear == 3)
        {
            cacheTableMeatSauce = notification.data as InteractiveObject;
        }

        // Runs on every appearance, so the timer stays frozen until a later step sets
        // TimerIsUnlock again.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    /// <summary>
    /// Polls once per frame until the PanelHint window is neither open nor opening and
    /// meatSauceOrderComplete is true; that flag is only set in OnCoinTaked, so the fruit client
    /// waits for the coin step to finish.
    /// </summary>
    private IEnumerator OnClientAppearFruitWait()
    {
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint") || !meatSauceOrderComplete)
        {
            yield return null;
        }

        cacheTableFruit.CanClick = true;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint7"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot));

        // Collider 1 is turned on only after the wait, so the fruit table cannot be reached early.
        EnableCollider(1, true);

        yield break;
    }

    /// <summary>
    /// Counts menu handoffs: the 1st clears the arrow and hint, locks the meat table and starts
    /// watching orders, the 2nd does the same cleanup for the fruit table, and the 3rd stops
    /// observing, so no 4th call arrives.
    /// </summary>
    private void OnMenuGived()
    {
        countMenuGived++;

        //Меню для MEAT
        if (countMenuGived == 1)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            cacheTableMeat.CanClick = false;
            StartObserve("OnOrderAppear");
        }
        //Меню для FRUIT
        else if (countMenuGived == 2)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            cacheTableFruit.CanClick = false;
        }
        //Меню для MEAT_SAUCE
        else if (countMenuGived == 3)
        {

            StopObserve("OnMenuGived");
            Debug.Log("OnMenuGived");
            cacheTableFruit.CanClick = false;
        }
    }

    /// <summary>
    /// Stores the order name and picks one of three steps by it: "001_Fruit01" opens collider 5 and
    /// the fruit bin, "010_Meat01" opens the ingredient tray and collider 4 and watches the bar,
    /// "014_Meat01_Souse01" shows a modal warning first; any other name only updates _currentOrder.
    /// </summary>
    private void OnOrderAppear(Notification notification)
    {
        Debug.Log((notification.data as ClientOrder).ingredient.Name);
        _currentOrder = (notification.data as ClientOrder).ingredient.Name;
        //Fruit bin
        if ((notification.data as ClientOrder).ingredient.Name.Equals("001_Fruit01"))
        {
            EnableCollider(5, true);
            SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Top));
        }
        //TableTray01
        //If is meat, wait player give menu meat
        else if ((notification.data as ClientOrder).ingredient.Name.Equals("010_Meat01"))
        {
            SendEventRotateArrow("IngredientsTableTray01", 150f, SidesTutorialArrow.Top);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint8"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Top));
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "IngredientsTableTray01");
            StartObserve("OnBarOrder");
            StartObserve("OnBarStartCooking");
            EnableCollider(4, true);
        }
        //If is sauce, warn player about burn burner
        else if ((notification.data as ClientOrder).ingredient.Name.Equals("014_Meat01_Souse01"))
        {
            // AfterPanelClose is handed over as the callback, so the burner arrow and bar
            // observers come in a second step.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint2"), true, null, AfterPanelClose, null, true, true);
        }
    }

    /// <summary>
    /// Second half of the sauce step: points at Burner01, turns it on, and starts the same bar
    /// observers the meat branch uses.
    /// </summary>
    void AfterPanelClose()
    {
        SendEventRotateArrow("Burner01", 150f, SidesTutorialArrow.Bot);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level21_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Burner01");
        StartObserve("OnBarOrder");
        StartObserve("OnBarStartCooking");
    }

    /// <summary>
    /// Reacts to three picked-up ingredient names; data must be an Ingredient, and any other name
    /// is ignored.
    /// </summary>
    private void AddToInventory(Notification notification)
    {
        //Взяли фрукты.
        if ((notification.data as Ingredient).Name.Equals("001_Fruit01"))
        {
            // Picking fruit reopens collider 0, hides the fruit bin, points back at the meat table
            // and makes it clickable so the fruit can be handed over.
            EnableCollider(0, true);

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot));

            StartObserve("OnOrderCompleted");
            cacheTableMeat.CanClick = true;
        }
        //Взяли мясо для сендвича
        else if ((notification.data as Ingredient).Name.Equals("000_Meat01"))
        {
            // Raw meat only advances the tutorial while the open order is the sandwich; with any
            // other order the pickup does nothing here.
            if (_currentOrder == "010_Meat01")
            {
                LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
                SendEventRotateArrow("Burner01", 150f, SidesTutorialArrow.Bot);
                LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint9"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot));

                StartObserve("OnOrderCompleted");
                cacheTableFruit.CanClick = true;
                //Выключить Bar Tray01
                NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BarTray01");
                // Collider 3 and the OnBurntout observer are enabled together, so the burn hint
                // can only appear after this pickup.
                EnableCollider(3, true);
                StartObserve("OnBurntout");
            }
        }
        //Взяли мясо
        else if ((notification.data as Ingredient).Name.Equals("010_Meat01"))
        {
            // Picking the cooked meat points at the fruit table and opens collider 1.
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint10"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot));
        
            EnableCollider(1, true);
        }
    }

    /// <summary>
    /// Acts only when cooking starts for "010_Meat01"; it then stops observing, so this hint is
    /// shown at most once.
    /// </summary>
    private void OnBarStartCooking(Notification notification)
    {
        if ((notification.data as BarOrder).Ingredient.Name.Equals("010_Meat01"))
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Plate01");
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint9"), false, null, null, null, false, true);
            StartObserve("OnBarOrderComplete");
            StopObserve("OnBarStartCooking");
        }
    }

    /// <summary>
    /// Closes the current hint before the wait coroutine starts, because that coroutine holds until
    /// the PanelHint window is neither open nor opening.
    /// </summary>
    private void OnBarOrderComplete(Notification notification)
    {
        if ((notification.data as Ingredient).Name.Equals("010_Meat01"))
        {
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
            meatIsReady = true;
            StartCoroutine(OnBarOrderComplete_WaitOpenPanel());
            StopObserve("OnBarOrderComplete");
        }
    }

    /// <summary>
    /// Once the panel is gone, points at BarTray01, turns it on, makes the meat table clickable and
    /// watches for completed orders.
    /// </summary>
    private IEnumerator OnBarOrderComplete_WaitOpenPanel()
    {
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
        {
            yield return null;
        }

        SendEventRotateArrow("BarTray01", 150f, SidesTutorialArrow.Bot);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level2_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BarTray01");

        cacheTableMeat.CanClick = true;

        StartObserve("OnOrderCompleted");

        yield break;
    }

    /// <summary>
    /// A finished fruit order moves on to payment and stops observing completions; a finished meat
    /// order stops the tutorial, which needs OnOrderCompleted to be observed again by a later step.
    /// </summary>
    private void OnOrderCompleted(Notification notification)
    {
        if ((notification.data as ClientOrder).ingredient.Name.Equals("001_Fruit01"))
        {
            StartObserve("OnClientPay");
            StopObserve("OnOrderCompleted");
        }
        //Завершили второй заказ
        else if ((notification.data as ClientOrder).ingredient.Name.Equals("010_Meat01"))
        {
            StopTutorial();
        }
    }

    /// <summary>
    /// Opens collider 6 and aims the arrow at it; StopTutorial is handed over as the hint callback.
    /// </summary>
    private void OnBurntout()
    {
        EnableCollider(6, true);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(colliders[6].transform.position, SidesTutorialArrow.Top, 100f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint11"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Top), true);
    }

    /// <summary>
    /// clientIsPay lets the first branch run once; on that first call onCoinDropped is still false,
    /// because OnCoinDropped is only observed later from OnTakePayment.
    /// </summary>
    private void OnClientPay(Notification notification)
    {
        if (!clientIsPay)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Bot));
            StartObserve("OnTakePayment");
            clientIsPay = true;
            StopObserve("OnClientPay");
        }

        if (onCoinDropped)
        {
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
    }

    /// <summary>
    /// Locks the meat table and loot collection until a coin is dropped, then hands control to
    /// OnCoinDropped.
    /// </summary>
    private void OnTakePayment(Notification notification)
    {
        if (!takedPayment)
        {
            cacheTableMeat.CanClick = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = false;
            StartObserve("OnCoinDropped");
            StopObserve("OnTakePayment");
        }

        if (onCoinDropped)
        {
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        }
    }

    /// <summary>
    /// data is expected to be the dropped coin GameObject, which the arrow targets; loot collection
    /// is reopened here and the flag ignores any further drops.
    /// </summary>
    private void OnCoinDropped(Notification notification)
    {
        if (!onCoinDropped)
        {
            LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = true;
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(notification.data as GameObject, SidesTutorialArrow.Right, 150f);
            // Unlike most hints, this one is offset on x (hint width minus 250) and sits to the
            // right of the arrow.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x - 250f, 0f, 0f), SidesTutorialArrow.Right));

            StartObserve("OnCoinTaked");
            onCoinDropped = true;
        }
    }

    /// <summary>
    /// Ends the payment chain once: setting meatSauceOrderComplete releases
    /// OnClientAppearFruitWait, and orders and the timer are reopened.
    /// </summary>
    private void OnCoinTaked(Notification notification)
    {
        if (!onCoinTaked)
        {
            StopObserve("OnCoinTaked");
            meatSauceOrderComplete = true;
            //Открываем заказы
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

            if (fruitOrderComplete)
            {
                StopTutorial();
            }

            onCoinTaked = true;
        }
    }
}
