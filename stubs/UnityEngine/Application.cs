// Stand-in for Unity's Application: a persistent data folder the host may set, URLs printed, log messages raised.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set => persistent = value;
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        internal static void Logged(string text, LogType type) => logMessageReceived?.Invoke(text, Environment.StackTrace, type);
    }
}
