// Stand-in for the Unity engine: the host's side of the engine (frames, levels, launch reset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static float FrameStep = 1f / 60f;
        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action<string> LevelLoaded;

        static partial void BeginFrameInput();
        static partial void ResetInput();

        public static void Reset() { ResetInput(); }
        public static void SetLoadedLevel(string name) { }
        public static void RunFrame() { BeginFrameInput(); }
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) RunFrame();
            return done();
        }
    }
}
