// Scene 11: the loader every transition passes through.
public static class LoaderScene
{
    public static void Build()
    {
        Make.Add<SceneLoader>(Make.Object("Loader"));
    }
}
