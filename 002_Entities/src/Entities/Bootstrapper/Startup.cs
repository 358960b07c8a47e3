// Plain no-op stand-in for the obfuscator runtime's start-up call that some entities make while
// they are built; it does nothing.
namespace Bootstrapper
{
    internal static class Startup
    {
        internal static void Initialize()
        {
        }
    }
}
