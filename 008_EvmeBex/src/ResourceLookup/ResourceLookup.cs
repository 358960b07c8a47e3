// Stand-in for the obfuscator's hidden-string table that this assembly looks strings up in by
// number. It holds no strings and no decoder: every lookup returns string.Empty.
namespace ResourceLookup
{
    internal static class ResourceLookup
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }

        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
