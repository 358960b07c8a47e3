using System.Data;
using System.Linq;

namespace MiroMex
{
    /// <summary>
    /// Members the customs declaration read-in (TelriRix ReadInViewModel) calls and that stood nowhere,
    /// written from its calls. The read-in's declarations go to t_ckbgd_info (bgd_no, spxh), the table
    /// the download's inserts use; keys are declaration number + item number, quoted and comma-joined
    /// by the caller, and go in as parameters.
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// The import tab's confirmation (CustomsDeclarationImportVM.QueryBySelectedKeys): marks the
        /// selected import declarations in the import header table. The caller wraps its quoted,
        /// comma-joined numbers ('a','b') in one more pair of quotes.
        /// </summary>
        public int UpdateImpHeadForEdlBygbdnos(string bgdNos)
        {
            return ExecuteInList("update t_jkbgd_info set edl_flag = '1' where bgd_no in ({0})", bgdNos.Substring(1, bgdNos.Length - 2));
        }

        /// <summary>A code table read whole (cmcode, bicode), filtered and sorted through its view when given.</summary>
        public DataTable GetTableStructure(string tableName, string filter, string sort)
        {
            return GetTableDtData("select * from " + tableName, filter, sort);
        }

        /// <summary>The whole table the caller names.</summary>
        public DataSet ExecuteSelectSql(string tableName)
        {
            return GetTableInfo("select * from " + tableName);
        }

        /// <summary>The stored declaration items among the read-in's keys (B_NO = number, YSD_NO = item).</summary>
        public DataSet GetDisassemblyPartVoucherData(string bgdnoSpxhList)
        {
            string[] keys = EvmeBex.DataOperationFunctions.QuotedListValues(bgdnoSpxhList);
            return dataOperate.SqlQuery("select bgd_no as B_NO, spxh as YSD_NO from t_ckbgd_info where bgd_no || spxh in (" + string.Join(",", keys.Select(k => "?")) + ")", keys);
        }

        /// <summary>Marks the stored items among the read-in's keys as merged (covered by the read-in).</summary>
        public int UpdateMergerBgdFlag(string bgdnoSpxhList)
        {
            return ExecuteInList("update t_ckbgd_info set merger_flag = '1' where bgd_no || spxh in ({0})", bgdnoSpxhList);
        }

        /// <summary>runs a statement whose {0} is an "in" list: the quoted list's values go in as its parameters</summary>
        private int ExecuteInList(string sqlFormat, string quotedList)
        {
            string[] values = EvmeBex.DataOperationFunctions.QuotedListValues(quotedList);
            return dataOperate.SqlExecuteNonQuery(string.Format(sqlFormat, string.Join(",", values.Select(v => "?"))), values);
        }
    }
}
