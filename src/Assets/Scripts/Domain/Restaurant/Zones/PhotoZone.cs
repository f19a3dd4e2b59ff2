/*
 * Clickable photo spot that allows one pending order. Processing tells its ClientController that
 * the waiter arrived, waits one frame, then frees the marker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class PhotoZone : InteractiveObject
{
    // La zona de foto necesita apuntar al cliente al que hay que visitar
    [SerializeField] private ClientController clientController;
    [SerializeField] private SpriteRenderer spriteRenderer;

    public ClientController ClientController
    {
        get
        {
            return clientController;
        }
        set
        {
            clientController = value;
        }
    }

    protected override void Awake()
    {
        // Places the first marker 420 units left of the zone; this must be set before base Awake.
        pointerVericalOffset = new Vector3(-420f, 0f, 0f);
        base.Awake();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!TransitionManager.I.CurrentSceneIsGame())
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }

        if (pointers.Count < 1)
        {
            AddOrder();
        }
    }

    protected override IEnumerator Processing()
    {
        // With no client assigned, the arrival call is skipped but the marker is still freed.
        if (ClientController != null)
        {
            ClientController.WaiterArrived();
        }

        yield return null;

        CleanPointer();
    }
}
