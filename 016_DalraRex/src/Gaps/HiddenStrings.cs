// Stand-in for the obfuscator's hidden-string lookup (a string table read by number) that
// Model/AdjustEntity.cs, DataImportViewModel.RowMatching.cs and TradeFeedbackViewModel.XmlTableRows.cs call. The table is
// not in the repository: it holds no strings and no decoder, and every lookup returns string.Empty.
namespace lrHInNdyuSHXU4QWah
{
    internal static class l2FYn5CDtR2dqhoUdp
    {
        internal static string XagwnwgPWP(int id)
        {
            return string.Empty;
        }
    }
}
