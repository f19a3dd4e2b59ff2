// Stand-in for Unity's engine: Time. Every frame is 1/30 s of unscaled time; scaled time follows timeScale.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame advances exactly this much, unlike Unity, where frame time is measured.
        /// </summary>
        internal const float FrameSeconds = 1f / 30f;

        public static float deltaTime => FrameSeconds * Engine.timeScale;

        public static float unscaledDeltaTime => FrameSeconds;

        public static float time => (float)Engine.time;

        public static float unscaledTime => (float)Engine.unscaledTime;

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount => Engine.frameCount;
    }
}
