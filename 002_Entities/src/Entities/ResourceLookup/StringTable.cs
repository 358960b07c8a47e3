// Stand-in for the obfuscator's hidden-string table that this assembly's entities look strings up in
// by number. It holds no strings and no decoder: every lookup returns string.Empty.
namespace ResourceLookup
{
    internal static class StringTable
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
