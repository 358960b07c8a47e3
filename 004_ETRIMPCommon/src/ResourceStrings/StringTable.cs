// Stand-in for the obfuscator's hidden-string table that the callers in this assembly name
// (ResourceStrings.StringTable.Get). The real table is absent from the repository.
// This provider holds no strings and no decoder: every lookup returns string.Empty.
namespace ResourceStrings
{
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
