// Stand-in for the obfuscator's hidden-string table that LorleRix looks strings up in by number
// (ResourceStrings.StringResources.Get). It holds no strings and no decoder: every lookup
// returns string.Empty.
namespace ResourceStrings
{
    internal static class StringResources
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
