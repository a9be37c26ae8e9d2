// Paths of the application's data files, in folders under persistentDataPath.
using System.IO;
using UnityEngine;

namespace BELVONO.Utils
{
    public static class PathUtils
    {
        /// <summary>
        /// The file's path in the folder, which is created when missing; an empty file name gives
        /// the folder itself.
        /// </summary>
        public static string GetPath(string file, string folder)
        {
            string directory = Path.Combine(Application.persistentDataPath, folder);
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, file);
        }
    }
}
