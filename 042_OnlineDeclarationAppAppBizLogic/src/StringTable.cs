// Hidden-string lookup provider named by the callers (StringResources.StringTable) but absent from the
// repository. It holds no strings and no decoder: every lookup returns string.Empty.
namespace StringResources
{
    internal static class StringTable
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }

        internal static string HoJaNMOsvS(int id)
        {
            return string.Empty;
        }
    }
}
