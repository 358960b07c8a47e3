// Stand-in for the obfuscator's hidden-string tables that SyneTia looks strings up in by number
// (StringResources.HiddenStrings.Get, StringResources.StringResources.Get). They hold no strings and no
// decoder: every lookup returns string.Empty.
namespace StringResources
{
    internal static class HiddenStrings
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}

namespace StringResources
{
    internal static class StringResources
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call made by Program.InitializeRuntime.
namespace Bootstrap
{
    internal static class Bootstrapper
    {
        internal static void Warmup()
        {
        }
    }
}
