// Stand-in for the Unity engine: Time (advanced by the host's frames).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, realNow;

        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return EngineHost.FrameStep * timeScale; } }
        public static float realtimeSinceStartup { get { return (float)realNow; } }
    }
}
