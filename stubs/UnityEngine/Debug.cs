// Stand-in for the Unity engine: Debug logging (to the console and Application.logMessageReceived) and LogType.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Assert member is missing, so Warning, Log and Exception sit one value lower.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, "", LogType.Log); }
        public static void LogWarning(object message) { Write(message, "", LogType.Warning); }
        public static void LogError(object message) { Write(message, "", LogType.Error); }

        internal static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
