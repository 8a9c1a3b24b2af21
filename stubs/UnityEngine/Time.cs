// Stand-in for UnityEngine.Time (not on this machine): a fixed 0.02 s frame step scaled by
// timeScale; time is the scaled time since EngineHost.Reset, advanced at the end of each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static float s_FrameDelta;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;

        public static float fixedDeltaTime => 0.02f;

        // Inside FixedUpdate and physics callbacks it is the fixed step, as in Unity.
        public static float deltaTime => s_InFixed ? fixedDeltaTime : EngineHost.s_InFrame ? s_FrameDelta : 0.02f * s_TimeScale;

        public static float time => (float)s_Time;

        // Frames run before the current one; between frames, the number of the next (host input lands there).
        public static int frameCount => EngineHost.s_Frame;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_FrameDelta = 0f;
            s_InFixed = false;
            s_TimeScale = 1f;
        }
    }
}
