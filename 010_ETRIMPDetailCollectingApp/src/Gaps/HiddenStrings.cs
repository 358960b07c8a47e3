// Stand-in for the hidden-string table the obfuscated build looked texts up in by number
// (StringResources.HiddenStrings.Get(int)). The table itself stands nowhere in
// the repository: this holds no strings and no decoder, and every lookup returns string.Empty.
namespace StringResources
{
    internal static class HiddenStrings
    {
        internal static string Get(int index)
        {
            return string.Empty;
        }
    }
}
