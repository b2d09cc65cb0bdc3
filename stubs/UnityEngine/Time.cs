// Stand-in for the Unity engine (UnityEngine): frame time, advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            // No cap applies here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            deltaTime = step * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
        }
    }
}
