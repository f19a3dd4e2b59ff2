namespace Cyvatix.Core
{
    // The same global singleton under the name the audio code uses.
    public class SingletonGlobal<T> : GlobalSingletonBehaviour<T> where T : SingletonGlobal<T>
    {
    }
}
