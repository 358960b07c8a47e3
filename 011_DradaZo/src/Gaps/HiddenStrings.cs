// Hidden-string lookup providers named by the callers but absent from the repository.
// They hold no strings and no decoder: every lookup returns string.Empty.
namespace CryptoUtilities
{
    internal static class CryptoHelpers
    {
        internal static string DecryptString(int id) => string.Empty;
    }
}

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        private static string GetStringResource(int id) => string.Empty;
    }

    public partial class IntelligentReportDataCheckLogic
    {
        private static string GetResourceString(int id) => string.Empty;
    }

    public partial class IntelligentBussinessInformationCheckScore
    {
        private static string LookupLiteral(int id) => string.Empty;
    }
}

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        private static string HiddenString(int id) => string.Empty;
    }
}
