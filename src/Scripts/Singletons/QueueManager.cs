/*
 * Walks the agent to queued interactive objects one at a time. ProcessQueue takes the head of the
 * queue, sets it as the agent's target, waits until the agent is within 80 units on the ground
 * plane, then runs the object's ProcessOrder. A right click clears every pointer and the whole
 * queue, then restarts the loop. All of this runs only in a game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueManager : LocalSingletonBehaviour<QueueManager>
{
    public AgentController agentController;
    private InteractiveObject currentObject;

    public bool processing;

    private List<InteractiveObject> orderQueue = new List<InteractiveObject>();
    public bool stopQueue;

    private void Start()
    {
        if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
            return;
        StartCoroutine(ProcessQueue());
    }

    private void Update()
    {
        if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
            return;
        if (Input.GetMouseButtonDown(1))
        {
            agentController.Target = null;
            if (currentObject != null)
            {
                currentObject.CleanAllPointers();
            }

            foreach (var item in orderQueue)
            {
                item.CleanAllPointers();
            }

            NotificationCenter.DefaultCenter().PostNotification(this, "OnCleanAllPointers");
            orderQueue.Clear();
            // ProcessOrder runs on the object that started it, so StopAllCoroutines here does not
            // end an order already being processed.
            StopAllCoroutines();
            StartCoroutine(ProcessQueue());
        }
    }

    public Vector3 GetAgentPos()
    {
        return agentController.transform.position;
    }

    public void AddTargetToQueue(InteractiveObject sender)
    {
        orderQueue.Add(sender);
    }

    public void RemoveTargetsFromQueue(InteractiveObject sender)
    {
        orderQueue.RemoveAll(x => x == sender);
    }

    public void NextOrder()
    {
        // The first call after ProcessQueue starts an item only clears the processing flag; a
        // further call drops the next queued item.
        if (processing)
            processing = false;
        else
            orderQueue.RemoveAt(0);
    }

    private IEnumerator ProcessQueue()
    {
        while (true)
        {
            // While stopQueue is set, items stay queued and the loop just waits a frame.
            if (orderQueue.Count > 0 && !stopQueue)
            {
                currentObject = orderQueue[0];
                orderQueue.RemoveAt(0);

                agentController.Target = currentObject.Target;
                processing = true;
                yield return WaitForArrival(currentObject.Target.position);

                currentObject = null;
            }

            yield return null;
        }
    }

    private IEnumerator WaitForArrival(Vector3 moveToObject)
    {
        while (Vector3.Distance(GetCorrectPosition(moveToObject),
                   GetCorrectPosition(GetAgentPos())) > 80) yield return null;

        agentController.Target = null;

        yield return currentObject.StartCoroutine(currentObject.ProcessOrder());
    }

    public Vector3 GetCorrectPosition(Vector3 input)
    {
        // Drops the height, so only ground-plane distance counts toward arrival. For example, (10,
        // 5, 20) becomes (10, 0, 20).
        return new Vector3(input.x, 0, input.z);
    }
}
