using System.Data;

namespace MiroMex
{
    /// <summary>
    /// Members the customs declaration read-in (TelriRix ReadInViewModel) calls and that stood nowhere,
    /// written from its calls. The read-in's declarations go to t_ckbgd_info (bgd_no, spxh), the table
    /// the download's inserts use; keys are declaration number + item number, quoted and comma-joined
    /// by the caller.
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// The import tab's confirmation (CustomsDeclarationImportVM.QueryBySelectedKeys): marks the
        /// selected import declarations (quoted, comma-joined numbers) in the import header table.
        /// </summary>
        public int UpdateImpHeadForEdlBygbdnos(string bgdNos)
        {
            return dataOperate.ExecSqlStr("update t_jkbgd_info set edl_flag = '1' where bgd_no in (" + bgdNos + ")");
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
            return GetTableInfo("select bgd_no as B_NO, spxh as YSD_NO from t_ckbgd_info where bgd_no + spxh in (" + bgdnoSpxhList + ")");
        }

        /// <summary>Marks the stored items among the read-in's keys as merged (covered by the read-in).</summary>
        public int UpdateMergerBgdFlag(string bgdnoSpxhList)
        {
            return dataOperate.ExecSqlStr("update t_ckbgd_info set merger_flag = '1' where bgd_no + spxh in (" + bgdnoSpxhList + ")");
        }
    }
}
