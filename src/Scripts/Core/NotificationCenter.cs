/*
 * Keeps a list of Component observers for each notification name and delivers each post to every
 * live observer by reflection, searching its type and then its base types for a handler. Lists
 * grow through AddObserver, and shrink on RemoveObserver or when a destroyed observer is met
 * during a post.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Observers get a call of their method named like the notification, with the Notification or without a parameter.
public class NotificationCenter
{
    /// <summary>
    /// Non-public instance methods count, so handlers may be private.
    /// </summary>
    private const BindingFlags HandlerFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static readonly NotificationCenter defaultCenter = new NotificationCenter();

    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.TryGetValue(name, out List<Component> list))
        {
            list = new List<Component>();
            observers.Add(name, list);
        }
        // An observer is listed once per name, so adding it twice still gives one call per post.
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void RemoveObserver(Component observer, string name)
    {
        if (observers.TryGetValue(name, out List<Component> list))
        {
            list.Remove(observer);
        }
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(sender, name, null);
    }

    public void PostNotification(Component sender, string name, object data)
    {
        if (!observers.TryGetValue(name, out List<Component> list))
        {
            return;
        }
        // Destroyed components compare equal to null in Unity and are pruned here.
        list.RemoveAll(observer => observer == null);
        var notification = new Notification(sender, name, data);
        // Iterates a copy, so handlers may add or remove observers during the post.
        foreach (Component observer in list.ToArray())
        {
            if (observer == null)
            {
                continue;
            }
            // A one-parameter method wins over a parameterless one of the same name; an observer
            // with neither is skipped.
            MethodInfo handler = FindHandler(observer.GetType(), name, 1) ?? FindHandler(observer.GetType(), name, 0);
            // DoNotWrapExceptions lets a handler's exception propagate unwrapped, ending delivery
            // to the observers after it.
            handler?.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, handler.GetParameters().Length == 1 ? new object[] { notification } : null, null);
        }
    }

    private static MethodInfo FindHandler(System.Type type, string name, int parameters)
    {
        for (; type != null; type = type.BaseType)
        {
            // DeclaredOnly together with the base-type walk finds the most derived match first,
            // including private methods of base classes.
            foreach (MethodInfo method in type.GetMethods(HandlerFlags | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name && method.GetParameters().Length == parameters)
                {
                    return method;
                }
            }
        }
        return null;
    }
}
