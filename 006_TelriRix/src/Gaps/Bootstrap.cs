// Plain stand-in for the obfuscator runtime's start-up hook (AppBootstrap.Bootstrap.Warmup) that
// the generated holder types call from their constructors. The runtime is absent from the
// repository; there is nothing to prepare, so Warmup does nothing.
namespace AppBootstrap
{
    internal static class Bootstrap
    {
        internal static void Warmup()
        {
        }
    }
}
