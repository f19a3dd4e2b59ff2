/*
 * Turns three customer-service notifications (menu given, order completed, payment taken) into
 * combo tracking. TypesQueue holds the current run of identical consecutive actions. When an
 * action repeats the previous one, the code posts "SuccessCombo" with the repeat count. Every
 * action, combo or not, then posts three task notifications with the same DataCombo.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboManager : LocalSingletonBehaviour<ComboManager>
{
    public List<ActionTypes> TypesQueue = new List<ActionTypes>();

    public override void DoAwake()
    {
        base.DoAwake();
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMenuGived");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTakePayment");
    }

    private void OnMenuGived(Notification notification)
    {
        CheckCombo(ActionTypes.GiveMenu, notification.sender.transform.position, notification.sender);
    }

    private void OnOrderCompleted(Notification notification)
    {
        CheckCombo(ActionTypes.CompleteOrder, notification.sender.transform.position, notification.sender);
    }

    private void OnTakePayment(Notification notification)
    {
        CheckCombo(ActionTypes.TakePayment, notification.sender.transform.position, notification.sender);
    }

    private void CheckCombo(ActionTypes type, Vector3 pos, Component sender)
    {
        DataCombo data = new DataCombo();

        // A differing action resets the run so that it holds only this action; the first action
        // ever simply starts a run.
        if (TypesQueue.Count > 0)
        {
            if (TypesQueue[TypesQueue.Count - 1] != type)
            {
                TypesQueue.Clear();
                TypesQueue.Add(type);
            }
            else
            {
                TypesQueue.Add(type);
                data.Position = pos;
                // The count excludes the first action of the run. For example, three GiveMenu in a
                // row leave three entries, giving ValueCombo 2.
                data.ValueCombo = TypesQueue.Count - 1;
                data.ActionTypes = type;
                // The cast throws InvalidCastException if the notification sender is not a
                // ClientController.
                data.ClientController = (ClientController)sender;
                NotificationCenter.DefaultCenter().PostNotification(this, "SuccessCombo", data);
            }
        }
        else
        {
            TypesQueue.Add(type);
        }

        // The task notifications are posted on every call. Without a combo, data keeps its
        // defaults: zero position, ValueCombo 0, first enum value and a null ClientController.
        NotificationCenter.DefaultCenter().PostNotification(this, "GiveOrderTask", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "TakeMoneyTask", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "GiveMenuTask", data);
    }

    public enum ActionTypes
    {
        GiveMenu,
        CompleteOrder,
        TakePayment
    }
}
