/*
 * Base for clickable scene objects that queue work when tapped. In the game scene, a press on an
 * object with clicking enabled registers it with QueueManager and adds a pooled pointer marker
 * near it, with at most three markers. When the queue reaches the object, ProcessOrder runs the
 * subclass's Processing coroutine, clears the processing and clicked flags, and tells QueueManager
 * to move on. NotificationCenter messages turn CanClick on or off, either by object name or for
 * all objects, drop queued orders and place the tutorial arrow. Awake always leaves CanClick
 * false, so the object stays inert until a TurnOnObject or SetActiveAllObjects notification
 * enables it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

abstract public class InteractiveObject : RootObject, IPointerDownHandler
{
    public string NameObject
    {
        get
        {
            return nameObject;
        }
        set
        {
            nameObject = value;
        }
    }

    public Transform Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
        }
    }

    public bool IsClicked { get; set; }


    [SerializeField] private Transform target;
    /// <summary>
    /// When false, CleanAllPointers leaves the markers in place; ForceCleanAllPointes ignores this
    /// flag.
    /// </summary>
    [SerializeField] protected bool shouldClear = true;
    /// <summary>
    /// Gates only the global SetActiveAllObjects notification; TurnOnObject by name still enables
    /// an object that has this off.
    /// </summary>
    [SerializeField] private bool IsCanClick = true;
    [SerializeField] protected List<int> requiredValues;

    [HideInInspector] public bool CanClick = true;

    [SerializeField] protected string nameObject = "DefaultObjectName";
    /// <summary>
    /// Gap between adjacent markers; each new marker is placed one offset past the last one, and
    /// the existing markers move back by half an offset.
    /// </summary>
    private readonly Vector3 pointerHorizontalOffset = new Vector3(10f, 0f, 0f);

    /// <summary>
    /// Offset of the first marker from the object's position; subclasses set it before calling base
    /// Awake.
    /// </summary>
    protected Vector3 pointerVericalOffset = Vector3.zero;
    /// <summary>
    /// Live markers, oldest first; the count doubles as the number of pending orders for the click
    /// limit.
    /// </summary>
    public List<Transform> pointers = new List<Transform>();

    protected bool processing;

    protected virtual void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        // Subscriptions live in DoAwake so subclasses can extend or replace them.
        DoAwake();

        CanClick = false;
    }

    protected virtual void DoAwake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!TransitionManager.I.CurrentSceneIsGame())
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }

        if (pointers.Count < 3)
        {
            AddOrder();
        }
    }

    public virtual void AddOrder()
    {
        QueueManager.I.AddTargetToQueue(this);
        AddPointer();
    }

    private void AddPointer()
    {
        var pointer = ObjectPool.I.GetItem(0).transform;

        if (pointers.Count == 0)
        {
            pointer.transform.position = transform.position + pointerVericalOffset;
        }
        else
        {
            // Example with an offset of 10 and the first marker at x: the second marker lands at
            // x+10 and the first moves to x-5.
            pointer.transform.position = pointers[pointers.Count - 1].position + pointerHorizontalOffset;
            foreach (var item in pointers)
            {
                item.position -= (pointerHorizontalOffset / 2f);
            }

            var sr = pointer.GetComponent<SpriteRenderer>();
            sr.sortingOrder++;
        }

        pointers.Add(pointer);
    }

    /// <summary>
    /// Frees the oldest marker, which matches one finished order, and moves the rest back by half
    /// an offset; does nothing when the list is empty.
    /// </summary>
    protected void CleanPointer()
    {
        if (pointers.Count == 0)
        {
            return;
        }

        ObjectPool.I.FreeItem(pointers[0].gameObject);
        pointers.RemoveAt(0);
        for (int i = 0; i < pointers.Count; i++)
        {
            pointers[i].position -= (pointerHorizontalOffset / 2f);
        }
    }

    public virtual void CleanAllPointers()
    {
        if (!shouldClear)
        {
            return;
        }
        for (int i = 0; i < pointers.Count; i++)
        {
            var o = pointers[i];
            ObjectPool.I.FreeItem(o.gameObject);
        }
        pointers.Clear();
    }

    public void ForceCleanAllPointes()
    {
        Debug.Log("ForceCleanPointers");
        var count = pointers.Count;

        for (int i = 0; i < count; i++)
        {
            var o = pointers[i];
            ObjectPool.I.FreeItem(o.gameObject);
        }

        pointers.Clear();
    }

    /// <summary>
    /// Coroutine driven by the queue; the next order starts only after Processing completes, so the
    /// subclass decides how long the object stays busy.
    /// </summary>
    public IEnumerator ProcessOrder()
    {
        processing = true;

        yield return Processing();

        processing = false;
        IsClicked = false;

        QueueManager.I.NextOrder();
    }

    private void TurnOnObject(Notification notification)
    {
        // The payload must be a string; only the object whose NameObject matches reacts.
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        CanClick = true;
    }

    private void TurnOffObject(Notification notification)
    {
        if (!((string)notification.data).Equals(NameObject))
        {
            return;
        }

        CanClick = false;

        // Drops this object's queue entries first, then frees its markers, so neither outlives the
        // other.
        QueueManager.I.RemoveTargetsFromQueue(this);

        CleanAllPointers();
    }

    private void SetActiveAllObjects(Notification notification)
    {
        if (!IsCanClick)
        {
            return;
        }

        CanClick = (bool)notification.data;
    }

    abstract protected IEnumerator Processing();


    /// <summary>
    /// Programmatic click: it skips the three-marker cap that OnPointerDown applies and marks the
    /// object clicked until ProcessOrder finishes.
    /// </summary>
    public void SimulateClick()
    {
        if (!TransitionManager.I.CurrentSceneIsGame())
        {
            return;
        }

        if (!CanClick)
        {
            return;
        }

        AddOrder();

        IsClicked = true;
    }

    protected virtual void OnRotateArrow(Notification notification)
    {
        // The payload must be a DataTutorialArrow; the cast throws on any other type.
        var data = (DataTutorialArrow)notification.data;
        if (!data.NameObject.Equals(NameObject))
        {
            return;
        }

        TutorialManager.I.SetArrow(gameObject, data.SideArrow, data.OffsetArrow);

    }
}
