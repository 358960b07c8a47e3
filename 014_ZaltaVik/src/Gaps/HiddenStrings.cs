// Hidden-string lookup provider named by the callers (StringResources.HiddenStrings.Get(int))
// but absent from the repository. It holds no strings and no decoder: every lookup returns string.Empty.
namespace StringResources
{
    internal static class HiddenStrings
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
