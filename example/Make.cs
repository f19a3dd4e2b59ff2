// What the scene builders share: objects, UI elements and serialized fields, set the way a scene file holds them.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public static GameObject Object(string name, GameObject parent = null, bool active = true)
    {
        // A new object starts at the scene root. SetParent with false keeps its local position,
        // rotation and scale unchanged under the parent.
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        // With active false the object and its children start disabled; Common.Window relies on
        // this to keep windows closed.
        go.SetActive(active);
        return go;
    }

    // A component with its serialized fields: Add<T>(go, "field", value, "field", value, ...).
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // An object that already has a T gets that same component back, so repeated Add<T> calls
        // on one object set fields on a single instance.
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    public static void Set(object target, params object[] fields)
    {
        // Fields come in name and value pairs. An odd count throws IndexOutOfRangeException on the
        // last name, and a name that is not a string throws InvalidCastException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Player.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }

    public static TextMeshProUGUI Text(GameObject parent, string name, string text = "")
    {
        var label = Add<TextMeshProUGUI>(Object(name, parent));
        label.text = text;
        return label;
    }

    public static Image Image(GameObject parent, string name, Sprite sprite = null)
    {
        var image = Add<Image>(Object(name, parent));
        image.sprite = sprite;
        return image;
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick = null)
    {
        var button = Add<Button>(Object(name, parent));
        // With no listener the button is still returned, so callers can add components or
        // listeners to it later, as Common.Pause does with ButtonContinue.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Toggle Toggle(GameObject parent, string name, UnityAction<bool> onChange)
    {
        var toggle = Add<Toggle>(Object(name, parent));
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    public static Slider Slider(GameObject parent, string name, UnityAction<float> onChange)
    {
        var slider = Add<Slider>(Object(name, parent));
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    // A prefab that Resources.Load finds under path.
    public static GameObject Prefab(string path, string name)
    {
        GameObject prefab = Player.CreatePrefab(name);
        Player.RegisterPrefab(path, prefab);
        return prefab;
    }

    /// <summary>
    /// Resources.Load gives null when nothing is at the path, and the field that receives it is
    /// then null.
    /// </summary>
    public static Sprite Sprite(string path) => Resources.Load<Sprite>(path);
}
