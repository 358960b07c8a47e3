/*
 * Handles the risk-control submission log kept in the rdbg table. Zbtj_Rdbg reads the pending log
 * rows through Get_rdbgJL. For each row it builds a filter query with Get_rdbgTJ, joins those
 * queries with union and runs them as one query. QuoteLiteral doubles single quotes in the values
 * put into those filters. Merge turns a DataRow into a comma-separated list of column=value pairs,
 * and GetSaveTjfsSql builds the insert for a score record.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace DradaZo
{
    /// <summary>
    /// 风控报送接口相关业务逻辑
    /// </summary>
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// 合并行
        /// </summary>
        private string Merge(DataRow dr, string fieldName)
        {
            // Columns named ID, unique or read-only columns, and columns whose caption contains *
            // or # are left out. Every other column adds one column=value pair.
            string mergeField = "";
            DataTable dt = (DataTable)dr.Table;
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.ColumnName == "ID")
                    continue;
                if (dc.Unique || dc.ReadOnly)
                    continue;
                if (dc.Caption.IndexOf("*") >= 0 || dc.Caption.IndexOf("#") != -1)
                    continue;

                // The comma goes in before each pair except the first, so the list never starts or
                // ends with one.
                if (mergeField != "")
                    mergeField = mergeField + ",";

                if (dc.DataType.ToString() == "System.DateTime")
                {
                    if (dr[dc.ColumnName, DataRowVersion.Current].ToString() != "")
                        mergeField = mergeField + dc.ColumnName + "='" + ParseDateText(dr[dc.ColumnName, DataRowVersion.Current].ToString()).ToString("yyyyMMdd") + "'";
                    else
                        mergeField = mergeField + dc.ColumnName + "=null";
                }
                else if (dc.DataType.ToString() == "System.String")
                    mergeField = mergeField + dc.ColumnName + "='" + ApplyTextReplace(dr[dc.ColumnName, DataRowVersion.Current].ToString()) + "'";
                else if (dc.DataType.ToString() == "System.Boolean")
                    mergeField = mergeField + dc.ColumnName + "='" + FormatBoolText(dr[dc.ColumnName, DataRowVersion.Current].ToString()) + "'";
                else
                {
                    // Other types are written unquoted, and an empty value (including DBNull)
                    // becomes 0. For example, AMT=5 and a DBNull QTY give "AMT=5,QTY=0,cjdm =
                    // 'x'".
                    if (dr[dc.ColumnName, DataRowVersion.Current].ToString() != "")
                        mergeField = mergeField + dc.ColumnName + "=" + dr[dc.ColumnName, DataRowVersion.Current].ToString();
                    else
                        mergeField = mergeField + dc.ColumnName + "=" + 0;
                }
            }
            // cjdm is always added last, with fieldName quoted as given. If every column was
            // skipped, the result is just "cjdm = '…'" with no leading comma.
            mergeField = mergeField + (mergeField != "" ? "," : "") + "cjdm = '" + fieldName + "'";
            return mergeField;
        }

        /// <summary>
        /// 取出包含关键词"&"的符号
        /// </summary>
        public static string Replace(string SqlStr)
        {
            // Each & becomes \&, so "a&b" becomes "a\&b". A null input throws
            // NullReferenceException.
            return SqlStr.Replace("&", "\\&");
        }

        /// <summary>
        /// 报送日志记录
        /// </summary>
        public DataSet Zbtj_Rdbg()
        {
            DataSet dataSet = new DataSet();

            try
            {
                string sq_date, sqfs, sqfs_zm, bank_sx, bank_jgdm;
                StringBuilder sb = new StringBuilder();

                // 查询rdbg表
                using (DataSet ds1 = Get_rdbgJL())
                {
                    // The columns map onto filter fields in this way: SQFS to field_name, SQFS_ZM
                    // to field_mean, bank_sx to field_new, BANK_JGDM to navigate, and UPLOAD_DATE
                    // (as yyyyMMdd) to sq_date.
                    if (ds1 != null && ds1.Tables.Count != 0 && ds1.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataRow dr in ds1.Tables[0].Rows)
                        {
                            sqfs = dr["SQFS"].ToString();
                            sqfs_zm = dr["SQFS_ZM"].ToString();
                            bank_sx = dr["bank_sx"].ToString();
                            bank_jgdm = dr["BANK_JGDM"].ToString();
                            sq_date = Convert.ToDateTime(dr["UPLOAD_DATE"]).ToString("yyyyMMdd");

                            // Method 0001 is looked up as 0000.
                            if (sqfs == "0001")
                                sqfs = "0000";

                            if (sb.Length > 0)
                                sb.Append(" union ");

                            sb.Append(Get_rdbgTJ(sq_date, sqfs, sqfs_zm, bank_sx, bank_jgdm));
                        }
                    }
                }

                if (sb.Length > 0)
                {
                    // All per-row filters run as one union query. Rows that match more than one
                    // filter show up once, because union removes duplicate rows.
                    dataSet = (DataSet)dataOperate.QueryData(sb.ToString());
                }
                else
                {
                    // With no pending log rows, the caller still gets a DataSet holding one empty
                    // table named rdbg.
                    DataTable dt = new DataTable("rdbg");
                    dataSet.Tables.Add(dt);
                }
            }
            catch (Exception)
            {

            }
            return dataSet;
        }

        /// <summary>
        /// 报送日志记录
        /// </summary>
        public DataSet Get_rdbgJL()
        {
            // Only rows with zt 0 or 1 and sq_type '1' are read.
            string sSql = @"select * from rdbg where zt in (0,1) and sq_type ='1'";
            return (DataSet)dataOperate.QueryData(sSql);
        }

        /// <summary>
        /// 拼接查询语句
        /// </summary>
        public string Get_rdbgTJ(string sq_date, string field_name, string field_mean, string field_new, string navigate)
        {
            // AND binds tighter than OR, so a row matches if all five fields match, or if
            // field_name and field_new alone match. The placeholders are in the order 0, 2, 3, 1,
            // 4, not in argument order.
            string sSql = string.Format(@"select * from rdbg where sq_date='{0}' and field_mean='{2}' and field_new='{3}' and field_name='{1}' and navigate='{4}' or field_name='{1}' and field_new='{3}'", QuoteLiteral(sq_date), QuoteLiteral(field_name), QuoteLiteral(field_mean), QuoteLiteral(field_new), QuoteLiteral(navigate));

            return sSql;
        }

        /// <summary>
        /// 转义字符串常量中的单引号
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            // Null becomes an empty string, so the filter compares with ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        public string GetSaveTjfsSql(int total_items, int qu_items, string get_score)
        {
            DateTime sq_date = System.DateTime.Now;
            // ny, sq_ny and bank_ny all take this yyMM text: a two-digit year followed by a
            // two-digit month.
            string banK_YDXGH = sq_date.ToString("yyMM");
            // The id is a Guid in "N" form, 32 hex digits with no hyphens. The two counts are
            // written inside quotes too, and only get_score goes through QuoteLiteral.
            string sSql = string.Format(@"insert into rdbg_tjfs (id,ny,score,total_num,first_num,sq_ny,bank_ny) values ('{0}','{1}','{2}','{3}','{4}', '{1}', '{1}')", Guid.NewGuid().ToString("N"), banK_YDXGH, QuoteLiteral(get_score), total_items, qu_items);

            return sSql;
        }

    }
}
