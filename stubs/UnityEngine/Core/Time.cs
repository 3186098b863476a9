// Stands in for Unity's Time: simulated, advanced by PlayerLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;
        static float s_fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(s_inFixedStep ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; } }
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        /// <summary>
        /// This stub returns the simulated unscaled time, whereas in Unity this reads the real
        /// clock since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value > 0f ? value : 0.02f; } }

        internal static void Clear()
        {
            s_time = s_unscaledTime = s_fixedTime = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            s_fixedDeltaTime = 0.02f;
        }
    }
}
