// Stand-ins for the obfuscator's runtime pieces that the code names but the repository lacks:
// the start-up call AppBootstrap.Bootstrapper.Initialize() (does nothing) and the
// compiler-generated string-switch cache LookupTables.NameCache (a plain field).
internal static class LookupTables
{
    internal static System.Collections.Generic.Dictionary<string, int> NameCache;
}

namespace AppBootstrap
{
    internal static class Bootstrapper
    {
        internal static void Initialize()
        {
        }
    }
}
