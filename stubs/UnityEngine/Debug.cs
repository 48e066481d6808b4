// Stand-in for UnityEngine.Debug: the log goes to standard output (errors to standard error) and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }

        public static void LogWarning(object message) { Write(LogType.Warning, message); }

        public static void LogError(object message) { Write(LogType.Error, message); }

        /// <summary>
        /// The context object is ignored here; in Unity it links the log entry to that object in
        /// the editor.
        /// </summary>
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Application.Report(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message)
        {
            Application.Report(type, message == null ? "Null" : message.ToString(), "");
        }
    }
}
