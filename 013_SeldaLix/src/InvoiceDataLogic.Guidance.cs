/*
 * Builds and runs SQL over the declaration-invoice tables ckbgd_fp, ckbgd_fpzz and ckbgd_fpzz_mx
 * and the zdkpsysinf_info settings table, through the shared dataOperate field of
 * InvoiceDataLogic. Some methods only return SQL text for the caller to execute, while the rest
 * query or update directly. The pending filter held in PendingCkbgdFp is reused, so the count from
 * GetUnderBargain covers the same rows that the unit and flag updates change. Methods driven by an
 * id list return early on empty input, so no statement with an empty IN list is sent.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: the SQL builders and reads that the guidance-invoicing export list
    /// (012 DkfpExportViewModel) and the hub's batch print call and that stand nowhere. The plainest
    /// SQL their names and callers imply, over the declaration-invoice tables ckbgd_fp / ckbgd_fpzz;
    /// "pending" means not yet invoiced (fp_no empty).
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// Pending means fp_no is null or empty. The parentheses keep the OR together when this
        /// text follows another condition joined with "and".
        /// </summary>
        private const string PendingCkbgdFp = "(fp_no is null or fp_no = '')";

        /// <summary>
        /// 待开票的报关单数(zs)，其中需更新按件数的条数(up_count: 未填计量单位)
        /// </summary>
        public DataSet GetUnderBargain()
        {
            // sum() over zero rows yields null, so coalesce turns it into 0. For example, 5
            // pending rows of which 2 lack cmunit give zs=5 and up_count=2.
            return dataOperate.GetDataSetString("select count(*) as zs, coalesce(sum(case when cmunit is null or cmunit = '' then 1 else 0 end), 0) as up_count from ckbgd_fp where " + PendingCkbgdFp);
        }

        /// <summary>
        /// 更新按件数：待开票且未填计量单位的报关单按件计
        /// </summary>
        public string Sql_BgdInsert_UpAnNumQ()
        {
            // This touches exactly the rows counted in up_count, so after it runs GetUnderBargain
            // reports up_count=0 for the same pending set.
            return "update ckbgd_fp set cmunit = '件' where " + PendingCkbgdFp + " and (cmunit is null or cmunit = '')";
        }

        /// <summary>
        /// 追踪信息：待开票的报关单标记为已追踪(flag = '1')
        /// </summary>
        public string SqlUpGByDate()
        {
            // Only empty flags become '1'. Rows already flagged, such as archived rows with '2',
            // keep their value.
            return "update ckbgd_fp set flag = '1' where " + PendingCkbgdFp + " and (flag is null or flag = '')";
        }

        /// <summary>
        /// 更新主要成品名称：未开票的折扣报关单行，品名空时取其描述
        /// </summary>
        public string Sql_UpZwMc()
        {
            // The pending test is written inline here and matches PendingCkbgdFp. Rows whose
            // description is null are left alone.
            return "update ckbgd_fpzz set cmname = description where (fp_no is null or fp_no = '') and (cmname is null or cmname = '') and description is not null";
        }

        /// <summary>
        /// 开票系统信息(销方名称、税号、银行、账号...)，第一行为本企业
        /// </summary>
        public DataTable GetSysinfTable()
        {
            var ds = dataOperate.GetDataSetString("select * from zdkpsysinf_info");
            // Returns null rather than an empty table when no result comes back, so callers,
            // including GetExportInfo, must check for null.
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>
        /// 上传发票号码：给出的申报 id(逗号分隔)的行记为已上传(scbz = '1')
        /// </summary>
        public bool UploadFpHM(string zsbIds, string tabName)
        {
            // Empty segments are dropped, so "a,,b," yields two ids. zsbIds must not be null,
            // because Split is called on it directly.
            string[] ids = zsbIds.Split(',').Where(s => s.Length > 0).ToArray();
            if (ids.Length == 0) return false;
            // One ? placeholder is emitted per id, for example three ids give "in (?,?,?)", and
            // the ids array is passed alongside. The method returns true only when at least one
            // row changed.
            string sql = "update " + tabName + " set scbz = '1' where zsbid in (" + string.Join(",", ids.Select(s => "?")) + ")";
            return dataOperate.SqlExecuteNonQuery(sql, ids) > 0;
        }

        /// <summary>
        /// 按表名取数据(where 为追加的条件，可空)
        /// </summary>
        public DataSet GetListByGroup(string tabName, string where)
        {
            // where is the condition without the keyword. For example, "flag='1'" becomes "select
            // * from T where flag='1'"; null or empty reads the whole table.
            return Sel_DataSet(tabName, string.IsNullOrEmpty(where) ? "" : "where " + where);
        }

        /// <summary>
        /// 删除给出 ckbgd_ID 的报关单发票行(ckbgd_fp / ckbgd_fpzz)
        /// </summary>
        public int DeleteDeclarationInvoices(string tabName, List<string> ckbgdIds)
        {
            // An empty list returns 0 without touching the database.
            if (ckbgdIds.Count == 0) return 0;
            return dataOperate.SqlExecuteNonQuery("delete from " + tabName + " where ckbgd_ID in (" + string.Join(",", ckbgdIds.Select(s => "?")) + ")", ckbgdIds.ToArray());
        }

        /// <summary>
        /// 归档：给出 ckbgd_ID 的报关单发票行记为已归档(flag = '2')
        /// </summary>
        public int ArchiveDeclarationInvoices(List<string> ckbgdIds)
        {
            if (ckbgdIds.Count == 0) return 0;
            // '2' marks archived rows. These differ from tracked rows ('1'), so SqlUpGByDate
            // leaves them alone.
            return dataOperate.SqlExecuteNonQuery("update ckbgd_fp set flag = '2' where ckbgd_ID in (" + string.Join(",", ckbgdIds.Select(s => "?")) + ")", ckbgdIds.ToArray());
        }

        /// <summary>
        /// 未开票的折扣(证书申报)报关单行，供模板下载
        /// </summary>
        public DataTable GetTempBgdNoCkbgdFpzz()
        {
            var ds = dataOperate.GetDataSetString("select * from ckbgd_fpzz where fp_no is null or fp_no = ''");
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>
        /// 国标导出：给出的报关单号、内销单号(逗号分隔)的报关单发票行
        /// </summary>
        public DataSet GetGBExportData(string bgdNos, string nxdNos)
        {
            // A null argument is treated as an empty list.
            List<string> bgd = (bgdNos ?? "").Split(',').Where(s => s.Length > 0).ToList();
            List<string> nxd = (nxdNos ?? "").Split(',').Where(s => s.Length > 0).ToList();
            var ds = new DataSet();
            if (bgd.Count == 0 && nxd.Count == 0) return ds;
            // Matching is by bgd_no when any declaration numbers are given. nx_no drives the first
            // query only when the bgd list is empty.
            DataTable table = bgd.Count > 0 ? dataOperate.QueryWhereIn("ckbgd_fp", "bgd_no", bgd) : dataOperate.QueryWhereIn("ckbgd_fp", "nx_no", nxd);
            if (bgd.Count > 0 && nxd.Count > 0)
            {
                // Merge adds the nx_no matches to the bgd_no matches, so a row that matches both
                // lists appears twice at this point.
                table.Merge(dataOperate.QueryWhereIn("ckbgd_fp", "nx_no", nxd));
            }
            // ToTable(true) keeps only distinct rows across all columns, which removes the
            // duplicates created by the merge.
            ds.Tables.Add(table.DefaultView.ToTable(true));
            return ds;
        }

        /// <summary>
        /// 国标导出的企业信息(开票系统信息)
        /// </summary>
        public DataTable GetExportInfo()
        {
            return GetSysinfTable();
        }

        /// <summary>
        /// 按类别读取配置表(如代理机构 AGENT_LOAD)
        /// </summary>
        public DataSet ExecuteDataSet(string tabName, string kind)
        {
            var ds = new DataSet();
            // A single-value IN on the type column, which acts as an equality filter on kind.
            ds.Tables.Add(dataOperate.QueryWhereIn(tabName, "type", new List<string> { kind }));
            return ds;
        }

        /// <summary>
        /// 可导出的报关单数
        /// </summary>
        public int GetCkdendWxdShuju()
        {
            // Counts distinct declaration numbers, not invoice lines, so a declaration with
            // several lines counts once.
            return GetSclareDataInt("select count(distinct bgd_no) from ckbgd_fp");
        }

        /// <summary>
        /// 指导开票数据(报关单发票行)
        /// </summary>
        public DataSet GetGuidanceInvoiceData()
        {
            return dataOperate.GetDataSetString("select * from ckbgd_fp");
        }

        /// <summary>
        /// 自制发票(证书申报)明细行(ckbgd_fpzz_mx)
        /// </summary>
        public DataTable ckbgd_fpzz_Mingxi()
        {
            var ds = dataOperate.GetDataSetString("select * from ckbgd_fpzz_mx");
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
    }
}
