/*
 * Printing, exporting, row selection and query filtering for the doubtful-point list, all working
 * on the shfkList collection. QueryCommandMethod fills shfkList by filtering ykP2N4D5FV with
 * SelectCommboxIndex and QueryBgdNo. The print and export commands then read shfkList and refuse
 * to run with a "无数据！" message when it is null or empty. Information_Selected copies the grid's
 * selected row into Information. UpdateQueryCount passes the count of shfkList rows that match
 * aqAwfoxrb7 to OmI22B9G7d.
 */
using ElraDor.Interactivity;
using DetailEntities.SC;
using ElraDor.Helper;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using ElraDor.WPFWindow;
using ETRIMP_ControlLibrary;
using Entities;
using ETRIMP_Common;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ObservableObject
    {
        #region 方法区

        #region 打印
        /// <summary>
        /// Builds report parameters and data sources from shfkList and opens the print dialog. It
        /// returns "打印成功" after the dialog call, string.Empty when there are no rows, and "打印失败"
        /// after logging any exception.
        /// </summary>
        private string Print()
        {
            try
            {
                string sqcphm = "sqcphm";
                List<ReportParameter> ReportParameters = new List<ReportParameter>();
                // The "sj" time parameter is added only when GetShyj returns "survey" and the
                // current version type is YJCB; if either check fails the report gets no "sj".
                if (!string.IsNullOrEmpty(OmI22B9G7d.GetShyj()))
                {
                    if (OmI22B9G7d.GetShyj() == "survey")
                    {
                        if ( (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.YJCB))
                        {
                            var tit = OmI22B9G7d.GetTime();
                            ReportParameters.Add(new ReportParameter("sj", tit));
                        }
                    }

                }
                if (!string.IsNullOrEmpty(OmI22B9G7d.GetSBXH()))
                    ReportParameters.Add(new ReportParameter("xh", SysInformation.SysInfo.SBBH));
                var sqcp = OmI22B9G7d.GetSbxh();
                if (!string.IsNullOrEmpty(sqcp))
                    ReportParameters.Add(new ReportParameter(sqcphm, sqcp));
                // The data sources go to PrintReport in the order they are added here: the row
                // list first, then the GetDZcodeShydfk result.
                List<object> col = new List<object>();
                if (shfkList != null)
                {
                    if (shfkList.Count() > 0)
                    {
                        col.Add(shfkList.ToList());
                        col.Add(OmI22B9G7d.GetDZcodeShydfk());
                        // "xmc" comes from the first row's QueryCondition, and "count" is the row
                        // count as text; for example, three rows give "3".
                        ReportParameters.Add(new ReportParameter("xmc", (shfkList[0].QueryCondition)));
                        ReportParameters.Add(new ReportParameter("count", shfkList.Count().ToString()));
                    }
                    else
                    {
                        // A null or empty list sets IsShowMessageText and returns without opening
                        // the print dialog.
                        IsShowMessageText = true;
                        return string.Empty;
                    }
                }
                else
                {
                    IsShowMessageText = true;
                    return string.Empty;
                }

                List<string> subName = new List<string> { };
                ETRIMP_ControlLibrary.Frm_PrintDialog frm = new ETRIMP_ControlLibrary.Frm_PrintDialog();
                frm.PrintReport("TextPrintSuplement", col, subName, ReportParameters, ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString());
                return "打印成功";

            }
            catch (Exception ex)
            {
                Logging(ex, "打印失败");
                return "打印失败";
            }
        }

        #endregion

        #region 选中行事件
        /// <summary>
        /// Acts only when the event's original source is exactly a DataGrid, so routed
        /// SelectionChanged events from other controls do not overwrite Information. The as-cast
        /// leaves Information null if the selected item is not a dzydfk_info.
        /// </summary>
        private void Information_Selected(ExCommandParameter e)
        {
            if (((SelectionChangedEventArgs)e.WindowEventArgs).OriginalSource.GetType() == typeof(DataGrid))
            {
                Information = ((DataGrid)e.Sender).SelectedItem as dzydfk_info;
            }
        }

        #endregion


        #region 导出方法
        /// <summary>
        /// Opens the export window for shfkList, owned by the given window. It passes an empty
        /// DataTable whose column names and captions come from the FKColumns keys and values, read
        /// after subFKC() runs. ShowDialog blocks until the export window closes.
        /// </summary>
        private void CopyDgExcelCommandMethod(Window e)
        {
            try
            {
                if (shfkList == null || shfkList.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "无数据！");
                }

                else
                {

                    DataTable dt_sws = new DataTable();
                    subFKC();
                    foreach (var pr in FKColumns)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = pr.Key;
                        dc.Caption = pr.Value;
                        dt_sws.Columns.Add(dc);
                    }
                    WinDataExport dv = new WinDataExport();
                    dv.Owner = e;
                    ((DataExportVM)dv.DataContext).WPF_DataExport(shfkList, dt_sws);
                    dv.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logging(ex, "打开导出窗体失败");
            }
        }
        #endregion

        #region 打印请求
        /// <summary>
        /// Checks for a null or empty list before calling Print, so Print's own empty-list branch
        /// is not reached from here; Print's return text is discarded.
        /// </summary>
        private void PrintCommandMethod(Window e)
        {
            try
            {
                if (shfkList != null)
                {
                    if (shfkList.Count() == 0)
                    {

                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "无数据！");
                        return;
                    }
                    Print();
                }
                else
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "无数据！");
                }
            }
            catch (Exception ex)
            {
                Logging(ex, "打开导出窗体失败");
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// Replaces shfkList with the ykP2N4D5FV rows that match QueryBgdNo. Index 0 compares
        /// Acceptconclusions directly, 1 compares WLJCZQ, 2 compares Acceptconclusions with
        /// DzyHelper.GetYDzmc(QueryBgdNo), and 3 compares DzyHelper.GetYLYMC of each row's
        /// Acceptconclusions with the query. Any other index, or a null or empty source, leaves
        /// shfkList unchanged.
        /// </summary>
        private void QueryCommandMethod()
        {
            try
            {
                if (ykP2N4D5FV != null)

                {
                    if (ykP2N4D5FV.Count > 0)

                    {
                        switch (SelectCommboxIndex)
                        {
                            case 0:
                                shfkList = new ObservableCollection<dzydfk_info>(from c in ykP2N4D5FV where (c.Acceptconclusions == QueryBgdNo) select c);
                                break;
                            case 1:
                                shfkList = new ObservableCollection<dzydfk_info>(from c in ykP2N4D5FV where (c.WLJCZQ == QueryBgdNo) select c);
                                break;
                            case 2:
                                shfkList = new ObservableCollection<dzydfk_info>(from c in ykP2N4D5FV where (c.Acceptconclusions == DzyHelper.GetYDzmc(QueryBgdNo)) select c);
                                break;
                            case 3:
                                shfkList = new ObservableCollection<dzydfk_info>(from c in ykP2N4D5FV where (DzyHelper.GetYLYMC(c.Acceptconclusions ) == QueryBgdNo) select c);
                                break;
                        }
                        // Runs after the switch, so an empty or null query replaces the filter
                        // result with a copy of all source rows. Without it, the filter would keep
                        // only rows whose field equals that empty value.
                        if (string.IsNullOrEmpty(QueryBgdNo))
                        {
                            shfkList = new ObservableCollection<dzydfk_info>(ykP2N4D5FV);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logging(ex, "查询失败");
            }

        }
        #endregion

        #region 查询按钮
        /// <summary>
        /// 查询按钮
        /// </summary>
        private void UpdateQueryCount()
        {
            // Counts the shfkList rows accepted by aqAwfoxrb7 and passes the count as text with
            // ycsblshInfo.SBH. For example, if 2 of 5 rows match, "2" is sent.
            var allData = shfkList;
            var q = allData.Where(aqAwfoxrb7);
            int qc = q.Count();
            OmI22B9G7d.UpdateQueryCount(qc.ToString(), ycsblshInfo.SBH);
        }
        #endregion
        #endregion
    }

}
