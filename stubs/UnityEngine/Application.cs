// Stand-in for the Unity engine: Application (levels, URLs, quit, paths, log event).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logHandlers;
        static bool logging;

        // Unity does not send the logs that a handler itself writes.
        public static event LogCallback logMessageReceived { add { logHandlers += value; } remove { logHandlers -= value; } }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logging || logHandlers == null) return;
            logging = true;
            try { logHandlers(condition, stackTrace, type); }
            finally { logging = false; }
        }

        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) { LoadLevelAsync(name); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            EngineHost.pendingLevel = levelName;
            EngineHost.pendingLevelLoad = new AsyncOperation { isDone = false };
            return EngineHost.pendingLevelLoad;
        }

        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }

        public static void Quit()
        {
            // This only sets a flag and saves the prefs; Unity's Quit closes the player.
            EngineHost.QuitRequested = true;
            PlayerPrefs.Save();
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityEngineStandIn");
                return path;
            }
        }

        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
    }
}
