/*
 * Fills derived columns in declaration data tables and builds control key-to-name lookups from
 * QS_FILLCONTROLCHECK. FillQylyInfo takes a table named as one of four WSSBSJ variants. It copies
 * QYLY and YMBpzmType from QS_QYLYXX rows with the same NSRMC, then computes JJSSR and EBSYJ from
 * paired amount columns. Get_Control_ds builds the control query, and the two Get_Control_By_Name
 * methods turn its first table into a dictionary. All queries run through
 * informationCheckScore.SqlHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using OnlineDeclarationAppAppBizLogic;
using ElraDor.Helper;
using System.Windows;
using WelveLio;
using System.Xml;
using System.Web;
using System.IO.Compression;


using Microsoft.Reporting.WinForms;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 疑点信息ViewModel
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Updates dt in place and returns nothing; a null table, an empty table or any other table
        /// name leaves dt untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillQylyInfo(DataTable dt)
        {
            DataTable sourceTable = null;
            Dictionary<string, string[]> columnMap = null;
            string columnName;
            if (null == dt)
            {
                return;
            }
            if (dt.Rows.Count == 0)
            {
                return;
            }
            if (dt.TableName != "WSSBSJ" && dt.TableName != "WSSBSJ_NB" && dt.TableName != "WSSBSJ_JB" && dt.TableName != "WSSBSJ_YB")
            {
                return;
            }
            // All three columns must exist for the QYLY copy; without them the method still goes
            // on to the amount computation below.
            if (dt.Columns.Contains("QYLY") && dt.Columns.Contains("NSRMC") && dt.Columns.Contains("YMBpzmType"))
            {
                // The whole QS_QYLYXX table is read on every call, with no filter by taxpayer.
                sourceTable = informationCheckScore.SqlHelper.ExecuteSql("SELECT NSRMC,bnsh_yy,zm_type FROM QS_QYLYXX", "").Tables[0];
                try
                {
                    if (null != sourceTable && sourceTable.Rows.Count > 0)
                    {
                        // This is an inner join, so rows of dt with no matching NSRMC keep their
                        // values; a row matching several source rows is written once per match,
                        // and the last write wins.
                        var joined =
                            (from row in dt.AsEnumerable()

                             join sourceRow in sourceTable.AsEnumerable() on row.Field<string>("NSRMC") equals sourceRow.Field<string>("NSRMC")
                             select new { Row = row, bnsh_yy = sourceRow.Field<string>("bnsh_yy"), zm_type = sourceRow.Field<string>("zm_type") });
                        foreach (var item in joined)
                        {
                            item.Row["QYLY"] = item.bnsh_yy;
                            item.Row["YMBpzmType"] = item.zm_type;
                        }
                    }
                }
                finally
                {
                    // The lookup table is disposed in finally so it is released even if the join
                    // or the assignments throw.
                    if (null != sourceTable)
                    {
                        sourceTable.Dispose();
                    }
                }
            }
            // Maps each target column to its pair of source columns: index 0 is the RMB amount and
            // index 1 is the yy amount.
            columnMap = new Dictionary<string, string[]>();
            columnMap.Add("JJSSR", new string[] { "cbssr_rmb", "cbssr_yy" });
            columnMap.Add("EBSYJ", new string[] { "cbsyj_rmb", "cbsyj_yy" });
            foreach (DataColumn column in dt.Columns)
            {
                columnName = Convert.ToString(column);
                if (columnMap.Keys.Contains(columnName) == false)
                {
                    continue;
                }
                string rmbColumn = columnMap[columnName][0];
                string yyColumn = columnMap[columnName][1];
                // Only rows whose yy column holds a value are recomputed; the others keep their
                // current target value.
                string filter = yyColumn + " IS NOT NULL";
                // Both source columns must exist, because the Select filter names the yy column
                // and the loop reads both columns.
                if (dt.Columns.Contains(rmbColumn) == false || dt.Columns.Contains(yyColumn) == false)
                {
                    continue;
                }
                var values = dt.Select(filter).AsEnumerable().Select(row => new
                {
                    Row = row,
                    Rmb = DataConvert.To_Dec(row[rmbColumn]),
                    Yy = DataConvert.To_Dec(row[yyColumn])
                });
                foreach (var item in values)
                {
                    // The difference is divided by 100 and rounded to 5 places, with halves
                    // rounded away from zero. Example: Yy 1500 and Rmb 1000 give 500 / 100 = 5.
                    item.Row[columnName] = Decimal.Round((item.Yy - item.Rmb) / 100, 5, MidpointRounding.AwayFromZero);
                }
            }
        }
        /// <summary>
        /// Collects the ChangeText form of each child node name under the grid's first child, then
        /// tests CMCODE and CMMC columns against that list, discarding the results. Any exception,
        /// such as one from a gridNode with no first child, is swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
        {
            try
            {
                List<string> zns = new List<string>();
                foreach (XmlNode xlnode in gridNode.FirstChild)
                {
                    zns.Add(ChangeText(xlnode.Name));
                }

                if (!dt.Columns.Contains("CMCODE_mb") || !dt.Columns.Contains("CMCODE_cl") || zns.Contains("CMCODE_mb") || zns.Contains("CMCODE_cl"))
                {
                    if (dt.Columns.Contains("CMCODE_mb"))
                    {
                        zns.Contains("CMCODE_mb");
                    }
                }

                if (dt.Columns.Contains("CMMC_mb") && dt.Columns.Contains("CMMC_cl"))
                {
                    zns.Contains("CMMC_cl");
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 通过表页名称 获取对应控件的键值
        /// </summary>
        /// <param name="tabName">表页名称</param>
        /// <param name="type">类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            Dictionary<string, string> ddc = new Dictionary<string, string>();
            // No period filter is passed, so rows of every ZCB_TYPE for this tab are returned.
            DataSet ds = Get_Control_ds(tabName, type, "");
            if (null != ds && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows where both the key and the name are empty are skipped; otherwise each
                    // field is filled from the other.
                    if (dr["CONTROL_KEY"].ToString() != "" || dr["CONTROL_NAME"].ToString() != "")
                    {
                        if (dr["CONTROL_KEY"].ToString() == "" && dr["CONTROL_NAME"].ToString() != "")
                        {
                            // Writing back changes the row in the fetched DataSet. Example: key ""
                            // and name "A" become key "A", giving the entry A→A.
                            dr["CONTROL_KEY"] = dr["CONTROL_NAME"].ToString();
                        }
                        if (dr["CONTROL_NAME"].ToString() == "" && dr["CONTROL_KEY"].ToString() != "")
                        {
                            dr["CONTROL_NAME"] = dr["CONTROL_KEY"].ToString();
                        }

                        if (dr["CONTROL_KEY"].ToString() != "")
                        {
                            // For a duplicate key the first row's name is kept and later rows are
                            // ignored.
                            if (!ddc.ContainsKey(dr["CONTROL_KEY"].ToString()))
                            {
                                ddc.Add(dr["CONTROL_KEY"].ToString(), dr["CONTROL_NAME"].ToString());
                            }
                        }
                        else
                        {
                            if (!ddc.ContainsKey(dr["CONTROL_NAME"].ToString()))
                            {
                                ddc.Add(dr["CONTROL_NAME"].ToString(), dr["CONTROL_NAME"].ToString());
                            }
                        }
                    }
                }
            }
            return ddc;
        }
        /// <summary>
        /// 通过表页名称 获取读取用控件的键值
        /// </summary>
        /// <param name="tabName">表页名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)
        {
            Dictionary<string, string> ddc = new Dictionary<string, string>();
            // Behaves like Get_Control_By_Name_ReadXml with the type fixed to "读取", so only rows
            // with IS_READ='1' are used.
            DataSet ds = Get_Control_ds(tabName, "读取", "");
            if (null != ds && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["CONTROL_KEY"].ToString() != "" || dr["CONTROL_NAME"].ToString() != "")
                    {
                        if (dr["CONTROL_KEY"].ToString() == "" && dr["CONTROL_NAME"].ToString() != "")
                        {
                            dr["CONTROL_KEY"] = dr["CONTROL_NAME"].ToString();
                        }
                        if (dr["CONTROL_NAME"].ToString() == "" && dr["CONTROL_KEY"].ToString() != "")
                        {
                            dr["CONTROL_NAME"] = dr["CONTROL_KEY"].ToString();
                        }

                        if (dr["CONTROL_KEY"].ToString() != "")
                        {
                            if (!ddc.ContainsKey(dr["CONTROL_KEY"].ToString()))
                            {
                                ddc.Add(dr["CONTROL_KEY"].ToString(), dr["CONTROL_NAME"].ToString());
                            }
                        }
                        else
                        {
                            if (!ddc.ContainsKey(dr["CONTROL_NAME"].ToString()))
                            {
                                ddc.Add(dr["CONTROL_NAME"].ToString(), dr["CONTROL_NAME"].ToString());
                            }
                        }
                    }
                }
            }
            return ddc;
        }
        /// <summary>
        /// 获取控件信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string sql = "";
            // Both of these tab names share the control rows of another tab, so they are mapped to
            // that tab before the query.
            if (tabName == "利润分配表")
            {
                tabName = "利润表";
            }
            if (tabName == "资产负债表(季报)")
            {
                tabName = "资产负债表";
            }
            // Single quotes in the tab name are doubled to keep it inside the SQL literal, and a
            // null name becomes an empty string.
            sql = "SELECT CONTROL_KEY,CONTROL_NAME FROM QS_FILLCONTROLCHECK WHERE TAB_NAME='" + (tabName ?? "").Replace("'", "''") + "'";
            // Any type other than the two handled here adds no flag condition, so every control
            // row for the tab is returned.
            if (type == "读取")
            {
                sql = sql + " AND IS_READ='1'";
            }
            else if (type == "保存XML")
            {
                sql = sql + " AND IS_SAVEXML='1'";
            }
            // An empty zcbType or an unrecognised one adds no ZCB_TYPE condition.
            if (zcbType == "年报")
            {
                sql = sql + " AND ZCB_TYPE='年报'";
            }
            else if (zcbType == "季报")
            {
                sql = sql + " AND ZCB_TYPE='季报'";
            }

            return informationCheckScore.SqlHelper.ExecuteSql(sql);
        }
    }
}
