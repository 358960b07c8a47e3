namespace Localization
{
    /// <summary>
    /// Lookup provider for the hidden resource strings and keys that the control library reads by
    /// number. The string table itself is not in the repository: this provider holds no strings and
    /// no decoder, and every lookup returns string.Empty.
    /// </summary>
    internal static class ResourceLookup
    {
        internal static string GetString(int index)
        {
            return string.Empty;
        }

        internal static object Get(int index)
        {
            return string.Empty;
        }
    }
}
