// Stand-in for UnityEngine.Time (Unity engine, not rebuilt): a simulated clock, one fixed step (1/60 s) per frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.s_inFixedUpdate ? Engine.s_fixedDeltaTime : Engine.s_deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.s_unscaledDeltaTime; }
        }

        public static float time
        {
            get { return (float)(Engine.s_inFixedUpdate ? Engine.s_fixedTime : Engine.s_time); }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.s_unscaledTime; }
        }

        public static float timeScale
        {
            get { return Engine.s_timeScale; }
            set { Engine.s_timeScale = value < 0f ? 0f : value; }
        }
    }
}
