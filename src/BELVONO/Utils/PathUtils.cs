namespace BELVONO.Utils
{
    /// <summary>
    /// Paths of the application's data files, in folders under persistentDataPath.
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// The file's path in the folder, which is created when missing; an empty file name gives
        /// the folder itself.
        /// </summary>
        public static string GetPath(string file, string folder)
        {
            return global::Utils.GetOrCreatePersistentDirectory(folder, file);
        }
    }
}
