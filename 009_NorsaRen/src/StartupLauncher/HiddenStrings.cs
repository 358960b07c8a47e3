// Stand-in for the obfuscator's hidden-string table that NorsaRen looks strings up in by number
// (ResourceHost.ResourceStrings.GetString). It holds no strings and no decoder: every lookup
// returns string.Empty.
namespace ResourceHost
{
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
