// Stand-in for UnityEngine.Application and Screen: the data folder (setting GAME_DATA_PATH), quitting, the log event.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>The folder the setting GAME_DATA_PATH names, else a folder beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "GameData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Always LinuxPlayer here, whatever machine runs the program; Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }

        internal static void Report(LogType type, string message, string stackTrace)
        {
            TextWriter writer = type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error;
            writer.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi are fixed here; Unity reports the real display's values.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }
    }
}
