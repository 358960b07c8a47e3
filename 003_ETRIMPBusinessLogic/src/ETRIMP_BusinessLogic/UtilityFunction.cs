namespace Utility
{
    /// <summary>
    /// File-system helper PlatformProcessing.SchemaUpgrades calls (written for the build from that call).
    /// </summary>
    internal static class Function
    {
        /// <summary>
        /// True when the folder exists.
        /// </summary>
        internal static bool FolderExist(string path)
        {
            return !string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path);
        }
    }
}
