/*
 * Builds and runs the check SQL for the production self-sufficiency capacity report tables of one
 * issue date. For each listed table, Check_CheckDataSCZYNLSBQKB reads index rows through
 * reportCheckLogic and may narrow them with a row filter. It then turns each remaining row into
 * one check statement and runs every statement in one batch. Get_kyqshjlb_mb supplies an in-memory
 * table of header nodes, which the t_320108 branch uses to look up node names by code.
 */
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    //数据校验-生产自养能力
    public partial class ProduceAutotrophyViewModel:Model.CheckDataBase
    {
        /// <summary>
        /// 生产生产自养能力上报情况表数据校验
        /// </summary>
        /// <returns></returns>
        private bool Check_CheckDataSCZYNLSBQKB()
        {
            // Any exception is logged and reported as a failed check instead of propagating to the
            // caller.
            try
            {
                List<string> sqlList = new List<string>();
                // The tables are processed in this order, which matters because remark carries
                // over from one table to the next.
                List<string> listTableName = new List<string>() { "t_320102", "t_320104", "t_320108", "t_320109", "t_320111", "t_320112", "t_320110", "t_320113" };
                // Declared outside the loop, so each table starts from the previous table's
                // remark. Example: t_320110 with a bankid column leaves "ph74", then t_320113
                // builds "empty|ph74".
                string remark = "";
                foreach (string tableName in listTableName)
                {
                    // DateOfIssue is passed as its string form. A table whose index query returns
                    // no rows is skipped and leaves remark unchanged.
                    using (DataSet dsIndex = reportCheckLogic.Get_kyqshjlb_index(tableName, string.Format("{0}", DateOfIssue)))
                    {
                        if (dsIndex != null && dsIndex.Tables.Count > 0 && dsIndex.Tables[0].Rows.Count > 0)
                        {
                            #region 默认状态上报的logic
                            if (tableName == "t_320104")
                            {
                                remark = "ph74";
                            }
                            else if (tableName == "t_320113")
                            {
                                remark = "empty" + (remark.Length>0?"|"+remark:"");
                            }
                            else if (!dsIndex.Tables[0].Columns.Contains(remark))
                            {
                                remark = "";
                            }
                            if (dsIndex.Tables[0].Columns.Contains("bankid"))
                            {
                                // A bankid column puts "ph74" in front of whatever remark is left,
                                // joined with "|".
                                remark = "ph74" + (remark.Length > 0 ? "|" + remark : "");
                            }
                            if (remark.Trim().Length > 0)
                            {
                                // Each "|" in the remark becomes " OR ", so "empty|ph74" becomes
                                // the filter "empty OR ph74".
                                dsIndex.Tables[0].DefaultView.RowFilter = remark.Replace("|", " OR ");
                            }
                            #endregion
                            if (tableName == "t_320108")
                            {
                                // These two helper columns exist only while the t_320108 rows are
                                // matched against the header nodes.
                                DataColumn colTableCode = new DataColumn("tablecode");
                                DataColumn colNodeValue = new DataColumn("nodevalue");
                                dsIndex.Tables[0].Columns.Add(colTableCode);
                                dsIndex.Tables[0].Columns.Add(colNodeValue);
                                // The lookup is by the code column. Get_kyqshjlb_mb creates new
                                // GUID codes on every call.
                                using (DataTable TableHeade = Get_kyqshjlb_mb().Tables[0])
                                {
                                    foreach (DataRow item in dsIndex.Tables[0].Rows)
                                    {
                                        // Rows with an empty code have no node to look up, so they
                                        // keep null helper values.
                                        if (item["code"].ToString().Length == 0)
                                        {
                                            continue;
                                        }
                                        DataRow[] mb_rows = TableHeade.Select(string.Format("code in('{0}')", item["code"]));
                                        if (TableHeade.Rows.Count == 0)
                                        {
                                            continue;
                                        }
                                        if (mb_rows.Length == 0)
                                        {
                                            continue;
                                        }
                                        item["nodevalue"] = mb_rows[0]["nodename"];
                                        // A node named "empty" marks the row with table code 0631,
                                        // and any other node name gives 0632.
                                        if (item["nodevalue"].ToString() == "empty")
                                        {
                                            item["tablecode"] = "0631";
                                        }
                                        else
                                        {
                                            item["tablecode"] = "0632";
                                        }
                                    }
                                }
                                // With the filter cleared, the copy below keeps every t_320108
                                // row. The copy drops the helper columns and replaces the original
                                // table in the set.
                                dsIndex.Tables[0].DefaultView.RowFilter = "";
                                DataTable dt = dsIndex.Tables[0].DefaultView.ToTable();
                                dt.Columns.Remove("tablecode");
                                dt.Columns.Remove("nodevalue");
                                dsIndex.Tables.Clear();
                                dsIndex.Tables.Add(dt);
                            }

                            // The column layout comes from the first column of the view: that
                            // column's name and each row's value in it identify one check.
                            using (DataTable dtn = dsIndex.Tables[0].DefaultView.ToTable())
                            {
                                string sqlTemplate = "";
                                foreach (DataRow item in dtn.Rows)
                                {
                                    // The template is passed back into GetCheckSqlTemplate for
                                    // each row, so each call receives the previous result.
                                    sqlTemplate = reportCheckLogic.GetCheckSqlTemplate(sqlTemplate);
                                    sqlList.Add(reportCheckLogic.GetCheckByIndexSql(tableName, sqlTemplate, dtn.Columns[0].ColumnName, item[0].ToString()));
                                }
                            }
                        }
                    }
                }
                // When no table produced rows, nothing is executed and the check counts as passed.
                if (sqlList.Count > 0)
                {
                    // Success requires ExcuteSql to return a positive count; zero or less reports
                    // failure.
                    if (reportCheckLogic.ExcuteSql(sqlList) > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                this.WriteErrorLog(ex, this.GetCurrentClassAndMethod());
                return false;
            }
        }

        /// <summary>
        /// 系统生成的表头节点
        /// </summary>
        /// <returns></returns>
        public DataSet Get_kyqshjlb_mb()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // code is the primary key, so Select on code can match at most one row.
            dt.Columns.Add("code", typeof(string));
            dt.PrimaryKey = new DataColumn[] { dt.Columns["code"] };
            dt.Columns.Add("nodecode", typeof(string));
            dt.Columns["nodecode"].Caption = "节点编码";
            dt.Columns.Add("nodename", typeof(string));
            dt.Columns["nodename"].Caption = "节点名称";

            // Each code is a 32-character hexadecimal GUID, so the codes differ on every call
            // while nodecode and nodename stay fixed.
            dt.Rows.Add($"{Guid.NewGuid():N}", "empty", "系统生成的空白没有配置默认值的节点");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph72", "表 3-20-1 生产生产自养能力上报情况表 无数据节点");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph73", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-1");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph74", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-2");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph75", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-3");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph76", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-4");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph77", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-5");
            dt.Rows.Add($"{Guid.NewGuid():N}", "ph78", "表 3-20-1 生产生产自养能力上报情况表 报表项校验-6");

            ds.Tables.Add(dt);
            // The set holds one table named t_320110, with eight node rows.
            ds.Tables[0].TableName = "t_320110";
            return ds;
        }
        
    }
}
