// Stand-in for Unity's engine: its serializer's part here: Instantiate's remapping copy and JSON filling of ScriptableObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;
        static readonly Assembly StandIn = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The stand-in's own types are native: all their fields are state. Game types: Unity's rule.
        static bool IsNative(Type type) => type.Assembly == StandIn;

        // Fields Unity would serialize on this type (walking base types down to the engine base classes).
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
            }
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (IsNative(t) ? !f.IsLiteral : IsSerializedField(f))
                    {
                        fields.Add(f);
                    }
                }
            }
            FieldInfo[] result = fields.ToArray();
            lock (fieldCache)
            {
                fieldCache[type] = result;
            }
            return result;
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(UnityEventBase).IsAssignableFrom(t) || IsNative(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Unity does not serialize nested containers such as int[][] or an array of lists.
                // Here the element check recurses, so those still count as serializable.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            // The game's own [Serializable] classes and structs; not the BCL's (HashSet, Dictionary, delegates, ...).
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so)
                {
                    Engine.SendAssetAwake(so);
                }
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.deferDepth++;
            try
            {
                root = CopyStructure(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, pair.Value, map, 0);
                    }
                }
                root.home = GameObject.Home.Scene;
                if (parent != null)
                {
                    root.transformComponent.Attach(parent);
                    if (worldSpace)
                    {
                        root.transformComponent.position = source.transformComponent.position;
                        root.transformComponent.rotation = source.transformComponent.rotation;
                    }
                }
                else
                {
                    root.transformComponent.m_LocalPosition = source.transformComponent.position;
                    root.transformComponent.m_LocalRotation = source.transformComponent.rotation;
                }
                if (placed)
                {
                    root.transformComponent.position = position;
                    root.transformComponent.rotation = rotation;
                }
            }
            finally
            {
                Engine.deferDepth--;
            }
            Engine.RefreshTree(root);
            return original is Component ? map[original] : root;
        }

        // Objects, transforms and components (constructed, fields not yet copied), in hierarchy order.
        static GameObject CopyStructure(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transformComponent] = copy.transformComponent;
            copy.transformComponent.CopyLocalFrom(source.transformComponent);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.go = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (Transform child in source.transformComponent.children)
            {
                GameObject childCopy = CopyStructure(child.go, map);
                childCopy.transformComponent.Attach(copy.transformComponent);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    // A null field stays null in the copy. Unity's serializer gives a field of a
                    // [Serializable] class type a new default instance instead of null.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string:
                case Delegate:
                    return value;
                case UnityEventBase e:
                    var events = (UnityEventBase)CreateInstance(e.GetType());
                    events.CopyListenersFrom(e, target => target is Object o && map.TryGetValue(o, out Object copy) ? copy : null);
                    return events;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > MaxDepth || (type.IsValueType && IsNative(type)))
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                // Lists (and the stand-in's own dictionaries): a new collection of copied items.
                var copy = (IEnumerable)Activator.CreateInstance(type);
                if (value is IDictionary dictionary)
                {
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        ((IDictionary)copy)[entry.Key] = CopyValue(entry.Value, map, depth + 1);
                    }
                }
                else
                {
                    foreach (object item in (IList)value)
                    {
                        ((IList)copy).Add(CopyValue(item, map, depth + 1));
                    }
                }
                return copy;
            }
            if (IsNative(type) || IsSerializableType(type))
            {
                object copy = CreateInstance(type);
                CopyFields(value, copy, map, depth);
                return copy;
            }
            return value;
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            return Activator.CreateInstance(type, true);
        }

        // JsonUtility-like: serialized fields matched by name (or a FormerlySerializedAs name); missing ones keep their value.
        internal static void FillFromJson(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (TryGetProperty(json, f, out JsonElement element))
                {
                    f.SetValue(target, ReadJson(element, f.FieldType, f.GetValue(target)));
                }
            }
        }

        static bool TryGetProperty(JsonElement json, FieldInfo f, out JsonElement element)
        {
            if (json.TryGetProperty(f.Name, out element))
            {
                return true;
            }
            foreach (FormerlySerializedAsAttribute former in f.GetCustomAttributes<FormerlySerializedAsAttribute>())
            {
                if (json.TryGetProperty(former.oldName, out element))
                {
                    return true;
                }
            }
            return false;
        }

        static object ReadJson(JsonElement json, Type type, object existing)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                // JSON null leaves a class-typed field null here. Unity's serializer never keeps
                // null in a field of a [Serializable] class type; it creates a default instance.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, json.GetString(), true)
                    : Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive)
            {
                double number = json.ValueKind == JsonValueKind.String
                    ? double.Parse(json.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                    : json.GetDouble();
                return Convert.ChangeType(number, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // An extra of the stand-in: a string names the asset to load with Resources.Load.
                return json.ValueKind == JsonValueKind.String ? Resources.Load(json.GetString(), type) : null;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                if (json.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in json.EnumerateArray())
                    {
                        items.Add(ReadJson(item, itemType, null));
                    }
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            object instance = existing ?? CreateInstance(type);
            FillFromJson(instance, json);
            return instance;
        }
    }
}
