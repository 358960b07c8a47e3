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

        /// <summary>Deletes the rows of the table whose key field is one of the keys.</summary>
        public bool DeleteByKeys(string tableName, string keyField, System.Collections.Generic.List<string> keys)
        {
            return dataOperate.DelOrUpdByIDList("delete from " + tableName, keyField, keys);
        }
    }
}
