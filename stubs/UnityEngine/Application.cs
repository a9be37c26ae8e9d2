// Stand-in for Unity's Application: a persistent data folder the host may set and URLs printed.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set => persistent = value;
        }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }
}
