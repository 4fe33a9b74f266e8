// Stand-in for Unity's UnityEngine.Debug (headless engine): messages go to Engine.LogHandler.
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string text) { if (Engine.LogHandler != null) Engine.LogHandler(text); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        /// <summary>Whether this is a development build: false for a player, true for a dev run (the host's --scene).</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Write(Text(message)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }

        /// <summary>One line: the exception's type and message, and the game's frame where it was thrown.</summary>
        public static void LogException(Exception exception)
        {
            if (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            Write("Exception: " + exception.GetType().Name + ": " + exception.Message + Where(exception));
        }

        /// <summary>The innermost frame outside this engine and the framework, with its file and line where known.</summary>
        static string Where(Exception exception)
        {
            foreach (StackFrame f in new StackTrace(exception, true).GetFrames())
            {
                MethodBase m = f.GetMethod();
                if (m == null || m.DeclaringType == null) continue;
                string assembly = m.DeclaringType.Assembly.GetName().Name;
                if (assembly == "Stubs" || assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "Newtonsoft.Json") continue;
                string file = f.GetFileName();
                return " (at " + m.DeclaringType.FullName + "." + m.Name + (file == null ? "" : ", " + System.IO.Path.GetFileName(file) + ":" + f.GetFileLineNumber()) + ")";
            }
            return "";
        }
    }
}
