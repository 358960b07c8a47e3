// Stand-in for the obfuscator's hidden-string lookup (a string table read by number) that
// Model/AdjustEntity.cs, DataImportViewModel.RowMatching.cs and TradeFeedbackViewModel.XmlTableRows.cs call. The table is
// not in the repository: it holds no strings and no decoder, and every lookup returns string.Empty.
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
