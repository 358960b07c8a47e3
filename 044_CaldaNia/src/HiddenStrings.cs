// Stand-in for the obfuscator's hidden-string table that YCSBWebService looks strings up in by
// number (transaction ids, formats, keys). It holds no strings and no decoder: every lookup
// returns string.Empty.
namespace ResourceLookup
{
    internal static class StringResources
    {
        internal static string Get(int index)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call made by YCSBWebService's static
// constructor; it does nothing.
namespace Bootstrap
{
    internal static class Bootstrapper
    {
        internal static void Warmup()
        {
        }
    }
}
