// Stand-in for the obfuscator's hidden-string table that YCSBDataAccess looks strings up in by
// number (GUID format, SQL fragments). It holds no strings and no decoder: every lookup returns
// string.Empty.
namespace StringResources
{
    internal static class TextTable
    {
        internal static string Get(int index)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call made by YCSBDataAccess's
// constructor; it does nothing.
namespace Startup
{
    internal static class Initializer
    {
        internal static void Prepare()
        {
        }
    }
}
