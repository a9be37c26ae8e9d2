// Stand-in for StandaloneFileBrowser: the native file dialog is a device. Each dialog takes the next path the host queued, or is cancelled when none is queued.
using System.Collections.Generic;
using UnityEngine;

namespace SFB
{
    public class StandaloneFileBrowser
    {
        /// <summary>Host side: the paths the user picks, in order.</summary>
        public static readonly Queue<string> QueuedPaths = new Queue<string>();

        static StandaloneFileBrowser()
        {
            Host.Resetting += QueuedPaths.Clear;
        }

        static string[] Next() => QueuedPaths.Count > 0 ? new[] { QueuedPaths.Dequeue() } : new string[0];

        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) => Next();
    }
}
