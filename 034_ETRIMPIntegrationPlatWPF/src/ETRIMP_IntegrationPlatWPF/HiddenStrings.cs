// The hidden-string lookup provider that the code of this program calls by number
// (StringResources.HiddenStrings.Get(int)) and that the repository lacks.
// It holds no strings and no decoder: every lookup returns string.Empty.
namespace StringResources
{
    public static class HiddenStrings
    {
        public static string Get(int id)
        {
            return string.Empty;
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The second hidden-string lookup this program calls by number (DeclareViewModel:
    /// ProtectedStrings.Get(int)) and that the repository lacks. It holds no strings and no decoder:
    /// every lookup returns string.Empty.
    /// </summary>
    internal static class ProtectedStrings
    {
        public static object Get(int id)
        {
            return string.Empty;
        }
    }
}
