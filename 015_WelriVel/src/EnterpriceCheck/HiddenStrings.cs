// Stand-in for the obfuscator's hidden-string table that EnterpriceCheck and the updater look
// strings up in by number (Resources.CryptoHelper.DecryptString). It holds no strings and no
// decoder: every lookup returns string.Empty.
namespace Resources
{
    public static class CryptoHelper
    {
        public static string DecryptString(int id)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call (App.Core.Bootstrap.Initialize)
// made by EnterpriceCheck.RunGuardCheck; it does nothing.
namespace App.Core
{
    internal static class Bootstrap
    {
        internal static void Initialize()
        {
        }
    }
}
