// Stand-in for the obfuscator's hidden-string table that DeclarationRecord looks its property names
// and labels up in by number. It holds no strings and no decoder: every lookup returns string.Empty.
namespace Messages
{
    internal static class ResourceStrings
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
