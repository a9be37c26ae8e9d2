// Stand-in for Unity's Time: simulated time, advanced by a fixed step each frame the host runs; realtimeSinceStartup is real time.
namespace UnityEngine
{
    /// <summary>
    /// Each Advance adds fixedDeltaTime times timeScale, so deltaTime here always equals the scaled
    /// fixed step, unlike Unity's measured frame time.
    /// </summary>
    public static class Time
    {
        static double scaled;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time => (float)scaled;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static float deltaTime { get; private set; } = 0.02f;
        public static float unscaledDeltaTime { get; private set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = fixedDeltaTime;
            deltaTime = fixedDeltaTime * timeScale;
            scaled += deltaTime;
        }

        internal static void Reset()
        {
            scaled = 0;
            frameCount = 0;
            fixedDeltaTime = deltaTime = unscaledDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
