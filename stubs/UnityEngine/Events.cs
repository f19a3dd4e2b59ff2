// Stand-in for Unity's engine: UnityEvent and UnityAction. Listeners are plain delegates, called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }

        protected void RemoveDelegate(Delegate listener)
        {
            // Only the first matching listener is removed, while Unity removes every listener with
            // the same target and method.
            int index = listeners.FindIndex(d => d.Equals(listener));
            if (index >= 0)
            {
                listeners.RemoveAt(index);
            }
        }

        // For Instantiate: a listener on an object of the copied hierarchy is bound to that object's copy.
        internal void CopyListenersFrom(UnityEventBase source, Func<object, object> copyOf)
        {
            listeners.Clear();
            foreach (Delegate d in source.listeners)
            {
                object target = d.Target == null ? null : copyOf(d.Target);
                listeners.Add(target == null ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        /// <summary>
        /// Unity's events also call listeners set in the Inspector; these events hold only
        /// listeners added in code.
        /// </summary>
        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
