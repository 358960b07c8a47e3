namespace DalraRex
{
    /// <summary>
    /// The program's resource names the verification screen compares with its search choice (PIMVerificationViewModel.SelectionHelpers);
    /// the value is the name of the search item.
    /// </summary>
    internal static class Resources
    {
        public const string GoodsNo = "GoodsNo";

        /// <summary>The data import's message when the file has no rows (DataImportViewModel.DataCheck).</summary>
        public const string CannotFindRecord = "未找到数据记录！";
    }
}
