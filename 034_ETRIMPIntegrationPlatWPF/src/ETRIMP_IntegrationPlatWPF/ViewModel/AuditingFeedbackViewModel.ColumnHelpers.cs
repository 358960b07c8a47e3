/*
 * Supports the audit feedback screen with three independent helpers that share no state. One turns
 * a node code and a table file name into a Chinese column header. Another rewrites cells of a
 * DataTable in place: empty dates become DBNull, PSN_NO is overwritten and an empty SETL_YEAR gets
 * a default. The last returns a time value as text from a call with the key "getSysTime".
 */
using DDIT.OnlineDeclare;
using ElraDor.Helper;
using DradaZo;
using Newtonsoft.Json;
using System;
using System.Data;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 稽核异常反馈
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        #region//editWMColumnName——修改某一列的名称
        /// <summary>
        /// 修改某一列的名称
        /// </summary>
        /// <returns></returns>
        public string EditWMColumnName(string nodeName, string m_table_name)
        {
            // Stays empty for any code and table pair not matched below, e.g. "E10" with any table
            // other than the three listed returns an empty string.
            string strName = string.Empty;
            if (nodeName == "A01")
            {
                strName = "个人编码";
            }
            else if (nodeName == "B01" || nodeName == "C01")
            {
                strName = "单位编号";
            }
            else if (nodeName == "A06")
            {
                strName = "疾病编码";
            }
            else if (nodeName == "A07")
            {
                strName = "药品编码";
            }
            else if (nodeName == "A08")
            {
                strName = "项目编码";
            }
            else if (nodeName == "E10" || nodeName == "I10" || nodeName == "I30" || nodeName == "K20" || nodeName == "U10" || nodeName == "X30" || nodeName == "J44" || nodeName == "A10" || nodeName == "A30" || nodeName == "A41" || nodeName == "A51" || nodeName == "A57" || nodeName == "I12" || nodeName == "I32")//基数转换
            {
                // Each of the three table names maps to the same header "总人数", so for this code
                // group the result depends only on whether the table is one of them.
                if (m_table_name == "myyhbx.dbf")
                {
                    strName = "总人数";
                }
                else if (m_table_name == "myyhnc.dbf")
                {
                    strName = "总人数";
                }
                else if (m_table_name == "cznc.dbf")
                {
                    strName = "总人数";
                }
            }
            else if (nodeName == "E11" || nodeName == "I11" || nodeName == "I31" || nodeName == "K21" || nodeName == "U11" || nodeName == "X31" || nodeName == "J45" || nodeName == "A11" || nodeName == "A31" || nodeName == "A42" || nodeName == "A52" || nodeName == "H11" || nodeName == "A58" || nodeName == "I13" || nodeName == "I33")
            {
                // This second code group gets a header only for "cznc.dbf", e.g. "E11" with
                // "myyhbx.dbf" returns an empty string.
                if (m_table_name == "cznc.dbf")
                {
                    strName = "参保人数";
                }
            }

            return strName;
        }
        #endregion//editWMColumnName

        #region//DataTimeColumn_null——处理数据库时间为空问题
        public void DataTimeColumn_null(DataTable dt)
        {
            // Any exception is swallowed, so rows handled before a failure keep their changes and
            // later rows stay as they were.
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        foreach (DataColumn column in dt.Columns)
                        {
                            // These two columns are skipped even if DateTime-typed. Because the
                            // chain checks the type first, a DateTime-typed PSN_NO or SETL_YEAR
                            // column is treated as a date.
                            if (column.ColumnName == "CCLJE" || column.ColumnName == "ZFBL")
                                continue;
                            else if (column.DataType == typeof(DateTime))
                            {
                                // DBNull.ToString() returns an empty string, so cells that are
                                // already null are simply set to DBNull again.
                                if (string.IsNullOrEmpty(row[column].ToString()))
                                {
                                    row[column] = DBNull.Value;
                                }
                            }
                            else if (column.ColumnName == "PSN_NO")
                            {
                                // Overwritten on every row whatever the current value.
                                row[column] = BaoXianCore.getCenterNumber();
                            }
                            else if (column.ColumnName == "SETL_YEAR")
                            {
                                if (string.IsNullOrEmpty(row[column].ToString()))
                                {
                                    // Uses the local clock, giving the current year minus one.
                                    row[column] = DateTime.Now.Year - 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion//DataTimeColumn_null

        #region 获取服务器时间
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        public string GetNow()
        {
            // The result is passed through as a string without being parsed.
            return KShA9d31Gu.GetNow("getSysTime").ToString();
        }
        #endregion//end GetNow
    }
}
