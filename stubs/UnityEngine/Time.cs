// Stand-in for Unity's Time (not the engine): fixed frame steps advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static double scaledTotal;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Unlike Unity, there is no smoothing: this is the last deltaTime.
        /// </summary>
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float time
        {
            get { return (float)scaledTotal; }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            scaledTotal += deltaTime;
            frameCount++;
        }

        internal static void ResetAll()
        {
            timeScale = 1f;
            scaledTotal = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }
}
