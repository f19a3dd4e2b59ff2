// Stand-in for Unity's engine: the world (objects, scenes, time), messages, lifecycle and frame loop; deterministic, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class SceneEntry
        {
            internal int buildIndex;
            internal string name;
            internal Action build;
        }

        sealed class PendingDestroy
        {
            internal Object target;
            internal double dueTime;
        }

        internal static TextWriter output = Console.Out;

        // Every live GameObject (scene, DontDestroyOnLoad and assets), in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();

        // Awake/OnEnable wait while this is above zero: during a scene build, an Instantiate copy, and before Run.
        internal static int deferDepth = 1;

        internal static double time;
        internal static double unscaledTime;
        internal static float timeScale = 1f;
        internal static int frameCount;
        internal static bool quitRequested;

        internal static readonly SortedDictionary<int, SceneEntry> scenes = new SortedDictionary<int, SceneEntry>();
        internal static Scene activeScene = Scene.None;
        static int nextSceneHandle;
        static SceneEntry pendingScene;
        static readonly List<AsyncOperation> pendingSceneOperations = new List<AsyncOperation>();

        // The input of the current frame, set by the player before it runs the frame.
        internal static Action pendingInput;

        // Components that turned live and wait for Start.
        static readonly List<Component> startQueue = new List<Component>();

        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void WriteLine(string line)
        {
            output.WriteLine(line);
        }

        // ---- Messages -------------------------------------------------------------------------------------------

        // The method called `name` with `parameterCount` parameters on the type or a base type, any access level.
        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (messageCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messageCache[key] = found;
            return found;
        }

        // The per-frame messages of a component's type, looked up once per type.
        internal sealed class MessageTable
        {
            internal MethodInfo start;
            internal MethodInfo update;
            internal MethodInfo lateUpdate;
        }

        static readonly Dictionary<Type, MessageTable> messageTables = new Dictionary<Type, MessageTable>();

        static MessageTable MessagesOf(Component c)
        {
            if (c.messages == null)
            {
                Type type = c.GetType();
                if (!messageTables.TryGetValue(type, out c.messages))
                {
                    bool script = c is MonoBehaviour;
                    c.messages = new MessageTable
                    {
                        start = script ? FindMethod(type, "Start", 0) : null,
                        update = script ? FindMethod(type, "Update", 0) : null,
                        lateUpdate = script ? FindMethod(type, "LateUpdate", 0) : null,
                    };
                    messageTables[type] = c.messages;
                }
            }
            return c.messages;
        }

        // Calls an engine message; an exception is logged and the frame goes on; an IEnumerator result is started
        // as a coroutine, as Unity does for `IEnumerator Start()`.
        internal static void Send(object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            Invoke(target, method, args);
        }

        static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // In this stub any message that returns IEnumerator is started as a coroutine,
                // Awake and OnEnable included, while Unity does not run those two as coroutines.
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Unity's default, SendMessageOptions.RequireReceiver, logs an error when no component has
        /// the method, while this stub logs nothing in that case.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                {
                    continue;
                }
                MethodInfo withArgument = FindMethod(c.GetType(), name, 1);
                MethodInfo without = FindMethod(c.GetType(), name, 0);
                Type parameterType = withArgument?.GetParameters()[0].ParameterType;
                if (hasValue && withArgument != null && (value == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(value)))
                {
                    Invoke(c, withArgument, new[] { value });
                }
                else if (without != null)
                {
                    Invoke(c, without, Array.Empty<object>());
                }
                else if (withArgument != null && !hasValue)
                {
                    Invoke(c, withArgument, new[] { parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null });
                }
            }
        }

        internal static void SendAssetAwake(ScriptableObject asset)
        {
            Send(asset, "Awake");
            Send(asset, "OnEnable");
        }

        // ---- Lifecycle ------------------------------------------------------------------------------------------

        // Brings one component in line with its object: Awake once when the object is first active in a scene,
        // OnEnable/OnDisable as it turns live or not; a deactivated or destroyed object's coroutines stop.
        internal static void Refresh(Component c)
        {
            GameObject go = c.go;
            bool canAwake = !c.destroyed && go.activeInHierarchy && !go.IsAsset;
            if (c.live && !(canAwake && c.EnabledFlag))
            {
                c.live = false;
                if (c is MonoBehaviour)
                {
                    Send(c, "OnDisable");
                }
            }
            if (!canAwake)
            {
                if (c is MonoBehaviour behaviour)
                {
                    Coroutines.StopAll(behaviour);
                }
                return;
            }
            if (deferDepth > 0)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Send(c, "Awake");
                }
            }
            if (!c.live && !c.destroyed && c.EnabledFlag && go.activeInHierarchy && !go.IsAsset)
            {
                c.live = true;
                if (!c.started)
                {
                    startQueue.Add(c);
                }
                if (c is MonoBehaviour)
                {
                    Send(c, "OnEnable");
                }
            }
        }

        // Refresh of an object and its descendants, parents first, siblings and components in order.
        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
            {
                RefreshTree(child.go);
            }
        }

        static void RefreshAllRoots()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformComponent.parentTransform == null && go.home != GameObject.Home.Asset)
                {
                    RefreshTree(go);
                }
            }
        }

        // ---- Destruction ----------------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target is GameObject go && go.IsAsset || target is Component c && c.go.IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            pendingDestroys.Add(new PendingDestroy { target = target, dueTime = time + delay });
        }

        static void DestroyDue()
        {
            var due = new List<Object>();
            foreach (PendingDestroy p in pendingDestroys)
            {
                if (time + 1e-6 >= p.dueTime)
                {
                    due.Add(p.target);
                }
            }
            pendingDestroys.RemoveAll(p => time + 1e-6 >= p.dueTime);
            foreach (Object target in due)
            {
                DestroyNow(target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    DestroyObject(go);
                    break;
                case Component c:
                    DestroyComponents(new List<Component> { c });
                    c.go.components.Remove(c);
                    break;
                default:
                    target.destroyed = true;
                    break;
            }
        }

        static void DestroyObject(GameObject go)
        {
            var subtree = new List<GameObject>();
            CollectSubtree(go, subtree);
            var components = new List<Component>();
            foreach (GameObject g in subtree)
            {
                components.AddRange(g.components);
            }
            DestroyComponents(components);
            go.transformComponent.Attach(null);
            foreach (GameObject g in subtree)
            {
                g.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void CollectSubtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformComponent.children)
            {
                CollectSubtree(child.go, into);
            }
        }

        // OnDisable for the live ones, then OnDestroy for those whose Awake ran; coroutines stop.
        static void DestroyComponents(List<Component> components)
        {
            foreach (Component c in components)
            {
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
            }
            foreach (Component c in components)
            {
                if (c.awoken && c is MonoBehaviour)
                {
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                if (c is MonoBehaviour behaviour)
                {
                    Coroutines.StopAll(behaviour);
                }
            }
        }

        // ---- Finding --------------------------------------------------------------------------------------------

        // Components (or GameObjects) of a type on scene and DontDestroyOnLoad objects, in creation order.
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.IsAsset || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // Scene and DontDestroyOnLoad roots, in creation order.
        internal static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && go.transformComponent.parentTransform == null && go.home != GameObject.Home.Asset)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // ---- Scenes ---------------------------------------------------------------------------------------------

        internal static int SceneCount
        {
            get
            {
                int count = 0;
                foreach (int index in scenes.Keys)
                {
                    count = Math.Max(count, index + 1);
                }
                return count;
            }
        }

        internal static AsyncOperation RequestSceneLoad(int buildIndex, string name)
        {
            SceneEntry entry = null;
            foreach (SceneEntry s in scenes.Values)
            {
                if (name == null ? s.buildIndex == buildIndex : s.name == name)
                {
                    entry = s;
                    break;
                }
            }
            if (entry == null)
            {
                Debug.LogError(name == null
                    ? "Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings."
                    : "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingScene = entry;
            var operation = new AsyncOperation();
            pendingSceneOperations.Add(operation);
            return operation;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            SceneEntry entry = pendingScene;
            var operations = pendingSceneOperations.ToArray();
            pendingScene = null;
            pendingSceneOperations.Clear();

            foreach (GameObject root in Roots())
            {
                if (root.home == GameObject.Home.Scene)
                {
                    DestroyNow(root);
                }
            }
            activeScene = new Scene(++nextSceneHandle, entry.buildIndex, entry.name);
            deferDepth++;
            try
            {
                entry.build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferDepth--;
            }
            RefreshAllRoots();
            foreach (AsyncOperation operation in operations)
            {
                operation.done = true;
            }
        }

        // ---- The frame ------------------------------------------------------------------------------------------

        // Called once by the player before its first frame: what was built before it gets Awake/OnEnable now.
        internal static void BeginPlaying()
        {
            if (deferDepth > 0)
            {
                deferDepth--;
            }
            RefreshAllRoots();
        }

        /// <summary>
        /// This frame has no FixedUpdate or physics step, so unlike Unity it never sends
        /// FixedUpdate to behaviours.
        /// </summary>
        internal static void Frame()
        {
            if (frameCount > 0)
            {
                time += Time.FrameSeconds * timeScale;
                unscaledTime += Time.FrameSeconds;
            }
            frameCount++;

            LoadPendingScene();

            if (pendingInput != null)
            {
                Action input = pendingInput;
                pendingInput = null;
                Guard(input);
            }

            RunStarts();
            List<Component> updatable = Updatable();
            RunUpdates(updatable, false);
            Coroutines.ResumeDue();
            RunUpdates(updatable, true);
            Coroutines.ResumeEndOfFrame();
            DestroyDue();
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Start for every behaviour that turned live and has not had it, in the order they turned live; those that
        // turn live meanwhile get it in this phase too.
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Component[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Component c in batch)
                {
                    if (c.started || !c.live)
                    {
                        continue;
                    }
                    c.started = true;
                    if (c is MonoBehaviour)
                    {
                        Call(c, MessagesOf(c).start);
                    }
                }
            }
        }

        // The started, live components that have per-frame work, in creation order of their objects.
        static List<Component> Updatable()
        {
            var list = new List<Component>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c.live && c.started && (c.Ticks || MessagesOf(c).update != null || MessagesOf(c).lateUpdate != null))
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        static void RunUpdates(List<Component> components, bool late)
        {
            foreach (Component c in components)
            {
                if (!c.live)
                {
                    continue;
                }
                if (c is MonoBehaviour)
                {
                    Call(c, late ? MessagesOf(c).lateUpdate : MessagesOf(c).update);
                }
                else if (!late)
                {
                    Guard(c.Tick);
                }
            }
        }

        static void Call(Component c, MethodInfo method)
        {
            if (method != null)
            {
                Invoke(c, method, Array.Empty<object>());
            }
        }

        internal static void SendToLiveBehaviours(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.live && c is MonoBehaviour)
                    {
                        Send(c, message);
                    }
                }
            }
        }
    }
}
