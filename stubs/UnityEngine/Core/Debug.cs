// Stand-in for Unity's UnityEngine.Debug (headless engine): messages go to Engine.LogHandler.
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string text) { if (Engine.LogHandler != null) Engine.LogHandler(text); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
    }
}
