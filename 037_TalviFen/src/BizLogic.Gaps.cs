namespace TalviFen
{
    /// <summary>
    /// Members the verification screens (016 PIMVerificationViewModel, JhfplViewModel) call that the pieces of
    /// BizLogic lack.
    /// </summary>
    public partial class BizLogic
    {
        /// <summary>Number of rows of the table that meet the condition (empty: all rows).</summary>
        public int GetDataCount(string tableName, string condition)
        {
            return dataOperate.GetDataCount(tableName, condition);
        }
    }
}
