/*
 * Prints the report entries held in lMe9SD3Hrd and reshapes a DataSet's first table for a chosen
 * report mode. PrintReport takes one of two paths. With a table name, it opens a print dialog for
 * the entry flagged IsCurrentPrint. Without one, it prints every entry in turn through a single
 * ReportHelper and stops at the first non-empty result. ConvertDataSet replaces codes with lookup
 * memos, filters or merges rows by mode, may rewrite the mode, sorts, and names the table after
 * the final mode. Both methods send errors to ShowException, and ConvertDataSet then returns null.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Model;
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.Helper;
using CylaVio;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ObservableObject
    {
        #region RelayCommand

        #region PrintReport

        /// <summary>
        /// 打印住院病理图表
        /// </summary>
        public void PrintReport(string tableName = "")
        {
            try
            {
                #region 检查能否打印
                // A non-empty tableName selects the interactive path: only the IsCurrentPrint
                // entry is shown, and the method returns before the batch loop.
                if (!string.IsNullOrEmpty(tableName))
                {
                    // First throws InvalidOperationException when no entry has IsCurrentPrint set,
                    // and the outer catch reports it with "打印".
                    var prt1 = lMe9SD3Hrd.First(o => o.IsCurrentPrint == true);
                    if (prt1 != null)
                    {
                        if (prt1.MainDataSetList == null)
                        {
                            // When MainDataSetList is still null, GetPrintTableList is called with
                            // the entry before the dialog reads its first table.
                            GetPrintTableList(prt1);
                        }
                        var frm = new ETRIMP_ControlLibrary.Frm_PrintDialog();
                        // "DetailGroupMembers" uses the list/nameList overload; any other name
                        // passes the first table of MainDataSetList.
                        if (tableName == "DetailGroupMembers")
                        {
                            frm.PrintReport(prt1.ReportPath, prt1.list, prt1.nameList, prt1.PrintReportParameterList, prt1.CurrentSBVersionType);
                        }
                        else
                        {
                            frm.PrintReport(prt1.ReportPath, prt1.MainDataSetList.Tables[0], prt1.PrintReportParameterList, prt1.CurrentSBVersionType);
                        }
                        frm.ShowDialog();
                    }
                    return;
                }
                #endregion

                string result = string.Empty;

                CylaVio.ReportHelper rh = null;

                // The action shows the "ReportPrint" hover waiting window over the main window,
                // then closes it through a nested dispatcher call. It runs after each print that
                // returns an empty result.
                var action = new Action(() =>
                {
                    var Waiting_window = ElraDor.Frm_Hover_Waiting.show("ReportPrint", Application.Current.MainWindow);
                    Action action1 = new Action(() =>
                    {
                        Waiting_window.Close();
                    });
                    Application.Current.Dispatcher.Invoke(action1, new object[] { });
                });

                try
                {
                    // One ReportHelper serves every entry in the loop; the finally block below
                    // disposes it even when Print throws.
                    rh = new ReportHelper();//在循环外实例化ReportHelper
                    try
                    {
                        for (int i = 0; i < lMe9SD3Hrd.Count; i++)
                        {
                            // A non-empty result from the previous entry ends the loop. For
                            // example, with three entries where the second returns text, the third
                            // is never printed.
                            if (!string.IsNullOrEmpty(result))
                            {
                                break;
                            }
                            // Only an entry with both this version type and the path
                            // "DetailGroupMembers.rdlc" uses the list/nameList overload. All
                            // others read MainDataSetList.Tables[0], so that list must already be
                            // filled.
                            if (lMe9SD3Hrd[i].CurrentSBVersionType == "CURRENT_HOSPITAL_TABLE_VERSION"
                                && lMe9SD3Hrd[i].ReportPath == "DetailGroupMembers.rdlc")
                            {
                                result = rh.Print(lMe9SD3Hrd[i].ReportPath, lMe9SD3Hrd[i].list, lMe9SD3Hrd[i].nameList, lMe9SD3Hrd[i].PrintReportParameterList,
                                    lMe9SD3Hrd[i].CurrentSBVersionType);
                            }
                            else
                            {
                                result = rh.Print(lMe9SD3Hrd[i].ReportPath, lMe9SD3Hrd[i].MainDataSetList.Tables[0], lMe9SD3Hrd[i].PrintReportParameterList,
                                    lMe9SD3Hrd[i].CurrentSBVersionType);
                            }
                            if (string.IsNullOrEmpty(result))
                            {
                                Application.Current.Dispatcher.Invoke(action, new object[] { });
                            }
                        }
                    }
                    finally
                    {
                        if (rh != null)
                            rh.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    ShowException(ex, "打印报表");
                }
                // result is still empty when lMe9SD3Hrd is empty, when every print returned empty,
                // or when Print threw before the first assignment. In those cases the thread
                // pauses one second.
                if (string.IsNullOrEmpty(result))
                    System.Threading.Thread.Sleep(1000);
                var action2 = new Action(() =>
                {
                    if (rh != null)
                        rh.Dispose();
                });
                // rh keeps its reference after the finally block, so action2 calls Dispose on it a
                // second time, this time on the dispatcher thread.
                Application.Current.Dispatcher.Invoke(action2, new object[] { });
            }
            catch (Exception ex)
            {
                ShowException(ex, "打印");
            }

        }

        /// <summary>
        /// 转换卡片类型数据缓存
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private DataSet ConvertDataSet(DataSet e, string o)
        {
            // e is changed in place and the same instance is returned, though its tables may have
            // been replaced. Any exception yields null.
            try
            {
                // This switch may reassign o, so the sort switch and the final table name see the
                // rewritten mode.
                switch (o)
                {
                    case "转换卡片":
                        {
                            //诊断列表
                            using (DataTable lst = new ETRIMP_DetailCollectingApp.Model.SpecialCodeTable().Get_qszdlb_mb().Tables[0])
                            {
                                // Each qsbm is looked up by id and replaced by the matching row's
                                // memo; codes without a match stay as they were. Example: qsbm
                                // "A1" with a lookup row id "A1", memo "X" becomes "X".
                                for (int i = 0; i < e.Tables[0].Rows.Count; i++)
                                {
                                    DataRow[] rows = lst.Select("id='" + e.Tables[0].Rows[i]["qsbm"] + "'");
                                    if (lst.Rows.Count == 0 || rows.Length == 0)
                                        continue;
                                    e.Tables[0].Rows[i]["qsbm"] = rows[0]["memo"];
                                }
                            }
                            //病理列表
                            using (DataTable lst2 = new ETRIMP_DetailCollectingApp.Model.SpecialCodeTable().Get_gjyslb_mb().Tables[0])
                            {
                                // The same replacement is applied to qsbmmc, using the second
                                // lookup table.
                                for (int i = 0; i < e.Tables[0].Rows.Count; i++)
                                {
                                    DataRow[] rows = lst2.Select("id='" + e.Tables[0].Rows[i]["qsbmmc"] + "'");
                                    if (lst2.Rows.Count == 0 || rows.Length == 0)
                                        continue;
                                    e.Tables[0].Rows[i]["qsbmmc"] = rows[0]["memo"];
                                }
                            }
                        }
                        break;
                    //收费项目汇总表
                    case "转换卡片收费项目汇总表":
                        {
                            // The new "序号" column is set only on rows whose code matched. It holds
                            // "合计" when the memo is "collectValue" and an empty string otherwise;
                            // the second switch later sorts on it.
                            var col = new DataColumn("序号");
                            e.Tables[0].Columns.Add(col);
                            using (DataTable lst2 = new ETRIMP_DetailCollectingApp.Model.SpecialCodeTable().Get_kyqshjlb_mb().Tables[0])
                            {
                                foreach (DataRow di in e.Tables[0].Rows)
                                {
                                    // Rows with an empty qsbm skip the lookup, so their "序号" stays
                                    // DBNull.
                                    if (di["qsbm"].ToString().Length == 0)
                                        continue;
                                    DataRow[] rows = lst2.Select("id='" + di["qsbm"] + "'");
                                    if (lst2.Rows.Count == 0 || rows.Length == 0)
                                        continue;
                                    di["qsbm"] = rows[0]["memo"];
                                    if (di["qsbm"].ToString() == "collectValue")
                                    {
                                        di["序号"] = "合计";
                                    }
                                    else
                                    {
                                        di["序号"] = "";
                                    }
                                }
                            }
                        }
                        break;
                    //横列表
                    case "横列表":
                        {
                            // With an empty expression, MASTERID is added as an ordinary string
                            // column rather than a computed one.
                            e.Tables[0].Columns.Add("MASTERID", typeof(string), "");
                        }
                        break;
                    case "竖列表":
                        {
                            DataTable dt = new DataTable("竖列表");
                            // Keeps rows whose qsbm starts with XiniEQj5B6 or with its first four
                            // characters. Substring throws when XiniEQj5B6 has fewer than four
                            // characters, and CopyToDataTable throws when no row matches; either
                            // way the method returns null.
                            dt.Merge(e.Tables[0].Select("qsbm like '" + XiniEQj5B6 + "%' or qsbm like '" + XiniEQj5B6.Substring(0, 4) + "%'").CopyToDataTable());
                            e.Tables.Clear();
                            e.Tables.Add(dt);
                        }
                        break;
                    case "优先缓存XML数据":
                        {
                            // The template DataSet receives the incoming rows and then the XML
                            // rows, and a copy of the merged table becomes e's only table.
                            var tmpDataSet = (DataSet)new PageQuery().Post("GetMedicalTemplate");
                            try
                            {
                                if (e != null && e.Tables.Count > 0)
                                {
                                    e.Tables[0].Columns.Add("MASTERID", typeof(string), "");
                                    // With MissingSchemaAction.Ignore, incoming columns the
                                    // template lacks are dropped, and preserveChanges keeps the
                                    // template's existing values.
                                    tmpDataSet.Tables[0].Merge(e.Tables[0], true, System.Data.MissingSchemaAction.Ignore);
                                }

                                var xmlDataSet = this.QcfimmYBgO.Get_CollectXMLList("MedicalSet", XiniEQj5B6);
                                try
                                {
                                    if (xmlDataSet != null && xmlDataSet.Tables.Count > 0)
                                    {
                                        if (xmlDataSet.Tables[0].Rows.Count > 0)
                                        {
                                            // The expression "0" makes MASTERID evaluate to "0" on
                                            // every XML row. Rows that came from e keep MASTERID
                                            // as DBNull.
                                            xmlDataSet.Tables[0].Columns.Add("MASTERID", typeof(string), "0");
                                            // The default merge adds any XML columns missing from
                                            // the template.
                                            tmpDataSet.Tables[0].Merge(xmlDataSet.Tables[0]);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (xmlDataSet != null)
                                        xmlDataSet.Dispose();
                                }
                                e.Tables.Clear();
                                // The copy is taken before the finally block disposes tmpDataSet.
                                e.Tables.Add(tmpDataSet.Tables[0].Copy());
                            }
                            finally
                            {
                                if (tmpDataSet != null)
                                    tmpDataSet.Dispose();
                            }
                            // From here on the result is treated as "横列表": no sort is applied and
                            // the table takes that name.
                            o = "横列表";
                        }
                        break;
                    case "优先缓存XML数据_new":
                        {
                            // This mode leaves the data unchanged and only switches to "横列表".
                            o = "横列表";
                        }
                        break;
                    default:
                        break;
                }
                // No case in the first switch matches this mode, so it is handled here.
                if (o == "过滤缓存XML数据")
                {
                    // Field<string> returns null for a DBNull qsbm, and such rows are kept.
                    var results = e.Tables[0].AsEnumerable().Where(r => r.Field<string>("qsbm") != "掩码跳过");
                    // If every row carries "掩码跳过", the original table is kept unfiltered.
                    if (results != null && results.ToList().Count() > 0)
                    {
                        DataTable Table = new DataTable("Table");
                        Table = results.CopyToDataTable();
                        e.Tables.Clear();
                        e.Tables.Add(Table);
                    }
                    e.Tables[0].Columns.Add("MASTERID", typeof(string), "");
                    o = "横列表";
                }
                string sortText = string.Empty;
                switch (o)
                {
                    case "竖列表汇总":
                        {
                            OptionXmlCommon pop = new OptionXmlCommon();
                            // A numeric SBBH_YY print setting makes that column the sort key;
                            // otherwise rows sort by qsbm.
                            var p1 = pop.Get_Print_PrmReport("SBBH_YY");
                            if (!string.IsNullOrEmpty(p1) && p1.IsNumble())
                            {
                                sortText = "SBBH_YY";
                            }
                            else
                            {
                                sortText = "qsbm";
                            }
                        }
                        break;
                    case "转换卡片收费项目汇总表":
                        sortText = "序号";
                        break;
                    case "转换卡片明细":
                        sortText = "qsbm ASC";
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrEmpty(sortText))
                {
                    e.Tables[0].DefaultView.Sort = sortText;
                    // ToTable copies the rows in view order into a new table, which replaces the
                    // original.
                    DataTable sorted = e.Tables[0].DefaultView.ToTable();
                    e.Tables.Clear();
                    e.Tables.Add(sorted);
                }
                // The table is named after the final mode; for example, input "优先缓存XML数据" ends up
                // named "横列表".
                e.Tables[0].TableName = o;
                return e;
            }
            catch (Exception ex)
            {
                ShowException(ex, "打印");
                return null;
            }
        }
        #endregion

        #endregion
    }
}
