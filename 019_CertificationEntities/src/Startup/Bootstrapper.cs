// Plain no-op stand-in for the obfuscator runtime's warm-up call that DeclarationRecord makes while
// it is built; it does nothing.
namespace Startup
{
    internal static class Bootstrapper
    {
        internal static void WarmUp()
        {
        }
    }
}
