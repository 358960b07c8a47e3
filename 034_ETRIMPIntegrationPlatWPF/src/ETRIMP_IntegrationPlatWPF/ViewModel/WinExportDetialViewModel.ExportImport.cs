/*
 * Exports a deduplicated list of declaration numbers from WinCauseDescriptionList to Excel, and
 * imports an Excel file on a background worker. For export, the captions from LoadExportColumns,
 * minus a fixed set of keys, become table columns, one row is added per distinct number, and
 * DataExport writes the file and returns its path. For import, WinImportDetialViewModel_Loaded
 * must create and wire importWorker before ImportDataFunction starts it. DataImports then runs on
 * the worker and appends any problems to importMessages. The completion handler shows those
 * messages and hides the progress bar.
 */
using Entities.InvoiceEntities;
using ElraDor.Helper;
using WelveLio;
using DradaZo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel : ObservableObject
    {
        #region 全局变量
        /// <summary>
        /// 模块代码
        /// </summary>
        private string kjqdCode;
        #endregion
        #region 方法

        /// <summary>
        /// 加载导出数据
        /// </summary>
        private void LoadExportData()
        {
            LoadExportColumns(Constant.MODULE_TYPE_INVOICE);
            string sheetName = "ece";
            // These captions are dropped before the columns are built, so they never appear in the
            // exported sheet.
            fieldCaptions.Remove("customs_code");
            fieldCaptions.Remove("customs_name");
            fieldCaptions.Remove("lasting");
            fieldCaptions.Remove("out_date");
            fieldCaptions.Remove("cancellation_date");
            fieldCaptions.Remove("progress_opinion");
            fieldCaptions.Remove("status_name");
            fieldCaptions.Remove("action_name");
            fieldCaptions.Remove("operator_name");

            //加载导出数据
            DataTable dt = new DataTable();
            if (fieldCaptions != null && fieldCaptions.Count > 0)
            {
                foreach (var mapping in fieldCaptions)
                {
                    dt.Columns.Add(new DataColumn { ColumnName = mapping.Key, Caption = mapping.Value });
                    // The extra column goes directly after decl_no and only in the visible mode,
                    // because only that mode's rows write exit_declaration_no.
                    if (mapping.Key == "decl_no" && DlzmNoVisibility == Visibility.Visible)
                    {
                        dt.Columns.Add(new DataColumn { ColumnName = "exit_declaration_no", Caption = "exit_declaration_no" });
                    }
                }
            }

            List<string> catogeryListNo = new List<string>();
            if (DlzmNoVisibility == Visibility.Visible)
            {
                foreach (var item in WinCauseDescriptionList)
                {
                    string listNo = string.Empty;
                    DataRow dr = dt.NewRow();
                    // A row carries either the truncated report number in decl_no or DecEmsNo in
                    // exit_declaration_no, with the other column left blank.
                    if (string.IsNullOrEmpty(item.DecEmsNo))
                    {
                        // Only the first 18 characters are kept, so two 20-character report
                        // numbers that share those 18 characters collapse into one row.
                        listNo = item.ReportNumber.Length > 18 ? item.ReportNumber.Substring(0, 18) : item.ReportNumber;
                        dr["decl_no"] = listNo;
                        dr["exit_declaration_no"] = "";
                    }
                    else
                    {
                        listNo = item.DecEmsNo;
                        dr["exit_declaration_no"] = listNo;
                        dr["decl_no"] = "";
                    }
                    // Both kinds of number are checked against the same list, so a DecEmsNo equal
                    // to an earlier truncated report number is also skipped.
                    if (!catogeryListNo.Contains(listNo))// 限制添加报关单相同的
                    {
                        catogeryListNo.Add(listNo);
                        dt.Rows.Add(dr);
                    }
                }
            }
            else
            {
                foreach (var item in WinCauseDescriptionList)
                {
                    string listNo = item.ReportNumber.Length > 18 ? item.ReportNumber.Substring(0, 18) : item.ReportNumber;
                    if (!catogeryListNo.Contains(listNo))// 限制添加报关单相同的
                    {
                        catogeryListNo.Add(listNo);
                        DataRow dr = dt.NewRow();
                        dr["decl_no"] = listNo;
                        dt.Rows.Add(dr);
                    }
                }
            }

            // If checkResultWorker is still running, only a cancellation is requested and the
            // table just built is discarded without being exported.
            if (checkResultWorker.IsBusy)
            {
                checkResultWorker.CancelAsync();
                return;
            }
            if (dt == null)
                return;
            // The returned path, or ExceptionExport's result on failure, becomes the displayed
            // export location.
            ExportDriectoryText = DataExport(dt, sheetName);           // 导出    
        }

        /// <summary>
        /// 导出表格数据
        /// </summary>
        /// <param name="exporTable">数据表</param>
        /// <param name="sheetName">工作簿名称</param>
        /// <returns></returns>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                // Returns the path of the written file; the remaining arguments are passed through
                // unchanged.
                string filePath = ExcelHelper.DataOutput(exporTable, sheetName, true, null, null, null, null);
                return filePath;
            }
            catch (Exception e)
            {
                ETRIMP_Common.ErrorLogTxt.ExecptionLog.WriteLog(e);
                // On failure the error is logged and recorded, and ExceptionExport's value is
                // returned in place of a path.
                lastExportError = "导出失败!";
                return ExceptionExport();
            }
        }

        /// <summary>
        /// 导入数据功能
        /// </summary>
        public void ImportDataFunction()
        {
            try
            {
                // Cleared first so a cancelled dialog leaves no stale path behind.
                FilePath = string.Empty;
                System.Windows.Forms.OpenFileDialog file = new System.Windows.Forms.OpenFileDialog();
                file.Filter = "Excel(*.xls;*.xlsx)|*.xls;*.xlsx";

                if (file.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FilePath = file.FileName;
                    ProgressBarVisibility = Visibility.Visible;
                    // Throws if importWorker is already busy or was never created. The catch below
                    // then hides the progress bar again.
                    importWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                ProgressBarVisibility = Visibility.Collapsed;
                ETRIMP_Common.ErrorLogTxt.ExecptionLog.WriteLog(ex, "进口导入报错");
            }
        }

        /// <summary>
        /// 加载导入数据
        /// </summary>

        private void WinImportDetialViewModel_Loaded()
        {
            // Builds a fresh worker on each call, so this must run before ImportDataFunction can
            // start an import.
            importWorker = new BackgroundWorker();
            importWorker.WorkerReportsProgress = true;
            importWorker.WorkerSupportsCancellation = true;
            importWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BwImport_RunWorkerCompleted);
            importWorker.DoWork += new DoWorkEventHandler(this.BwImport_DoWork);

        }

        /// <summary>
        /// Runs on a background thread and does all the reading and validation through DataImports.
        /// </summary>
        private void BwImport_DoWork(object sender, DoWorkEventArgs e)
        {
            DataImports();
        }

        private void BwImport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any text collected during DataImports, whether format, validation or exception
            // messages, opens the error flyout with the full list.
            if (importMessages.Length > 0)
            {
                ImportDataErrowString = importMessages.ToString();
                IsErrorFlyoutOpen = true;
                ErrowDetailVisibility = Visibility.Visible;
            }
            ProgressBarVisibility = Visibility.Collapsed;

        }

        /// <summary>
        /// 数据操作
        /// </summary>
        private void DataImports()
        {
            try
            {
                ExcelDataOperateStatus.setLogInfo(importMessages);     // 设置提示信息类，避免提示太多导致内存溢出
                IList<ExcelImportErrorInfo> listErrorInfo = new List<ExcelImportErrorInfo>();
                using (var dsImport = this.ExcelHelpers.GetDataSetFromExcel(""))
                {
                    // A missing or empty data set stops the import with a format message, and
                    // nothing is assigned to importedRows.
                    if (dsImport == null || dsImport.Tables.Count <= 0)
                    {
                        importMessages.Append("请核实表格格式及内容!");
                        return;
                    }

                    // Sheet columns are matched against the OutwardInvoice columns derived from
                    // kjqdCode's entity properties, and problems found are returned through
                    // listErrorInfo.
                    importedRows = this.DataImport<OutwardInvoice>(dsImport, _dataCheckLogic.GetEntityColums(SysLogic.GetEntityProperty1(kjqdCode), Constant.MODULE_TYPE_INVOICE), ref listErrorInfo);
                }

                // Each error's column text is appended, with a newline only between entries so the
                // message never starts with a blank line.
                foreach (ExcelImportErrorInfo info in listErrorInfo)
                {
                    if (importMessages.Length > 0)
                    {
                        importMessages.Append("\n");
                    }
                    importMessages.Append(info.ExcelErrColumn);
                }
                // Any message at all, including ones appended earlier, stops the import before the
                // rows are walked.
                if (importMessages.Length > 0)
                {
                    return;
                }
                // Each row costs one synchronous round trip to the UI thread, which sleeps about a
                // millisecond there, so 1,000 rows keep the worker busy for at least about a
                // second.
                foreach (DataRow item in importedRows.Rows)
                {
                    App.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Thread.Sleep(1);
                    }), new object[0]);
                }

            }
            catch (Exception ex)
            {
                // The same separator rule applies, so the abort notice follows any earlier
                // messages on its own line.
                if (importMessages.Length > 0)
                {
                    importMessages.Append("\n");
                }
                importMessages.Append("导入过程发生异常，导入终止");
                ETRIMP_Common.ErrorLogTxt.ExecptionLog.WriteLog(ex, "导入读取数据异常");
            }
        }
        #endregion
    }
}
