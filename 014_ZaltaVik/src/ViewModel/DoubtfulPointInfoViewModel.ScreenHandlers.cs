/*
 * Handles the query, export, print and dialog actions of a feedback-query screen. The query
 * handler filters the full collection allAuditFeedback into shfkList by a field chosen with the
 * combo box. Export, print and the result count all read shfkList, so they see whatever the last
 * query produced. Print builds an RDLC report from three data sources and parameters derived from
 * the rows, and it labels text differently for GoodsBase and other declare system types. Selection
 * state (SelectedDC, QksmText, the selected row) is shared with the submit dialog and the
 * row-detail display.
 */
using ElraDor.Interactivity;
using System.Windows;
using ElraDor.WPFWindow;


namespace ZaltaVik.ViewModel
{
    using global::ETRIMP_BusinessLogic;
    using Microsoft.Reporting.WinForms;
    using OnlineDeclarationAppAppBizLogic;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using ETRIMP_ControlLibrary;
    using Entities;
    using Newtonsoft.Json;

    /// <summary>
    /// 申报质疑界面VM层
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ElraDor.Helper.ObservableObject
    {
        #region Methods

        /// <summary>
        /// 报表打印
        /// </summary>
        /// <returns>报表路径</returns>
        private string Print()
        {
            try
            {
                var reportPath = "/ReportUX/OnlineDecaReport/QueryInfoPirntReport.rdlc";
                List<ReportParameter> listParameters = new List<ReportParameter>();
                string title = string.Empty;
                string unitName = string.Empty;
                string operation = string.Empty;
                string adress = string.Empty;
                // All three business-logic values are fetched before any branching: code and
                // codeinput become the first and third report data sources, and paramname feeds
                // both the BGDNO and CountryCode parameters.
                var code = this.progressBizLogic.GetYdcodeShydfk();
                var codeinput = this.progressBizLogic.GetXxbqFkInfo();
                string paramname = this.progressBizLogic.GetBgdno();
                List<string> pathList = new List<string>();
                // Each sub-report file is chosen by system type: GoodsBase uses the plain name and
                // every other type uses the "_ter" variant. The three adds run in the order
                // YDcode, SHYD_FK, XXBQ_FK.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                {
                    pathList.Add("YDcode.rdlc");
                }
                else
                {
                    pathList.Add("YDcode_ter.rdlc");
                }

                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                {
                    pathList.Add("SHYD_FK.rdlc");
                }
                else
                {
                    pathList.Add("SHYD_FK_ter.rdlc");
                }              
                List<object> datasource = new List<object>();
                // The order of data sources must match pathList: the YDcode data, then the record
                // list (SHYD_FK), then the XXBQ feedback data.
                datasource.Add(code);
                // ToList takes a snapshot of the current rows. If shfkList is null this throws,
                // and the catch below turns that into the error message; both callers check for
                // rows first.
                datasource.Add(shfkList.ToList());

            

                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                {
                    pathList.Add("XXBQ_FK.rdlc");
                }
                else
                {
                    pathList.Add("XXBQ_FK_ter.rdlc");
                }
                // Added right after the XXBQ_FK path, so the third data source lines up with the
                // third sub-report.
                datasource.Add(codeinput);               
                Frm_PrintDialog reportViewTest = new Frm_PrintDialog();

                // GoodsBase puts the label before the value, and other types put it after. For
                // example, Cpcode "A1" gives "操作员：A1" or "A1：操作员".
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                {
                    operation = "操作员：" + ETRIMP_Common.SysInformation.SysInfo.Cpcode;
                    adress = "地址：" + ETRIMP_Common.SysInformation.SysInfo.Cpname;
                }
                else
                {
                    operation = ETRIMP_Common.SysInformation.SysInfo.Cpcode + "：操作员";
                    adress = ETRIMP_Common.SysInformation.SysInfo.Cpname + "：地址";
                }               
                listParameters.Add(new ReportParameter("AInfo", operation));
                listParameters.Add(new ReportParameter("BInfo",adress));
                // The row-derived parameters are added only when rows exist. Otherwise a no-data
                // message is shown, and the report is still printed with only AInfo and BInfo.
                if (shfkList != null && shfkList.Count() > 0)
                {
                    // The title and the company name come from the first row only.
                    title = shfkList[0].编号;
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                    {
                        unitName = "质疑报关企业：" + shfkList[0].报关企业名称;
                    }
                    else
                    {
                        unitName = shfkList[0].报关企业名称 + "：质疑报关企业";
                    }


                    //标题
                    listParameters.Add(new ReportParameter("Info", title));
                    //报关企业名称
                    listParameters.Add(new ReportParameter("UnitName", unitName));

                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GoodsBase)
                    {
                        // For example, 3 rows give "数量：3" for GoodsBase and "3：数量" otherwise.
                        listParameters.Add(new ReportParameter("Count", "数量：" + shfkList.Count()));
                    }
                    else
                    {
                        listParameters.Add(new ReportParameter("Count", shfkList.Count() + "：数量"));
                    }

                    var countryCode = string.Empty;
                    // BGDNO is passed unchanged, even when empty.
                    listParameters.Add(new ReportParameter("BGDNO", paramname));
                    // CountryCode always starts with its label, and a null or empty paramname
                    // leaves the label alone.
                    if (string.IsNullOrEmpty(paramname))
                    {
                        countryCode = "指标栏：";
                    }
                    else
                    {
                        countryCode = "指标栏：" + paramname;
                    }

                    listParameters.Add(new ReportParameter("CountryCode", countryCode));

                    //备注信息
                    var qksmText = string.Empty;
                    // The remarks text reaches the report only when IsCodeinput is true, and
                    // otherwise QKSM is empty.
                    if (this.progressBizLogic.IsCodeinput())
                    {
                        qksmText = QksmText;
                    }
                    else
                    {
                        qksmText = string.Empty;
                    }

                    listParameters.Add(new ReportParameter("QKSM", qksmText));
                    // Each of the three loops keeps the last non-empty value across all rows, not
                    // the first. For example, codes "01", "", "02" give "02". If no row has a
                    // value, the defaults "0", "3" and "0" remain.
                    var number = "0";
                    foreach (var c in shfkList)
                    {
                        if (!string.IsNullOrEmpty(c.生产企业代码))
                        {
                            number = c.生产企业代码;
                        }
                    }

                    var shi = "3";
                    foreach (var c in shfkList)
                    {
                        if (!string.IsNullOrEmpty(c.单位))
                        {
                            shi = c.单位;
                        }
                    }

                    var guo = "0";
                    foreach (var c in shfkList)
                    {
                        if (!string.IsNullOrEmpty(c.国家代码))
                        {
                            guo = c.国家代码;
                        }
                    }

                    if (string.IsNullOrEmpty(number))
                    {
                    }
                    else
                    {
                        // int.Parse ignores leading zeros, so "02" becomes 2 and matches case 02.
                        // A non-numeric value throws, and the outer catch then returns the error
                        // message without printing.
                        int num = int.Parse(number);
                        string cc = string.Empty;
                        // Only 1 to 3 map to text. Any other value, including the default "0",
                        // leaves cc empty, and NUMBER is passed as an empty string.
                        switch (num)
                        {
                            case 01:
                                cc = "国内通知";
                                break;
                            case 02:
                                cc = "海关通知";
                                break;
                            case 03:
                                cc = "其他";
                                break;
                            default:
                                break;
                        }

                        listParameters.Add(new ReportParameter("NUMBER", cc));
                    }

                    if (string.IsNullOrEmpty(shi))
                    {
                    }
                    else
                    {
                        // The default "3" means that when no row has a unit, SHIDU gets the third
                        // label.
                        int num = int.Parse(shi);
                        string cc = string.Empty;
                        switch (num)
                        {
                            case 01:
                                cc = "总署";
                                break;
                            case 02:
                                cc = "直属海关";
                                break;
                            case 03:
                                cc = "隶属海关";
                                break;
                            default:
                                break;
                        }

                        listParameters.Add(new ReportParameter("SHIDU", cc));
                    }

                    if (string.IsNullOrEmpty(guo))
                    {
                    }
                    else
                    {
                        int num = int.Parse(guo);
                        string cc = string.Empty;
                        // Only 1 and 2 are mapped, so the default "0" passes an empty GUO.
                        switch (num)
                        {
                            case 01:
                                cc = "是";
                                break;
                            case 02:
                                cc = "否";
                                break;
                            default:
                                break;
                        }

                        listParameters.Add(new ReportParameter("GUO", cc));
                    }

                    // CountInfo is added, empty, only while IsShowMessageText is true. The no-data
                    // branch below is what sets that flag.
                    if (this.IsShowMessageText)
                    {
                        //声明统计合计数
                        listParameters.Add(new ReportParameter("CountInfo", string.Empty));
                    }
                }
                else
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "查询不到相关数据。", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Default);
                    this.IsShowMessageText = true;
                }

                //报表按钮
                reportViewTest.PrintReport(reportPath, datasource, pathList, listParameters, ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                // On success the method returns the file path the dialog produced.
                return reportViewTest.ReportFilePath;
            }
            catch (Exception ex)
            {
                LogRecord.ExceptionLog(ex, "质疑打印报表");
                // Any exception is logged, and the business-logic error message is returned in
                // place of a path.
                return this.progressBizLogic.queryErrorMsg;
            }
        }

        /// <summary>
        /// 界面显示的查询结果赋值
        /// </summary>
        private void ResultValueAssign()
        {
            // Counts the rows with a non-empty 处理结果 and passes that count as text with the current
            // ycsblsh_ID. For example, 5 rows with 2 results send "2". shfkList must not be null.
            var resultList = shfkList.Where(s => !string.IsNullOrEmpty(s.处理结果));
            if (resultList != null)
            {
                this.progressBizLogic.QueryAfter(resultList.Count().ToString(), ycsblshInfo.ycsblsh_ID);
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// 录入质疑信息
        /// </summary>
        public void InsertQksmData()
        {
            // The submit dialog's view model is seeded with the tab index, remarks and selected
            // rows before the dialog opens. Its owner is whichever application window is active,
            // or null if none is.
            var winSubmit = new WinSubmit();
            ((WinSubmitViewModel)winSubmit.DataContext).TabSelectIndex = this.TabSelectedIndex;
            ////Owner窗口
            var ownwindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive) as Window;
            winSubmit.Owner = ownwindow;
            ////备注信息
            ((WinSubmitViewModel)winSubmit.DataContext).QksmText = this.QksmText;
            //// 选中的CheckBox
            ((WinSubmitViewModel)winSubmit.DataContext).SelectedDC = this.SelectedDC;
            // Modal, so this blocks until the submit dialog closes.
            winSubmit.ShowDialog();
        }

        /// <summary>
        /// 点击查询清除选中条件
        /// </summary>
        public void ClearCheckBox()
        {
            this.IsAllSelected = false;
            // Assigns a new empty dictionary rather than clearing the current one, so any object
            // still holding the old dictionary keeps its entries.
            this.SelectedDC = new Dictionary<string, DetailEntities.SC.shyd_fk>();
        }

        /// <summary>
        /// 全选checkBox
        /// </summary>
        private void ChecboxAllChecked()
        {
            // Writes the shared select text into the 备注 field of the currently selected row.
            FeedBackDataSelectItem.备注 = SelectTextShow;
        }

        /// <summary>
        /// 导出Excel数据
        /// </summary>
        /// <param name="e">弹出窗口</param>
        private void WPF_DataExport(Window e)
        {
            try
            {
                // Export needs at least one filtered row; otherwise it shows a message and stops.
                if (shfkList == null || shfkList.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有生成列表，不能导出。", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Default);
                    return;
                }

                DataTable dt = new DataTable();
                //添加列表
                this.InitFKColumns();
                foreach (var column in FKColumns)
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = column.Key;
                    dc.Caption = column.Value;
                    dt.Columns.Add(dc);
                }

                WinDataExport dataExportView = new WinDataExport();
                // The dialog's owner is the window passed in as the command parameter.
                dataExportView.Owner = e;
                ((DataExportVM)dataExportView.DataContext).WPF_DataExport(shfkList, dt);
                dataExportView.ShowDialog();
            }
            catch (Exception ex)
            {
                LogRecord.ExceptionLog(ex, "质疑导出EXCEL");
            }
        }

        /// <summary>
        /// 打印报表按钮
        /// </summary>
        /// <param name="e">弹出窗口</param>
        private void WPF_OnReport(Window e)
        {
            try
            {
                // Same guard and message as export: printing needs at least one filtered row.
                if (shfkList == null || shfkList.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有生成列表，不能导出。", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Default, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Default);
                    return;
                }

                // The path or error message that Print returns is discarded here.
                Print();
            }
            catch (Exception ex)
            {
                LogRecord.ExceptionLog(ex, "质疑导出EXCEL");
            }
        }

        /// <summary>
        /// 按钮查询
        /// </summary>
        private void WPF_WPF_OnQuery_btnClick()
        {
            try
            {
                // With no source data nothing changes, and shfkList keeps its previous contents.
                if (allAuditFeedback != null && allAuditFeedback.Count() > 0)
                {
                    // Indexes 0 to 3 filter on 批次号, 备案号, 报关单号 or the selection state. Any other
                    // index leaves shfkList unchanged unless the query text is empty.
                    if (SelectCommboxIndex == 0)
                    {
                        shfkList = new ObservableCollection<DetailEntities.SC.shyd_fk>(allAuditFeedback.Where(e => e.批次号 == QueryBgdNo));
                    }

                    if (SelectCommboxIndex == 1)
                    {
                        shfkList = new ObservableCollection<DetailEntities.SC.shyd_fk>(allAuditFeedback.Where(e => e.备案号 == QueryBgdNo));
                    }

                    if (SelectCommboxIndex == 2)
                    {
                        shfkList = new ObservableCollection<DetailEntities.SC.shyd_fk>(allAuditFeedback.Where(e => e.报关单号 == Convert.ToString(QueryBgdNo)));
                    }

                    if (SelectCommboxIndex == 3)
                    {
                        decimal selectState = 0;
                        // "是" or "1" selects checked rows, and "否" or "0" selects unchecked rows.
                        // Any other non-empty text gives 2, which no row matches because IsSelect
                        // maps only to 1 or 0.
                        if (QueryBgdNo == "是" || QueryBgdNo == "1")
                        {
                            selectState = 1;
                        }
                        else if (QueryBgdNo == "否" || QueryBgdNo == "0")
                        {
                            selectState = 0;
                        }
                        else if (!string.IsNullOrEmpty(QueryBgdNo))
                        {
                            selectState = 2;
                        }

                        shfkList = new ObservableCollection<DetailEntities.SC.shyd_fk>(allAuditFeedback.Where(e => (e.IsSelect ? 1m : 0m) == selectState));
                    }

                    // Runs after the field filters, so empty query text always shows every row
                    // whatever the index.
                    if (string.IsNullOrEmpty(QueryBgdNo))
                    {
                        shfkList = new ObservableCollection<DetailEntities.SC.shyd_fk>(allAuditFeedback);
                    }

                    // The first result becomes both the selected row and the detail. An empty
                    // result keeps the previous selection and detail.
                    if (shfkList != null && shfkList.Count() != 0)
                    {
                        FeedBackDataSelectItem = shfkList[0];
                        Information = FeedBackDataSelectItem;
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecord.ExceptionLog(ex, "主窗体打印按钮");
            }
        }

        /// <summary>
        /// 表格选中行改变时显示该行信息
        /// </summary>
        /// <param name="e">数据列和编辑事件</param>
        private void OnSelectionChanged(ExCommandParameter e)
        {
            // Exact type equality accepts only events raised by a DataGrid itself. Selection
            // changes from nested controls, and from subclasses of DataGrid, are ignored.
            if (((System.Windows.Controls.SelectionChangedEventArgs)(e.EventArgs)).OriginalSource.GetType() == typeof(System.Windows.Controls.DataGrid))
            {
                // The "as" cast gives null when the selected item is not an shyd_fk, for example
                // when nothing is selected.
                Information = ((System.Windows.Controls.DataGrid)e.Sender).SelectedItem as DetailEntities.SC.shyd_fk;
            }
        }
        #endregion
    }
}
