/*
 * A message for observers: the sending component, a name and an untyped payload that receivers
 * cast.
 */
using UnityEngine;

public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component aSender, string aName, object aData)
    {
        sender = aSender;
        name = aName;
        data = aData;
    }
}
