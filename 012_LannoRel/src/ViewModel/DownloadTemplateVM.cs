/*
 * Backs a WPF dialog that exports an Excel template for one chosen invoice or declaration option.
 * The constructor builds the option list from global settings, and Init or SetCheckCaption select
 * one; the selection also drives the reminder radio texts. The OK command resolves and creates the
 * export directory on the UI thread, then starts a BackgroundWorker. That worker builds the column
 * set through InitGrid, fills rows for three options from InvoiceDataLogic, and writes the
 * workbook through the lazily created ExcelHelper. entityAttributes and ySharedConfig carry
 * columns from InitGrid to the export, isWorkerBusy blocks a second run, and DoWorkStop tells the
 * completion handler that Close cancelled the run.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// View model bound by the download dialog; each OK press that passes its guards runs one
    /// export on a fresh BackgroundWorker, and the completion handler reports back through the
    /// bound visibility flags.
    /// </summary>
    public class DownloadTemplateVM : ObservableObject
    {
        /// <summary>
        /// The list always starts with phase1BGD from the field initializer, and the remaining
        /// entries are appended in a fixed order. For example, a non-FPTJ setup with the guidance
        /// view visible, IsPtFp false and billing notices visible ends up with phase1BGD, ZZSzyfp,
        /// ptZYFP, ddfp, guidanceFP, phase1DZFP, billingNoticeFP. InvoiceViewModel.instance and
        /// GuidanceOfInvoiceViewModel.instance are dereferenced here, so they must be set before
        /// this view model is created.
        /// </summary>
        public DownloadTemplateVM()
        {
            // Only setups that are not FPTJ get the two ZZSzyfp and ptZYFP options.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.FPTJ)
            {
                CbxDbfcodeSource.Add(DownloadTemplateVMRes.ZZSzyfp);
                CbxDbfcodeSource.Add(DownloadTemplateVMRes.ptZYFP);
            }
            if (InvoiceViewModel.instance.GuidanceOfInvoiceVisibily == Visibility.Visible)
            {
                CbxDbfcodeSource.Add(DownloadTemplateVMRes.ddfp);
                CbxDbfcodeSource.Add(DownloadTemplateVMRes.guidanceFP);
                // phase1DZFP is only offered alongside the guidance options and only when IsPtFp
                // is false.
                if (!GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    CbxDbfcodeSource.Add(DownloadTemplateVMRes.phase1DZFP);
                }
            }
            if (GlobalSystemParam.BillingNoticeVisibility == Visibility.Visible)
            {
                CbxDbfcodeSource.Add(DownloadTemplateVMRes.billingNoticeFP);
            }
        }

        /// <summary>
        /// the hub opens the dialog for its current invoice type; the template of that type is
        /// chosen when the list offers it
        /// </summary>
        public void Init(string entityType, string templateType)
        {
            // EntityType is always stored; the selection changes only when templateType is an
            // offered entry, otherwise the previous value (initially "") stays and OK will show
            // the empty-selection label.
            EntityType = entityType;
            if (CbxDbfcodeSource.Contains(templateType))
            {
                CbxDbfcodeValue = templateType;
            }
        }

        /// <summary>
        /// Set only through Init.
        /// </summary>
        public string EntityType { get; private set; }

        #region property

        /// <summary>
        /// Replaced by every DataExecuteLoad; DownLoadExcel polls it for cancellation and
        /// GlbBtnClose uses it to cancel the running export.
        /// </summary>
        BackgroundWorker bgw;
        /// <summary>
        /// Set by GlbBtnClose when it cancels a busy worker; the completion handler reads and
        /// clears it so that a cancelled run does not open the result panel.
        /// </summary>
        public bool DoWorkStop;

        /// <summary>
        /// 参数字典数据对象
        /// </summary>
        Dictionary<string, Dictionary<string, string>> ySharedConfig;

        /// <summary>
        /// Field name to column caption for the current export; InitGrid rebuilds it and
        /// DownLoadExcel trims it, then each key becomes a DataTable column name and each value its
        /// caption.
        /// </summary>
        Dictionary<string, string> entityAttributes = new Dictionary<string, string>();

        /// <summary>
        /// Because phase1BGD is always the first entry, the FirstOrDefault fallback in
        /// SetCheckCaption selects it, and the list is never empty unless the setter swaps in
        /// another collection.
        /// </summary>
        ObservableCollection<string> cbxDbfcodeSource = new ObservableCollection<string> { DownloadTemplateVMRes.phase1BGD };
        /// <summary>
        /// 下载的参数的数据源
        /// </summary>
        public ObservableCollection<string> CbxDbfcodeSource
        {
            get { return cbxDbfcodeSource; }
            // Replacing the collection also changes what Init and SetCheckCaption accept, since
            // both check Contains against the current list.
            set
            {
                cbxDbfcodeSource = value;
                RaisePropertyChanged("CbxDbfcodeSource");
            }
        }

        string cbxDbfcodeValue = "";
        /// <summary>
        /// 下载的参数的值
        /// </summary>
        public string CbxDbfcodeValue
        {
            get { return cbxDbfcodeValue; }
            set
            {
                // The reminder is visible only for phase1BGD; setting CKFPRemindVisibility first
                // means its radio-text updates are raised before this property's own change
                // notification.
                cbxDbfcodeValue = value;
                if (cbxDbfcodeValue != DownloadTemplateVMRes.phase1BGD)
                {
                    CKFPRemindVisibility = Visibility.Collapsed;
                }
                else
                {
                    CKFPRemindVisibility = Visibility.Visible;
                }
                RaisePropertyChanged("CbxDbfcodeValue");
            }
        }

        string numDoubtfulPoint = DownloadTemplateVMRes.DefaultDoubtfulPoint;
        /// <summary>
        /// 可疑点条数
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return numDoubtfulPoint; }
            set
            {
                numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// Starts Hidden; GlbBtnOk makes it visible when nothing is selected, and nothing in this
        /// class hides it again.
        /// </summary>
        Visibility lbViewVisibility = Visibility.Hidden;
        /// <summary>
        /// 可疑点的显示状态
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return lbViewVisibility; }
            set
            {
                lbViewVisibility = value;
                RaisePropertyChanged("LbViewVisibility");
            }
        }

        /// <summary>
        /// Shown by GlbBtnOk before the path check and hidden by the completion handler for runs
        /// that were not cancelled.
        /// </summary>
        Visibility progressBarVisibility = Visibility.Hidden;
        /// <summary>
        /// 进度条的显示状态
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        ExcelHelper excelHelper;
        /// <summary>
        /// The helper is created once, on first read, with whatever ExportDriectoryText holds at
        /// that moment; later path changes do not reach it unless a new helper is assigned. In the
        /// OK flow, the first read happens in DataExport, after GetDataExportPath has already set
        /// the directory.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(this.ExportDriectoryText);
                }
                return excelHelper;
            }
            set
            {
                excelHelper = value;
            }
        }

        bool isopenflyPanel;
        /// <summary>
        /// Set to true by the completion handler after a run that was not cancelled; this class
        /// never sets it back to false.
        /// </summary>
        public bool IsopenflyPanel
        {
            get { return isopenflyPanel; }
            set
            {
                isopenflyPanel = value;
                RaisePropertyChanged("IsopenflyPanel");
            }
        }

        string exportDriectoryText = "";
        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportDriectoryText
        {
            // Holds the directory from GetDataExportPath until DataExport overwrites it with the
            // helper's return value, or with ErrTipsText on failure; ExcelOutPutFunction later
            // checks this text.
            get { return exportDriectoryText; }
            set
            {
                exportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// Set true when an export starts and false when the run completes.
        /// </summary>
        bool isWorkerBusy;

        /// <summary>
        /// The field starts at Visibility.Visible, the enum's zero value; DataExport collapses it
        /// on an export failure, and nothing here restores it.
        /// </summary>
        Visibility resultPic;
        public Visibility ResultPic
        {
            get { return resultPic; }
            set
            {
                resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// Switched to 取消 by DataExport when an export fails; it is not reset for later runs.
        /// </summary>
        string downloadStatus = DownloadTemplateVMRes.正常;
        /// <summary>
        /// 下载状态
        /// </summary>
        public string DownloadStatus
        {
            get { return downloadStatus; }
            set
            {
                downloadStatus = value;
                RaisePropertyChanged("DownloadStatus");
            }
        }

        /// <summary>
        /// These initial texts match the FPTJ pair, so the non-FPTJ texts appear only after
        /// CbxDbfcodeValue is assigned phase1BGD.
        /// </summary>
        string ckfpRadioText = DownloadTemplateVMRes.撤销未开具发票;
        /// <summary>
        /// 查询流水号RadioButton文字
        /// </summary>
        public string CkfpRadioText
        {
            get { return ckfpRadioText; }
            set
            {
                ckfpRadioText = value;
                RaisePropertyChanged("CkfpRadioText");
            }
        }

        string ckfpRadioText1 = DownloadTemplateVMRes.错单;
        /// <summary>
        /// 查询流水号RadioButton文字
        /// </summary>
        public string CkfpRadioText1
        {
            get { return ckfpRadioText1; }
            set
            {
                ckfpRadioText1 = value;
                RaisePropertyChanged("CkfpRadioText1");
            }
        }

        /// <summary>
        /// Defaults to Visible (enum value 0) without running the setter, which is why the radio
        /// texts keep their initializer values until a selection is made.
        /// </summary>
        Visibility cKFPRemindVisibility;
        /// <summary>
        /// 查询流水号提示单初始开票按钮可见性
        /// </summary>
        public Visibility CKFPRemindVisibility
        {
            get { return cKFPRemindVisibility; }
            set
            {
                cKFPRemindVisibility = value;
                // The texts change only on a switch to Visible; collapsing leaves the last pair in
                // place.
                if (cKFPRemindVisibility == Visibility.Visible)
                {
                    if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.FPTJ)
                    {
                        CkfpRadioText = DownloadTemplateVMRes.撤销已导入到发票系统的发票;
                        CkfpRadioText1 = DownloadTemplateVMRes.漏单;
                    }
                    else
                    {
                        CkfpRadioText = DownloadTemplateVMRes.撤销未开具发票;
                        CkfpRadioText1 = DownloadTemplateVMRes.错单;
                    }
                }
                RaisePropertyChanged("CKFPRemindVisibility");
            }
        }

        /// <summary>
        /// Read only by the phase1BGD branch of DownLoadExcel, which passes it to
        /// GetTemplateDownloadBgdInfo.
        /// </summary>
        bool isSelectCheckPassBgd;
        /// <summary>
        /// 是否选择查询背景单发票
        /// </summary>
        public bool IsSelectCheckPassBgd
        {
            get { return isSelectCheckPassBgd; }
            set
            {
                isSelectCheckPassBgd = value;
                RaisePropertyChanged("IsSelectCheckPassBgd");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Runs on the worker thread. It picks columns and a sheet name for the selected option,
        /// builds an empty DataTable from those columns, fills rows for three options, checks for
        /// cancellation once, and then exports through DataExport.
        /// </summary>
        private void DownLoadExcel()
        {
            #region getData

            string text = "";
            new InvoiceBizLogic().LoadEntitiesDictionary(DownloadTemplateVMRes.bgdCheckTable, ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Text);
            #region 查询

            // A value that matches no case skips InitGrid, so the export uses the columns left
            // from the previous run and an empty sheet name; GlbBtnOk rules out only the empty
            // selection.
            switch (CbxDbfcodeValue)
            {
                case DownloadTemplateVMRes.phase1BGD:
                    InitGrid(DownloadTemplateVMRes.bgdTable);
                    text = DownloadTemplateVMRes.执行查询显示BGYFPSJXQ;
                    // After the config-driven column set is loaded, phase1BGD drops these eight
                    // columns; Remove on a missing key returns false and does not throw.
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_UnitPrice);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.BaseInfo_TaxCode_Code);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_TaxTotle);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_DicText_TaxRate);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_Code);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_SPBM);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_Remark);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State);
                    break;
                case DownloadTemplateVMRes.ZZSzyfp:
                    InitGrid(DownloadTemplateVMRes.zzsZyfpTable);
                    text = DownloadTemplateVMRes.顺序号凭证对应发票明细表;
                    break;
                case DownloadTemplateVMRes.phase2BGD:
                    // phase2BGD reuses the bgdCheckTable column configuration.
                    InitGrid(DownloadTemplateVMRes.bgdCheckTable);
                    text = DownloadTemplateVMRes.执行查询显示;
                    break;
                case DownloadTemplateVMRes.ptZYFP:
                    InitGrid(DownloadTemplateVMRes.ptZyfpTable);
                    text = DownloadTemplateVMRes.无背景单中药材对应发票清单;
                    // ptZYFP drops the name and par-value columns from its configured set.
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_AssociatedInvoiceDTO_Name);
                    entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_AssociatedInvoiceDTO_Parvalue);
                    break;
                case DownloadTemplateVMRes.phase2DZFP:
                    // These three options pass the option text itself, which matches the fixed
                    // column lists in InitGrid instead of loading a configuration.
                    InitGrid(DownloadTemplateVMRes.phase2DZFP);
                    text = DownloadTemplateVMRes.电子发票明细查询;
                    break;
                case DownloadTemplateVMRes.dzfpDetail:
                    InitGrid(DownloadTemplateVMRes.dzfpDetail);
                    text = DownloadTemplateVMRes.撤销未开具的发票;
                    break;
                case DownloadTemplateVMRes.dzfpList:
                    InitGrid(DownloadTemplateVMRes.dzfpList);
                    text = DownloadTemplateVMRes.撤销未开具发票按货号打印;
                    break;
                case DownloadTemplateVMRes.ddfp:
                    InitGrid(DownloadTemplateVMRes.ddfpTable);
                    text = DownloadTemplateVMRes.按受理流水号查询发票;
                    break;
                case DownloadTemplateVMRes.guidanceFP:
                    InitGrid(DownloadTemplateVMRes.guidanceTable);
                    text = DownloadTemplateVMRes.未开发票的受理记录;
                    break;
                case DownloadTemplateVMRes.phase1DZFP:
                    InitGrid(DownloadTemplateVMRes.dzfpTable);
                    text = DownloadTemplateVMRes.电子发票明细查询1;
                    break;
                case DownloadTemplateVMRes.billingNoticeFP:
                    InitGrid(DownloadTemplateVMRes.billingNoticeTable);
                    text = DownloadTemplateVMRes.撤销未开具的漏单发票;
                    break;
            }
            #endregion

            // Each attribute becomes one column, named by its key and captioned by its value; an
            // empty attribute set yields a table with no columns.
            DataTable sourceDataTable = new DataTable();
            if (entityAttributes != null && entityAttributes.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in entityAttributes)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = item.Key;
                    column.Caption = item.Value;
                    sourceDataTable.Columns.Add(column);
                }
            }
            #endregion

            #region fillData

            // Only phase1BGD, phase2DZFP and phase1DZFP receive rows; every other option exports
            // its column headers with no data.
            if (CbxDbfcodeValue == DownloadTemplateVMRes.phase1BGD)
            {
                // The bill number, info and order date columns must survive InitGrid and the
                // removals above, otherwise the DataRow indexer throws and the exception reaches
                // the completion handler through the worker.
                DataTable bgdTable = new InvoiceDataLogic().GetTemplateDownloadBgdInfo(IsSelectCheckPassBgd);
                foreach (DataRow row in bgdTable.Rows)
                {
                    DataRow newRow = sourceDataTable.NewRow();
                    newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No] = row[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No];
                    newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_Info] = row[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_Info];
                    // A null or empty date leaves the cell as DBNull. Other values are parsed from
                    // their string form with Convert.ToDateTime under the current culture (an
                    // unparseable value throws) and rewritten in the DateFormat_Short pattern.
                    if (row[ETRIMP_ControlLibrary.Res.String.Invoice_Order_Date] != null &&
                        !string.IsNullOrEmpty(row[ETRIMP_ControlLibrary.Res.String.Invoice_Order_Date].ToString()))
                    {
                        newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Order_Date] = Convert.ToDateTime(row[ETRIMP_ControlLibrary.Res.String.Invoice_Order_Date].ToString()).ToString(ETRIMP_ControlLibrary.Res.String.DateFormat_Short);
                    }
                    sourceDataTable.Rows.Add(newRow);
                }
            }
            if (CbxDbfcodeValue == DownloadTemplateVMRes.phase2DZFP)
            {
                // The source table is disposed once its bill numbers have been copied.
                using (DataTable dzfpTable = new InvoiceDataLogic().GetTempBgdNoCkbgdFp())
                {
                    foreach (DataRow row in dzfpTable.Rows)
                    {
                        // Only bill numbers exactly 18 characters long are kept; a 17-character
                        // value, or DBNull whose ToString is empty, is skipped.
                        if (row[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No].ToString().Length != 18)
                        {
                            continue;
                        }
                        DataRow newRow = sourceDataTable.NewRow();
                        newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No] = row[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No];
                        sourceDataTable.Rows.Add(newRow);
                    }
                }
            }
            if (CbxDbfcodeValue == DownloadTemplateVMRes.phase1DZFP)
            {
                using (DataTable dzfpzzTable = new InvoiceDataLogic().GetTempBgdNoCkbgdFpzz())
                {
                    foreach (DataRow row in dzfpzzTable.Rows)
                    {
                        DataRow newRow = sourceDataTable.NewRow();
                        newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No] = row[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No];
                        // Codes are left-padded to two characters, so "7" becomes "07", "12" and
                        // "123" stay unchanged, and an empty value becomes "00".
                        newRow[ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code] = row[ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code].ToString().PadLeft(2, '0');
                        sourceDataTable.Rows.Add(newRow);
                    }
                }
            }
            #endregion

            // This is the only cancellation check, placed after the rows are built; a cancel
            // requested later does not stop the export. On cancel the worker is disposed and no
            // file is written, though RunWorkerCompleted still fires.
            if (bgw.CancellationPending)
            {
                bgw.Dispose();
                return;
            }
            if (sourceDataTable != null)
            {
                // The export directory text is replaced by the helper's result, which
                // ExcelOutPutFunction later tests before opening it.
                ExportDriectoryText = DataExport(sourceDataTable, text);
            }
        }

        /// <summary>
        /// Writes the table to a workbook sheet named sheetName. The column configuration passed is
        /// whatever InitGrid's config branch last loaded, or null if that branch has not run yet.
        /// </summary>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            string returnStr;
            try
            {
                returnStr = ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, ySharedConfig, null, null, null);
                return returnStr;
            }
            catch (System.Exception e)
            {
                // On any exception, the result picture is hidden, the status is set to 取消, and
                // ErrTipsText is returned in place of a path, so ExportDriectoryText ends up
                // holding that text.
                Console.WriteLine(e);
                ResultPic = Visibility.Collapsed;
                DownloadStatus = DownloadTemplateVMRes.取消;
                return GlobalSystemParam.ErrTipsText;
            }
        }
        /// <summary>
        /// Rebuilds entityAttributes from scratch for one column set: the three fixed lists are
        /// matched by option text, and any other caption is treated as a configuration table name.
        /// Dictionary.Add throws on a repeated key, so every list must stay free of duplicates.
        /// </summary>
        private void InitGrid(String caption)
        {
            entityAttributes.Clear();
            switch (caption)
            {
                // Fixed column lists that do not touch ySharedConfig.
                case DownloadTemplateVMRes.phase2DZFP:
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No, ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Code, ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Name);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_ID, ETRIMP_ControlLibrary.Res.String.Invoice_ID2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber, ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type, ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone, ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller, ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State, ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State2);
                    break;
                case DownloadTemplateVMRes.dzfpDetail:
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No, ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_Date, ETRIMP_ControlLibrary.Res.String.Invoice_Order_DateTime);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Name, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Name2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Unit, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Unit2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Quantity, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Quantity2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Amount, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Amount2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Currency, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Currency2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_FobPrice, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_FobPrice2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Spec, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Spec2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_Code, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_Code2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_TaxAmount, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_TaxAmount2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_RefundRate, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_RefundRate2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Code, ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Name);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_ID, ETRIMP_ControlLibrary.Res.String.Invoice_ID2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber, ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type, ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone, ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller, ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller3);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Remark, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Remark2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Batch, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Batch2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State, ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Flag, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Flag2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Status, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Status2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Period, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Period2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Operator, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Operator2);
                    break;
                case DownloadTemplateVMRes.dzfpList:
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_SerialNo, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_SerialNo2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Code2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Name, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Name2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Unit, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Unit2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Quantity, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Quantity2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Amount, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Amount2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Currency, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Currency2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_FobPrice, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_FobPrice2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_RefundRate, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_RefundRate3);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_GoodsCode, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_GoodsCode2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_AssociatedInvoiceDTO_Parvalue, ETRIMP_ControlLibrary.Res.String.Invoice_AssociatedInvoiceDTO_Parvalue2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Code, ETRIMP_ControlLibrary.Res.String.BaseInfo_Name_Name);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_ID, ETRIMP_ControlLibrary.Res.String.Invoice_ID2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber, ETRIMP_ControlLibrary.Res.String.Invoice_Order_AccoutNumber2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type, ETRIMP_ControlLibrary.Res.String.Invoice_FPHM_Type2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone, ETRIMP_ControlLibrary.Res.String.Invoice_Order_BuyPhone2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller, ETRIMP_ControlLibrary.Res.String.Invoice_Order_Seller3);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_TaxRate, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_TaxRate2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Remark, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Remark2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Batch, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Batch2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Price, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Price2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Total, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Total2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Seller, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Seller2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_SellerTaxNo, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_SellerTaxNo2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State, ETRIMP_ControlLibrary.Res.String.Invoice_Abnormal_State2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Flag, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Flag2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Status, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Status2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Period, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Period2);
                    entityAttributes.Add(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Operator, ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Operator2);
                    break;
                default:
                    // The caption names the configuration to load; the result is kept in
                    // ySharedConfig so that DataExport can pass it to the Excel helper.
                    ySharedConfig = new InvoiceBizLogic().LoadEntitiesDictionary(caption, ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Text);
                    // A null or empty configuration leaves entityAttributes empty, which produces
                    // a table with no columns.
                    if (ySharedConfig != null && ySharedConfig.Count > 0)
                    {
                        // Only column definitions whose Export entry equals ExportValue are kept;
                        // a kept definition that lacks a Field or Text entry throws
                        // KeyNotFoundException in the loop below.
                        var exportColumns = ySharedConfig.Values
                            .Where(column => column.ContainsKey(ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Export))
                            .Where(column => column[ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Export].Equals(ETRIMP_ControlLibrary.Res.String.DataGridTextCol_ExportValue));
                        foreach (Dictionary<string, string> column in exportColumns)
                        {
                            entityAttributes.Add(column[ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Field], column[ETRIMP_ControlLibrary.Res.String.DataGridTextCol_Text]);
                        }
                        // The row-number column is dropped even when its definition is marked for
                        // export.
                        entityAttributes.Remove(ETRIMP_ControlLibrary.Res.String.Invoice_Detail_Tab_RowNo);
                    }
                    break;
            }
            // For the bgdTable set under FPTJ, the bill-number caption is overridden; the indexer
            // adds the column if the configuration lacked it.
            if (caption == DownloadTemplateVMRes.bgdTable &&
                GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.FPTJ)
            {
                entityAttributes[ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No] = ETRIMP_ControlLibrary.Res.String.Invoice_Bgd_No3;
            }
        }

        /// <summary>
        /// Resolves the export directory from the configuration, then stores and returns it. It
        /// returns "" when no path is configured and null on any exception; GlbBtnOk treats both as
        /// a stop, and ExportDriectoryText is left unchanged in those cases.
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                //首先从配置文件中读取数据导出路径
                string sysConfigPath = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(sysConfigPath))
                {
                    return "";
                }
                // A path that already ends with PathSeparator is used as is, without checking
                // whether the directory exists or creating it.
                if (sysConfigPath.EndsWith(DownloadTemplateVMRes.PathSeparator))
                {
                    ExportDriectoryText = sysConfigPath;
                    return sysConfigPath;
                }
                string exportDirectory;
                // A path ending with AltPathSeparator gets AltPathSuffix appended; any other path
                // gets PathSeparator appended.
                if (sysConfigPath.EndsWith(DownloadTemplateVMRes.AltPathSeparator))
                {
                    exportDirectory = sysConfigPath + DownloadTemplateVMRes.AltPathSuffix;
                }
                else
                {
                    exportDirectory = sysConfigPath + DownloadTemplateVMRes.PathSeparator;
                }
                // DirectoryInfo.Create also creates any missing parent directories.
                if (!System.IO.Directory.Exists(exportDirectory))
                {
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(exportDirectory);
                    di.Create();
                }
                ExportDriectoryText = exportDirectory;
                return exportDirectory;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }

        }
        /// <summary>
        /// Creates a new cancellable worker for each run and drops the previous one. Because it is
        /// started from the UI-thread command, its completion event is raised back on the UI
        /// thread.
        /// </summary>
        private void DataExecuteLoad()
        {
            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);

            bgw.RunWorkerAsync();
        }
        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Blocks the worker until the UI thread has run an empty delegate, so the export
            // starts only after the UI thread has reached that point in its queue.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { }), new object[0]);
            DownLoadExcel();
        }

        void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs once per run, whether DownLoadExcel returned, hit the cancellation check, or threw.
        /// </summary>
        void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a cancel from Close, both flags are cleared so a later OK can start again, and
            // the panel and progress bar are left untouched.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                isWorkerBusy = false;
                return;
            }
            // A normal or failed run opens the result panel, hides the progress bar and frees the
            // busy flag.
            this.IsopenflyPanel = true;
            ProgressBarVisibility = Visibility.Collapsed;
            isWorkerBusy = false;
        }

        /// <summary>
        /// Picks the selection from a caller's caption. A listed caption is selected as is; the
        /// caption 混凑 selects tab when it is listed and ddfp otherwise; anything else selects the
        /// first entry, phase1BGD. A null caption fails Contains and then throws on Equals.
        /// </summary>
        public void SetCheckCaption(string caption, string tab)
        {
            if (CbxDbfcodeSource.Contains(caption))
            {
                CbxDbfcodeValue = caption;
            }
            else if (caption.Equals(DownloadTemplateVMRes.混凑))
            {
                if (CbxDbfcodeSource.Contains(tab))
                {
                    CbxDbfcodeValue = tab;
                }
                else
                {
                    CbxDbfcodeValue = DownloadTemplateVMRes.ddfp;
                }
            }
            else
            {
                CbxDbfcodeValue = CbxDbfcodeSource.FirstOrDefault();
            }
        }
        #endregion

        #region icommand

        /// <summary>
        /// A new command object is returned on every read; it holds no state of its own.
        /// </summary>
        public ICommand PzglbBtnOk
        {
            get { return new RelayCommand<Window>(GlbBtnOk); }
        }
        public ICommand PzglbBtnClose
        {
            get { return new RelayCommand<Window>(GlbBtnClose); }
        }

        /// <summary>
        /// Closes the dialog with a false result without touching the worker, unlike PzglbBtnClose.
        /// </summary>
        public ICommand btnOpenFinish
        {
            get
            {
                return new RelayCommand<Window>((param) =>
                  {
                      if (param != null)
                      {
                          param.DialogResult = false;
                      }
                  });
            }
        }

        /// <summary>
        /// Runs ExcelOutPutFunction, which does nothing unless ExportDriectoryText contains
        /// ExportPathMarker.
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get { return new RelayCommand(ExcelOutPutFunction); }
        }
        #endregion

        #region event

        /// <summary>
        /// The steps run in order: the selection check, showing the progress bar, resolving the
        /// path (which also sets the directory the lazy ExcelHelper will capture), the busy guard,
        /// and finally marking busy before the worker starts.
        /// </summary>
        private void GlbBtnOk(Window win)
        {
            if (string.IsNullOrEmpty(CbxDbfcodeValue))
            {
                LbViewVisibility = Visibility.Visible;
                return;
            }
            ProgressBarVisibility = Visibility.Visible;
            if (string.IsNullOrEmpty(GetDataExportPath()))
            {
                return;
            }
            // A second press during a run is dropped here, after the path has already been
            // resolved again.
            if (isWorkerBusy == true)
            {
                return;
            }
            isWorkerBusy = true;
            DataExecuteLoad();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="win"></param>
        private void GlbBtnClose(Window win)
        {
            // CancelAsync only raises CancellationPending, which DownLoadExcel checks once before
            // exporting. Setting DoWorkStop after it is still in time, because the completion
            // handler runs on the UI thread, which is busy with this method until it returns.
            if (bgw != null)
            {
                if (bgw.IsBusy)
                {
                    bgw.CancelAsync();
                    this.DoWorkStop = true;
                }
            }
            if (win != null)
            {
                // Setting DialogResult closes the window, and WPF accepts it only on a window
                // shown as a dialog.
                win.DialogResult = false;
            }
        }

        /// <summary>
        /// 打开文件目录
        /// </summary>
        private void ExcelOutPutFunction()
        {
            // After a successful run this text holds the helper's result; after a failure it holds
            // ErrTipsText, and after a cancel it holds the directory; the file is opened only when
            // the marker is present.
            if (this.ExportDriectoryText.Contains(DownloadTemplateVMRes.ExportPathMarker))
            {
                ExcelHelper.OpenExcelFiles(this.ExportDriectoryText);
            }
        }
        #endregion
    }
}
