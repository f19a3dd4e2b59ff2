// Scene 0: the global singletons that live through every scene load.
using UnityEngine;

public static class BootScene
{
    public static void Build()
    {
        new GameObject("Boot");
    }
}
