// The hidden-string lookup provider that the code of this program calls by number
// (odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(int)) and that the repository lacks.
// It holds no strings and no decoder: every lookup returns string.Empty.
namespace odhfId6bTnXywlA2FQ8
{
    public static class HeciA96vl6Zybd49vbb
    {
        public static string b1uqHlraF03(int id)
        {
            return string.Empty;
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The second hidden-string lookup this program calls by number (IxveTroWPF DeclareViewModel:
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
