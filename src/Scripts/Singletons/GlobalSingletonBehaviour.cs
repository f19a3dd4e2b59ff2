using UnityEngine;

// A singleton kept across scene loads; a second copy removes itself.
public class GlobalSingletonBehaviour<T> : LocalSingletonBehaviour<T> where T : GlobalSingletonBehaviour<T>
{
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
        DoAwake();
    }
}
