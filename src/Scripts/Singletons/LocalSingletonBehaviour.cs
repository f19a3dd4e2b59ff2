using UnityEngine;

public class LocalSingletonBehaviour<T> : MonoBehaviour where T : LocalSingletonBehaviour<T>
{
    protected static T instance;

    // One per scene. A component whose own Awake hides this one is still found in its scene.
    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    public static T Instance => I;

    private void Awake()
    {
        instance = (T)this;
        DoAwake();
    }

    public virtual void DoAwake()
    {
    }
}
