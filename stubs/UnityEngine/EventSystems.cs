// Stand-in for Unity's engine: EventSystem, pointer event data, handler interfaces and the bubbling of pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[0] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Unity's SetSelectedGameObject also sends deselect and select events to the old and
            // new objects, and does nothing when the object is already selected; this stub only
            // stores the object.
            currentSelectedGameObject = selected;
        }

        void OnEnable()
        {
            enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// Unity keeps the event system passed here so the event data can use it later; this stub
        /// ignores the argument.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
    }

    internal static class ExecuteEvents
    {
        // The first object from the target up through its parents with an active handler of type T gets the
        // event, on every such component; returns that object (or null).
        internal static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> send) where T : class, IEventSystemHandler
        {
            for (Transform t = target.transformComponent; t != null; t = t.parentTransform)
            {
                var handlers = new List<T>();
                foreach (Component c in t.go.components)
                {
                    if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        handlers.Add(handler);
                    }
                }
                if (handlers.Count == 0)
                {
                    continue;
                }
                foreach (T handler in handlers)
                {
                    Engine.Guard(() => send(handler));
                }
                return t.go;
            }
            return null;
        }
    }
}
