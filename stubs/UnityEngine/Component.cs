// Stand-in for Unity's engine: Component and Behaviour (the enabled flag with OnEnable/OnDisable).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        // Lifecycle bookkeeping, driven by Engine.Refresh: Awake ran / OnEnable delivered and not undone / Start ran.
        internal bool awoken;
        internal bool live;
        internal bool started;
        internal Engine.MessageTable messages;

        public GameObject gameObject => go;

        public Transform transform => go.transformComponent;

        internal override string Name
        {
            get { return go != null ? go.name : base.Name; }
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
                else
                {
                    base.Name = value;
                }
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        // Behaviour's enabled flag; plain components are always on.
        internal virtual bool EnabledFlag => true;

        // Per-frame work of the stand-in's own components (Animator, AudioSource, ...), run in the Update phase.
        internal virtual void Tick()
        {
        }

        internal virtual bool Ticks => false;

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return go.GetComponentInParent<T>(includeInactive);
        }

        /// <summary>
        /// This stub has no overload that takes SendMessageOptions, and a message that no component
        /// answers is dropped without the error Unity logs by default.
        /// </summary>
        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;

        internal override bool EnabledFlag => m_Enabled;
    }
}
