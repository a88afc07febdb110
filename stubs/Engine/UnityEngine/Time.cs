// Stand-in for Unity's UnityEngine.Time (advanced by the stand-in's frame loop, StandIn.Step).
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        // Time of the frames run so far (StandIn.Step's frame lengths), unaffected by timeScale.
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// deltaTime is the caller's frame length times the scale, with no cap. Unity also limits
        /// it by maximumDeltaTime.
        /// </summary>
        internal static void BeginFrame(float frameSeconds)
        {
            frameCount++;
            unscaledDeltaTime = frameSeconds;
            unscaledTime += frameSeconds;
            deltaTime = frameSeconds * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
