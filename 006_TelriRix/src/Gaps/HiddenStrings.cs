// Stand-in for the obfuscator's hidden-string tables that TelriRix looks strings up in by number
// (Resources2.CryptoHelper.DecryptPayloadText, ResourceStrings.CryptoHelper.DecryptPayloadText).
// The real tables are absent from the repository. These providers hold no strings and no
// decoder: every lookup returns string.Empty.
namespace Resources2
{
    internal static class CryptoHelper
    {
        internal static string DecryptPayloadText(int id)
        {
            return string.Empty;
        }
    }
}

namespace ResourceStrings
{
    internal static class CryptoHelper
    {
        internal static string DecryptPayloadText(int id)
        {
            return string.Empty;
        }
    }
}
