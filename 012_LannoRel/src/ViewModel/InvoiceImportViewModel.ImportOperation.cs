/*
 * Runs the invoice import for the window. ImportOperation picks the file and sets _isSpreadsheet
 * from the chosen dialog filter. The BackgroundWorker built in RegisterEvents runs FpBGWkr_DoWork,
 * which reads the data through DataImportFromExcel or fp_read_cl, calls CallInfoDetect and then
 * refreshes the list view through the dispatcher. BackgroundWorker_RunWorkerCompleted then works
 * out the final result and, for non-spreadsheet imports only, starts the upload. ErrorTextBuilder
 * and FailReason are the shared failure signals that every step reads. ReadData is a separate
 * helper that turns a table's first complete row into its column names.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using WelveLio;
using SeldaLix;
using Entities.InvoiceEntities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 增值税发票数据导入窗口绑定的类
    /// </summary>
    public partial class InvoiceImportViewModel
         : ObservableObject
    {
        /// <summary>
        /// 单击查看导入结果详情的命令
        /// </summary>
        public ICommand DetailMouseClickCommands
        {
            get
            {
                // Each read builds a new command, and HasImportDataError is its can-execute check,
                // so the details click is enabled only while that method returns true.
                Action action = new Action(CallOpenImportDataError);

                return new RelayCommand(action, new Func<bool>(HasImportDataError));
            }
        }

        /// <summary>
        /// 取消完成的命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(new Action<Window>(CallCancelImport));
            }
        }

        /// <summary>
        /// 点击导入按钮开始执行的命令
        /// </summary>
        public ICommand DataImportCommand
        {
            get
            {
                // The window passed as the command parameter goes to CallStartImport. Like the
                // other command getters, each read returns a new command object.
                return new RelayCommand<Window>(new Action<Window>(CallStartImport));
            }
        }

        /// <summary>
        /// 查看导入详情的命令
        /// </summary>
        public ICommand OpenDetailCommand
        {
            get
            {
                return new RelayCommand<Window>(new Action<Window>(CallShowDetectDetail));
            }
        }

        /// <summary>
        /// 读入的增值税发票集合
        /// </summary>
        public List<VatInvoice> FpReadInCollection
        {
            get
            {
                // Reads and writes go straight to ImportDataList, and this property raises no
                // change notification itself.
                return ImportDataList;
            }
            set
            {
                ImportDataList = value;
            }
        }

        /// <summary>
        /// 重复的增值税发票集合
        /// </summary>
        public ObservableCollection<VatInvoice> FpRepeatCollection
        {
            get
            {
                // Reads and writes go straight to ImportDataCollections, with no change
                // notification raised here.
                return ImportDataCollections;
            }
            set
            {
                ImportDataCollections = value;
            }
        }

        /// <summary>
        /// 启动后台线程
        /// </summary>
        private void RegisterEvents()
        {
            // Each call creates a new worker and attaches both handlers to that instance.
            Worker = new BackgroundWorker();
            this.Worker.DoWork += new DoWorkEventHandler(FpBGWkr_DoWork);
            this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            this.Worker.WorkerReportsProgress = true;
            this.Worker.WorkerSupportsCancellation = true;
        }
        /// <summary>
        /// 单击导入按钮开始处理后台线程
        /// </summary>
        private void FpBGWkr_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs off the UI thread, so UI-bound state goes through the dispatcher. Invoke
            // blocks until CallShowBorderThickness has finished.
            Application.Current.Dispatcher.Invoke(new Action(CallShowBorderThickness), new object[0]);
            // Clearing FailReason stops a reason left from an earlier run from failing the check
            // after CallInfoDetect.
            FailReason = string.Empty;
            // With no path stored in ImportFilePath, the worker ends without importing anything.
            if (string.IsNullOrEmpty(ImportFilePath))
            {
                return;
            }
            // _isSpreadsheet is set in ImportOperation when the spreadsheet filter (FilterIndex 1) was
            // chosen. Otherwise the file goes through fp_read_cl instead.
            if (_isSpreadsheet)
            {
                DataImportFromExcel();
            }
            else
            {
                fp_read_cl();
            }
            // ErrorTextBuilder collects the error text. Any content means the read failed, so success is
            // cleared and the follow-up steps below are skipped.
            if (ErrorTextBuilder.Length != 0)
            {
                IsImportSuccess = false;
            }
            else
            {
                CallInfoDetect();
                // A non-empty FailReason after CallInfoDetect marks the import as failed even when no
                // rows were rejected.
                if (!string.IsNullOrEmpty(FailReason))
                {
                    IsImportSuccess = false;
                }
                else
                {
                    IsImportSuccess = true;
                }
            }
            // The second error check means the list view is refreshed only when the read left no
            // error text and the type is 增值税发票. A FailReason on its own does not stop the refresh.
            if (ErrorTextBuilder.Length >= 1)
            {
                return;
            }
            if (this._theCurrentEntityType != TheCurrentEntityType.增值税发票)
            {
                return;
            }
            // Because Invoke is synchronous, DoWork ends only after the columns and source have
            // been updated.
            Application.Current.Dispatcher.Invoke(new Action(CallUpdateListViewColumnAndSource), new object[0]);
        }
        /// <summary>
        /// 后台处理线程完成所执行的方法
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Action act = null;
            // Resets ImportIsHaving and hides the border that DoWork showed at its start.
            ImportIsHaving = false;
            BorderThicknessVisibility = Visibility.Collapsed;

            // Success is recomputed from the error text and FailReason here.
            if (ErrorTextBuilder.Length <= 0 && string.IsNullOrEmpty(FailReason))
            {
                IsImportSuccess = true;
            }
            else
            {
                IsImportSuccess = false;
            }
            // Spreadsheet imports stop here. Only the other path continues with CallUploadPurchaseInvoiceIfWindowOpen on a
            // thread-pool task.
            if (_isSpreadsheet)
            {
                return;
            }
            act = new Action(CallUploadPurchaseInvoiceIfWindowOpen);
            // StartNew queues the upload on the thread pool, and this handler returns without
            // waiting for it.
            Task.Factory.StartNew(act);
        }
        /// <summary>
        /// 导入excel弹出文件选择窗口
        /// </summary>
        private void ImportOperation()
        {
            // Error text from an earlier import is dropped before the dialog opens.
            ErrorTextBuilder.Clear();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter has two entries, and FilterIndex counts from 1: index 1 is the
            // spreadsheet entry and index 2 is all files.
            openFileDialog.Filter = "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx|所有文件(*.*)|*.*";
            openFileDialog.RestoreDirectory = false;
            // The path text is emptied before the dialog opens, so a cancelled dialog (a false or
            // null result) leaves it empty.
            BrowseDataImportPathText = "";
            bool? result = openFileDialog.ShowDialog();
            if (result != true)
            {
                return;
            }
            // The mode follows the chosen filter, not the file's extension. An .xlsx picked under
            // 所有文件 sets _isSpreadsheet to false.
            if (openFileDialog.FilterIndex == 1)
            {
                string[] fileNames = openFileDialog.FileNames;
                _isSpreadsheet = true;
                if (fileNames.Count() > 1)
                {
                    ImportDataErrowString = "请只选择一个文件！";
                    BrowseDataImportPathText = "";
                    ErrowDetailVisibility = Visibility.Visible;
                }
            }
            else
            {
                _isSpreadsheet = false;
            }
            BrowseDataImportPathText = openFileDialog.FileName;
            ErrowDetailVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 以第一行完整的数据作为列名，并移除它及其之前的行
        /// </summary>
        /// <param name="dt">传入一个表</param>
        public void ReadData(DataTable dt)
        {
            Boolean flag;
            DataRow drs = null;
            Boolean flags = false;
            List<int> listRows;

            // The match on "SATUS" is exact and case-sensitive. Without that column the table is
            // returned unchanged.
            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.ColumnName.Equals("SATUS"))
                {
                    flags = true;
                    break;
                }
            }
            if (!flags)
            {
                return;
            }
            listRows = new List<int>();
            // Rows are scanned from the top. Each row holding an empty cell is queued for removal,
            // and the first row with every cell filled becomes the header row.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                flag = false;
                DataRow dr = dt.Rows[i];
                // Each cell is converted to text, so a DBNull cell counts as empty and a numeric
                // cell as its text.
                foreach (object value in dr.ItemArray)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(value)))
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    listRows.Add(i);
                    continue;
                }
                drs = dr;
                listRows.Add(i);
                break;
            }
            // With no complete row, the method returns before renaming or removing anything, so
            // the table stays as it was.
            if (drs == null)
            {
                return;
            }
            foreach (DataColumn dc in dt.Columns)
            {
                // Each column is renamed to the text of its own cell in the header row. The cell
                // is read by the current name before the rename. If two header cells hold the same
                // text, the second rename throws DuplicateNameException.
                dc.ColumnName = drs[dc.ColumnName].ToString();
            }
            // listRows always holds the contiguous indexes 0..k, so removing row 0 that many times
            // drops exactly the header row and the rows above it. For example, if rows 0 and 1
            // have gaps and row 2 is complete, three removals leave the old row 3 first.
            foreach (int a in listRows)
            {
                dt.Rows.RemoveAt(0);
            }
            // AcceptChanges sets every remaining row's state to Unchanged.
            dt.AcceptChanges();
        }

        #region 数据导入方法
        /// <summary>
        /// 数据导入方法
        /// </summary>
        private void DataImportFromExcel()
        {
            try
            {
                ErrowDetailVisibility = Visibility.Collapsed;
                ErrorTextBuilder.Clear();

                IList<ExcelImportErrorInfo> error_info_lis = new List<ExcelImportErrorInfo>();
                // The using block disposes the DataSet once the switch has built ImportDataTable
                // from it.
                using (var ds = ExcelHelpers.ReadDataFromExcel())
                {
                    if (ds == null || ds.Tables.Count <= 0)
                    {
                        ErrorTextBuilder.Append("数据为空，请重试!");
                        IsImportSuccess = false;
                        // Returning here, inside both try and using, disposes the DataSet and
                        // skips the row-number loop and InsertImportRows. DoWork then sees this
                        // message and marks the import as failed.
                        return;
                    }
                    // The entity type picks the generic row type and the column key passed to
                    // GetEntityColums. Any other type leaves ImportDataTable as it was and adds no
                    // row errors.
                    switch (this._theCurrentEntityType)
                    {
                        case TheCurrentEntityType.客户信息:
                            this.ImportDataTable = this.DataImport<fkdw_fp>(
                                ds
                                , BizLogic.GetEntityColums(
                                    InvoiceViewModel.instance.FpEntityAttribute, "fkdw_fp", true)
                                , ref error_info_lis);
                            break;
                        case TheCurrentEntityType.商品信息:
                            this.ImportDataTable = this.DataImport<cmcode_fp>(
                                ds
                                , BizLogic.GetEntityColums(
                                    InvoiceViewModel.instance.FpEntityAttribute, "cmcode_fp", true)
                                , ref error_info_lis);
                            break;
                        default:
                            switch (_theCurrentEntityType)
                            {
                                case TheCurrentEntityType.消费税票:
                                    this.ImportDataTable = DataImport<ConsumptionTaxInvoice>(
                                        ds
                                        , BizLogic.GetEntityColums(
                                            InvoiceViewModel.instance.FpEntityAttribute, "xfs_fp", true),
                                        ref error_info_lis);
                                    break;
                                case TheCurrentEntityType.出口发票:
                                    this.ImportDataTable = DataImport<OutwardInvoice>(
                                        ds
                                        , BizLogic.GetEntityColums(
                                            InvoiceViewModel.instance.FpEntityAttribute, "ck_fp", true),
                                        ref error_info_lis);
                                    break;
                                case TheCurrentEntityType.增值税发票:
                                    this.ImportDataTable = DataImport<VatInvoice>(
                                        ds, BizLogic.GetEntityColums(
                                            InvoiceViewModel.instance.FpEntityAttribute, "vat_fp", true) //获取字段类型
                                        , ref error_info_lis);
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }

                // Rejected row indexes are joined with 、, so rows 3 and 7 give "3、7". The builder
                // was cleared above, so no leading separator appears.
                foreach (var error_info in error_info_lis)
                {
                    if (ErrorTextBuilder.Length > 0)
                    {
                        ErrorTextBuilder.Append("、");
                    }
                    ErrorTextBuilder.Append(error_info.FpErrorRowIndex);
                }
                if (ErrorTextBuilder.Length > 0)
                {
                    IsImportSuccess = false;
                }
                else
                {
                    // InsertImportRows runs only when every row was accepted.
                    InsertImportRows();
                }
            }
            catch (Exception ex)
            {
                // The separator keeps this message apart from row numbers already written, as in
                // "3、操作异常，失败！". This catch also covers exceptions thrown by InsertImportRows.
                if (ErrorTextBuilder.Length > 0)
                {
                    ErrorTextBuilder.Append("、");
                }
                ErrorTextBuilder.Append("操作异常，失败！");
                IsImportSuccess = false;
                ex.LogError("数据导入失败");
            }
        }
        #endregion
    }
}
