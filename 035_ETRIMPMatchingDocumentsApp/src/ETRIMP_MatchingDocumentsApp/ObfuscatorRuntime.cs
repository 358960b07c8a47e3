// Plain no-op stand-in for the obfuscator runtime's start-up call that MD_ArrowTemplateSelector makes
// when it is built (Bootstrap.Bootstrapper.Initialize); it does nothing.
namespace Bootstrap
{
    internal static class Bootstrapper
    {
        internal static void Initialize()
        {
        }
    }
}
