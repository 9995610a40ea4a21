// Stand-in for UnityEngine.Time: frame time advanced by the stand-in's frame loop (EngineHost.Frame).
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            inFixedTimeStep = false;
        }
    }
}
