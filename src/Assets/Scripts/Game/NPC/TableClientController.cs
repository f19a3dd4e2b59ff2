/*
 * Handles a seated customer's visits from the waiter. Depending on the state, each visit hands
 * over the menu, serves one order the player holds in inventory, or collects payment. Serving also
 * applies customer-type effects to every customer whose mood meter is visible. Results are
 * announced through NotificationCenter messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableClientController : ClientController, IClientController
{
	private List<ClientController> checkClientList;
	
	public override void Init(Client client)
	{
		base.Init(client);
	}
	
	private void Start()
	{
		checkClientList = new List<ClientController>();
	}

	/// <summary>
	/// A visit is ignored when there is no client, before the client appears, while it is leaving,
	/// or when it is not clickable. States other than the three listed do nothing.
	/// </summary>
	public override void WaiterArrived()
	{
		if (this.CurrentClient == null)
		{
			return;
		}
		if (!this.isAppeared)
		{
			return;
		}
		if (this.IsLeaving)
		{
			return;
		}
		if (!this.Clickable)
		{
			return;
		}
		switch (this.CurrentState)
		{
		case State.WaitForMenu:
			this.WaitForMenuAction();
			break;
		case State.WaitForOrder:
			this.WaitForOrderAction();
			break;
		case State.WaitForCheck:
			this.WaitForCheckAction();
			break;
		}
	}

    /// <summary>
    /// Sums GetFinalCost over the completed orders and shows the total as a success effect; two
    /// orders costing 10 and 7 add 17 to the level's money.
    /// </summary>
    public override void TakePayment()
    {
        var fullPrice = 0;

        for (int i = 0, len = completeOrders.Count; i < len; i++)
        {
            fullPrice += completeOrders[i].ingredient.GetFinalCost();
        }

        LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel += fullPrice;

        LocalSingletonBehaviour<EffectsManager>.I.SuccessOrder(this, fullPrice);
    }

    public override void OnAppear()
    {
        base.OnAppear();
        StartCoroutine(OnAppearDelay());
        ShowMoodMeter(true);
    }

    /// <summary>
    /// Clears the bubble at once; WaitForMenu is set only after 0.05 seconds.
    /// </summary>
    private IEnumerator OnAppearDelay()
    {
        bubble.Show(null, BubbleController.Type.None);
        yield return new WaitForSeconds(0.05f);
        CurrentState = State.WaitForMenu;
    }

    protected override void OnOrder()
    {
        foreach (ClientOrder order in CurrentClient.Orders)
        {
            order.Revealed = true;
        }
    }

    public void WaitForMenuAction()
    {
        if (!isAppeared)
        {
            return;
        }

        // IsOrdering blocks a second menu handover once one has started.
        if (IsOrdering)
        {
            return;
        }

        IsOrdering = true;
        PlayPlayRandomSfxMenuGived();
        // Client has taken the menu
        NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", this.clientTable);
        StartCoroutine(this.Ordering());
        UpdateMood(CurrentClient.MoodFromWaiter);
    }

    /// <summary>
    /// Only the first order whose ingredient is in inventory is served per visit. Returning right
    /// after the Remove also ends the foreach before the changed list is enumerated again, which
    /// would throw.
    /// </summary>
    public void WaitForOrderAction()
    {
        foreach (ClientOrder order in CurrentClient.Orders)
        {
            if (LocalSingletonBehaviour<InventoryManager>.I.Contains(order.ingredient))
            {
                checkClientList.Clear();
                checkClientList.AddRange(LocalSingletonBehaviour<CustomerManager>.I.Clients);
                
                    for (int i = 0; i < checkClientList.Count; i++)
                    {
                        // The effects run once for each matching client. So two waiting type-11
                        // clients cost every visible client 4 mood.
                        if (checkClientList[i].MoodMeter.gameObject.activeInHierarchy)
                        {
                                // A waiting type-12 client with isFunGirl set loses that flag
                                // whenever this table serves an order. Only when the serving
                                // client is also type 12 are all visible clients set to mood 9.
                                if (checkClientList[i].cachedClientType == 12 &&
                                    checkClientList[i].CurrentState == State.WaitForOrder &&
                                    checkClientList[i].isFunGirl)
                                {
                                    checkClientList[i].isFunGirl = false;

				                    if (cachedClientType == 12)
				                    {
					                    for (int j = 0; j < checkClientList.Count; j++)
					                    {
						                    if (checkClientList[j].MoodMeter.gameObject.activeInHierarchy)
						                    {
							                    checkClientList[j].MoodMeter.UpdateVisuals(9);
							                    checkClientList[j].CurrentClient.Mood = 9;
						                    }
					                    }
				                    }
                                }

                                // A waiting type-11 client lowers every visible client's mood by 2
                                // when a client of another type is served. Mood 3 becomes 1, while
                                // mood 2 or less starts OnPreAngryLeave instead.
                                if (checkClientList[i].cachedClientType == 11 &&
                                    checkClientList[i].CurrentState == State.WaitForOrder &&
                                    cachedClientType != 11)
                                {
                                    for (int j = 0; j < checkClientList.Count; j++)
                                    {
                                        if (checkClientList[j].MoodMeter.gameObject.activeInHierarchy)
                                        {
                                            var cachedMood = checkClientList[j].CurrentClient.Mood;

                                            if (cachedMood - 2 <= 0)
                                            {
                                                StartCoroutine(checkClientList[j].OnPreAngryLeave());
                                            }
                                            else
                                            {
                                                checkClientList[j].CurrentClient.Mood -= 2;
                                                checkClientList[j].MoodMeter.UpdateVisuals(cachedMood - 2);
                                            }
                                        }
                                    }
                                }
                        }
                    }
                
                this.CurrentClient.Orders.Remove(order);
                this.completeOrders.Add(order);
                PlayPlayRandomSfxOrderComplete();
                // Orders with ExclusiveSprite count toward the additional-menu task; all others
                // count toward the main one.
                NotificationCenter.DefaultCenter()
                    .PostNotification(this, order.ingredient.ExclusiveSprite ? "GiveAdditionalMenuTask" : "GiveMainMenuTask", order);
                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", order);
                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompletedClientReturn", this.clientTable);
                NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", order.ingredient);
                UpdateMood(CurrentClient.MoodFromWaiter);
                // Serving the last order starts payment. Otherwise the bubble shows the remaining
                // orders, with the bubble type being the enum value equal to their count.
                if (this.CurrentClient.Orders.Count.Equals(0))
                {
                    StartCoroutine(this.Paying());
                }
                else
                {
                    bubble.Show(this.CurrentClient.Orders, (BubbleController.Type)Enum.ToObject(typeof(BubbleController.Type),
                        (this.CurrentClient.Orders.Count)));
                }
                return;
            }
            else if(cachedClientType == 10)
                {
                    if (isCritick)
                    {
                        StartCoroutine(Critick());
                    }
                }
        }
    }


    /// <summary>
    /// The critic bubble appears only while the client still waits for an order. Two seconds later
    /// the frowning bubble is shown whatever the state.
    /// </summary>
    private IEnumerator Critick()
    {
	    if (CurrentState == State.WaitForOrder)
	    {
		    bubble.Show(CurrentClient.Orders, BubbleController.Type.Critic);
	    }

        yield return new WaitForSeconds(2);
        bubble.Show(CurrentClient.Orders, BubbleController.Type.FrowningFaceSix);
    }
    
    public void WaitForCheckAction()
    {
        // State None marks the payment as taken, so a repeated visit cannot pay twice.
        if (this.CurrentState == State.None)
        {
            return;
        }
        StartCoroutine(Leaving());
        PlayPlayRandomSfxMoneyTaked();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");
        this.TakePayment();
        this.bubble.HideCash();
        this.CurrentState = State.None;
        TryDropTips();
    }
    
    // Завершить все задания в барах этого стола
    public void WaitForOrderActionCheat()
    {
	    if (CurrentClient == null)
	    {
		    return;
	    }

	    // Iterates over a copy, so orders can be removed inside the loop. It serves every order
	    // without checking inventory or posting inventory and task messages, and payment starts
	    // after the last order.
	    foreach (ClientOrder order in CurrentClient.Orders.ToArray())
	    {
		    CurrentClient.Orders.Remove(order);
		    completeOrders.Add(order);
		    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", order);
		    UpdateMood(CurrentClient.MoodFromWaiter);
		    if (this.CurrentClient.Orders.Count.Equals(0))
		    {
			    StartCoroutine(this.Paying());
		    }
	    }
    }
}
