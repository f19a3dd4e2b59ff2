// Stand-in for Unity's engine: the player (not a Unity API): host registration, SetField, and the command-driven frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            Engine.scenes[buildIndex] = new Engine.SceneEntry { buildIndex = buildIndex, name = name, build = build };
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            RegisterAsset(path, prefab);
        }

        public static void RegisterAsset(string path, Object asset)
        {
            Resources.registered[Resources.NormalizePath(path)] = asset;
        }

        // An asset root: it and everything parented under it get no messages and are outside every scene.
        public static GameObject CreatePrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.home = GameObject.Home.Asset;
            return prefab;
        }

        // Sets a field (any access level, declared on the type or a base type) the way Unity's scene loader does;
        // a settable property is used when there is no such field. Converts arrays and lists item by item, and a
        // GameObject given for a component field to that component of it.
        public static void SetField(object target, string field, object value)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, target, field));
                    return;
                }
                PropertyInfo p = t.GetProperty(field, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, target, field));
                    return;
                }
            }
            throw new MissingFieldException("SetField: " + target.GetType().FullName + " has no field '" + field + "'");
        }

        static object Convert(object value, Type type, object target, string field)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (typeof(Component).IsAssignableFrom(type) && (value is GameObject || value is Component))
            {
                GameObject go = value as GameObject ?? ((Component)value).gameObject;
                Component component = go.GetComponent(type);
                if (component is null)
                {
                    throw new ArgumentException("SetField " + target.GetType().Name + "." + field + ": " + go.name + " has no " + type.Name);
                }
                return component;
            }
            if (type == typeof(GameObject) && value is Component c)
            {
                return c.gameObject;
            }
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if ((type.IsArray || isList) && value is IEnumerable items && !(value is string))
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var converted = new List<object>();
                foreach (object item in items)
                {
                    converted.Add(Convert(item, itemType, target, field));
                }
                if (isList)
                {
                    var list = (IList)Activator.CreateInstance(type);
                    converted.ForEach(item => list.Add(item));
                    return list;
                }
                Array array = Array.CreateInstance(itemType, converted.Count);
                for (int i = 0; i < converted.Count; i++)
                {
                    array.SetValue(converted[i], i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return value is string name ? Enum.Parse(type, name) : Enum.ToObject(type, value);
            }
            if (type.IsPrimitive && value is IConvertible)
            {
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new ArgumentException("SetField " + target.GetType().Name + "." + field + ": cannot use a " + value.GetType().Name + " as " + type.Name);
        }

        // Loads scene 0, runs one frame, then runs the commands read one a line until `quit`, the end of the input
        // or Application.Quit(). Debug output and the player's own lines go to `output`.
        public static int Run(TextReader input, TextWriter output)
        {
            Engine.output = output;
            // The invariant culture keeps command parsing and "0.00" output the same on every
            // machine locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Engine.BeginPlaying();
            SceneManagement.SceneManager.LoadScene(0);
            RunFrame();
            string line;
            while (!Engine.quitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith('#'))
                {
                    continue;
                }
                if (!Execute(line))
                {
                    break;
                }
                output.Flush();
            }
            Engine.SendToLiveBehaviours("OnApplicationQuit");
            output.Flush();
            return 0;
        }

        static void RunFrame()
        {
            Engine.Frame();
            Input.Clear();
        }

        // Returns false on `quit`.
        static bool Execute(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "quit":
                    return false;
                case "wait":
                    // A wait with an unparsable number falls through to "unknown command".
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        break;
                    }
                    // Frames count at 30 per second. For example, "wait 0.5" gives
                    // Math.Round(15.0) = 15 frames, while "wait 0.01" rounds 0.3 to 0 and runs
                    // none.
                    int frames = (int)Math.Round(seconds * 30.0);
                    for (int i = 0; i < frames && !Engine.quitRequested; i++)
                    {
                        RunFrame();
                    }
                    return true;
                case "show":
                    Show(rest);
                    return true;
                case "click":
                case "hover":
                case "leave":
                    if (rest.Length > 0)
                    {
                        GameObject target = Resolve(rest);
                        if (target != null)
                        {
                            Input.pointer = target.transformComponent.position;
                            Input.mouseDown[0] = verb == "click";
                            Engine.pendingInput = () => Point(verb, target);
                            RunFrame();
                        }
                        return true;
                    }
                    break;
                case "type":
                    if (rest.Length > 0)
                    {
                        TypeText(rest);
                        return true;
                    }
                    break;
                case "set":
                    if (rest.LastIndexOf(' ') > 0)
                    {
                        // The value is taken after the last space, so the path may itself contain
                        // spaces. For example, "set Menu/Volume Slider 0.5" gives the path
                        // "Menu/Volume Slider" and the value "0.5".
                        Set(rest.Substring(0, rest.LastIndexOf(' ')).Trim(), rest.Substring(rest.LastIndexOf(' ') + 1));
                        return true;
                    }
                    break;
                case "key":
                    // Enum.TryParse also accepts numeric strings such as "13", so the int check
                    // limits keys to names.
                    if (Enum.TryParse(rest, true, out KeyCode key) && !int.TryParse(rest, out _))
                    {
                        Input.keysDown.Add(key);
                        RunFrame();
                    }
                    else
                    {
                        Engine.WriteLine("unknown key: " + rest);
                    }
                    return true;
            }
            Engine.WriteLine("unknown command: " + line);
            return true;
        }

        static void TypeText(string rest)
        {
            int space = rest.IndexOf(' ');
            string path = space < 0 ? rest : rest.Substring(0, space);
            string text = space < 0 ? "" : rest.Substring(space + 1);
            GameObject target = Resolve(path);
            if (target == null)
            {
                return;
            }
            if (target.GetComponent<InputField>() is null)
            {
                Engine.WriteLine("no InputField at " + path);
                return;
            }
            Engine.pendingInput = () =>
            {
                var field = target.GetComponent<InputField>();
                if (field && field.IsActive() && field.IsInteractable())
                {
                    field.text = text;
                    field.onEndEdit.Invoke(field.text);
                }
            };
            RunFrame();
        }

        static void Set(string path, string value)
        {
            GameObject target = Resolve(path);
            if (target == null)
            {
                return;
            }
            if (target.GetComponent<Slider>() is Slider && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                Engine.pendingInput = () =>
                {
                    var slider = target.GetComponent<Slider>();
                    if (slider && slider.IsActive() && slider.IsInteractable())
                    {
                        slider.value = number;
                    }
                };
            }
            else if (target.GetComponent<Toggle>() is Toggle && bool.TryParse(value, out bool on))
            {
                Engine.pendingInput = () =>
                {
                    var toggle = target.GetComponent<Toggle>();
                    if (toggle && toggle.IsActive() && toggle.IsInteractable())
                    {
                        toggle.isOn = on;
                    }
                };
            }
            else
            {
                Engine.WriteLine("cannot set " + path + " to " + value);
                return;
            }
            RunFrame();
        }

        // The input phase of a click/hover/leave frame. A CanvasGroup that does not block raycasts lets it through.
        static void Point(string verb, GameObject target)
        {
            // No raycast is done, so the event reaches the resolved object whatever lies over it.
            // Unity's EventSystem would hit the topmost object instead.
            if (target.destroyed || !target.activeInHierarchy || !CanvasGroup.Allow(target, g => g.blocksRaycasts))
            {
                return;
            }
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = target.transformComponent.position,
                pointerEnter = target,
            };
            switch (verb)
            {
                case "click":
                    data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                    SendMouse(target, "OnMouseDown");
                    ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                    SendMouse(target, "OnMouseUp");
                    ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(target, h => h.OnPointerClick(data));
                    SendMouse(target, "OnMouseUpAsButton");
                    break;
                case "hover":
                    ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
                    SendMouse(target, "OnMouseEnter");
                    break;
                case "leave":
                    ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(target, h => h.OnPointerExit(data));
                    SendMouse(target, "OnMouseExit");
                    break;
            }
        }

        static void SendMouse(GameObject target, string message)
        {
            foreach (Component c in target.components.ToArray())
            {
                if (c.live && c is MonoBehaviour)
                {
                    Engine.Send(c, message);
                }
            }
        }

        // An absolute path from a root among active objects; else a name that exactly one active object has.
        static GameObject Resolve(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Engine.Roots())
            {
                GameObject found = root.active ? Walk(root, parts, 0) : null;
                if (found != null)
                {
                    return found;
                }
            }
            if (!path.Contains('/'))
            {
                var named = new List<GameObject>();
                foreach (GameObject go in Engine.objects)
                {
                    if (!go.destroyed && go.name == path && !go.IsAsset && go.activeInHierarchy)
                    {
                        named.Add(go);
                    }
                }
                // The name fallback only applies to a path without '/'. Two active objects with
                // the same name give "ambiguous path" and null.
                if (named.Count == 1)
                {
                    return named[0];
                }
                if (named.Count > 1)
                {
                    Engine.WriteLine("ambiguous path: " + path);
                    return null;
                }
            }
            Engine.WriteLine("unknown path: " + path);
            return null;
        }

        static GameObject Walk(GameObject go, string[] parts, int index)
        {
            if (go.name != parts[index])
            {
                return null;
            }
            if (index == parts.Length - 1)
            {
                return go;
            }
            foreach (Transform child in go.transformComponent.children)
            {
                GameObject found = child.go.active ? Walk(child.go, parts, index + 1) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static void Show(string path)
        {
            if (path.Length == 0)
            {
                foreach (GameObject root in Engine.Roots())
                {
                    ShowTree(root, 0);
                }
                return;
            }
            GameObject target = Resolve(path);
            if (target != null)
            {
                ShowTree(target, 0);
            }
        }

        static void ShowTree(GameObject go, int depth)
        {
            if (!go.active)
            {
                return;
            }
            Engine.WriteLine(new string(' ', depth * 2) + Describe(go));
            foreach (Transform child in go.transformComponent.children)
            {
                ShowTree(child.go, depth + 1);
            }
        }

        // `Name` then, per enabled component with a visible value: "text", [sprite], fill=0.50, =0.50, [x]/[ ], (disabled).
        static string Describe(GameObject go)
        {
            var line = new StringBuilder(go.name);
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && !b.enabled || c is Renderer r && !r.enabled)
                {
                    continue;
                }
                switch (c)
                {
                    case TMP_Text tmp:
                        line.Append(" \"").Append(Escape(tmp.text)).Append('"');
                        break;
                    case Text text:
                        line.Append(" \"").Append(Escape(text.text)).Append('"');
                        break;
                    case InputField field:
                        line.Append(" \"").Append(Escape(field.text)).Append('"');
                        break;
                    case Image image:
                        if (image.sprite)
                        {
                            line.Append(" [").Append(image.sprite.name).Append(']');
                        }
                        if (image.fillAmount < 1f)
                        {
                            line.Append(" fill=").Append(Number(image.fillAmount));
                        }
                        break;
                    case SpriteRenderer sprite when sprite.sprite:
                        line.Append(" [").Append(sprite.sprite.name).Append(']');
                        break;
                    case Slider slider:
                        line.Append(" =").Append(Number(slider.value));
                        break;
                    case Toggle toggle:
                        line.Append(toggle.isOn ? " [x]" : " [ ]");
                        break;
                    case Button button when !button.IsInteractable():
                        line.Append(" (disabled)");
                        break;
                }
            }
            return line.ToString();
        }

        static string Number(float value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        static string Escape(string text)
        {
            // CRLF is replaced first so it becomes one literal \n rather than two, which keeps
            // each described object on one line.
            return (text ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }
    }
}
