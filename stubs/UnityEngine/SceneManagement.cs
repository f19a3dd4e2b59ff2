// Stand-in for Unity's engine: scenes (registered in code by the host), SceneManager and AsyncOperation.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone => done;

        /// <summary>
        /// Progress jumps from 0 straight to 1, unlike Unity, which reports values in between while
        /// a load runs.
        /// </summary>
        public float progress => done ? 1f : 0f;

        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        readonly int handle;

        internal Scene(int handle, int buildIndex, string name)
        {
            this.handle = handle;
            this.buildIndex = buildIndex;
            this.name = name;
        }

        internal static Scene None => new Scene(0, -1, "");

        internal static Scene DontDestroyOnLoadScene => new Scene(-1, -1, "DontDestroyOnLoad");

        public int buildIndex { get; }

        public string name { get; }

        public bool IsValid()
        {
            return handle != 0;
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestSceneLoad(sceneBuildIndex, null);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestSceneLoad(-1, sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.RequestSceneLoad(sceneBuildIndex, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestSceneLoad(-1, sceneName);
        }
    }
}
