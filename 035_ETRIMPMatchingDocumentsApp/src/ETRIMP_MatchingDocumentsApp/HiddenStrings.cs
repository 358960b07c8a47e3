// Stand-in for the obfuscator's hidden-resource-string table that the matching screens look texts up
// in by number (CryptoHelper.DecryptResourceString). It holds no strings and no decoder: every
// lookup returns string.Empty.
namespace Formatting
{
    internal static class CryptoHelper
    {
        internal static string DecryptResourceString(int index)
        {
            return string.Empty;
        }
    }
}
