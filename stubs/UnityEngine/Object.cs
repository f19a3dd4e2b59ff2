// Stand-in for Unity's engine: Object (null-on-destroy, Instantiate, Destroy, Find), ScriptableObject, plain assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine.Object. A destroyed object compares equal to null and converts to
    /// false. Destroy only hands the object to Engine to schedule its removal, and every
    /// Instantiate overload forwards to Serializer.
    /// </summary>
    public class Object
    {
        static int nextInstanceId;

        readonly int instanceId = ++nextInstanceId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return Name; }
            set { Name = value; }
        }

        internal virtual string Name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Equals uses reference identity, so on a destroyed object Equals(null) is false here. In
        /// Unity it is true, matching ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            GameObject root = go.transform.root.gameObject;
            if (root.home != GameObject.Home.Asset)
            {
                root.home = GameObject.Home.DontDestroyOnLoad;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Serializer.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Serializer.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Serializer.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serializer.Instantiate(original, null, false, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Serializer.Instantiate(original, parent, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindObjects(typeof(T), false))
            {
                return (T)o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), includeInactive))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateSilently(type);
            Engine.SendAssetAwake(so);
            return so;
        }

        internal static ScriptableObject CreateSilently(Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("Cannot create a ScriptableObject of type " + type);
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    /// <summary>
    /// Sprite, Texture, Texture2D and Material are empty here and carry only a name, unlike Unity's
    /// classes, which hold size, pixel or shader data.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
    }
}
