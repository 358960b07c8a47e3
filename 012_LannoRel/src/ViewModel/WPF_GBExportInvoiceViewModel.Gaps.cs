// Written for the build: what the GB (national-standard) invoice export's pieces call and that no
// piece declares: its constructor, the obfuscated names of its own fields and small helpers (each
// bound to the member it stands for), the entry the export list calls (SetModelValue, IsExport),
// the print and the end-of-export reports, and the XML write of the prepared table.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using LannoRel.Model;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public partial class WPF_GBExportInvoiceViewModel
    {
        public WPF_GBExportInvoiceViewModel()
        {
            _invoiceDataLogic = new InvoiceDataLogic();
        }

        // the piece's own members under their obfuscated names
        private InvoiceDataLogic DataLogic { get { return _invoiceDataLogic; } }

        private List<GuidanceInvoiceCkbgdFpModel> ExportRows { get { return _dataCollection; } }

        private string ExportFolder { get { return _exportPath; } }

        private Window DialogWindow { get { return _windows; } set { _windows = value; } }

        private BackgroundWorker Worker { get { return _worker; } }

        /// <summary>The row checks run when the selected rows are exported (not the whole-list way).</summary>
        private bool CheckSelectedRows { get { return !ExportWay; } }

        private void CallInitBackgroundWorker()
        {
            InitBackgroundWorker();
        }

        private static void CallCreateDir(DirectoryInfo directory)
        {
            CreateDir(directory);
        }

        private static bool IsWorkerBusy(BackgroundWorker worker)
        {
            return worker.IsBusy;
        }

        private static bool AreEqual(string a, string b)
        {
            return string.Equals(a, b);
        }

        /// <summary>A row's shown check flag.</summary>
        private static string CheckFlagShowOf(GuidanceInvoiceCkbgdFpModel row)
        {
            return row.CheckFlagShow;
        }

        /// <summary>The system settings' invoice export folder.</summary>
        private static object FpdcPathOf(zdkpsysinf_info sys)
        {
            return sys.fpdc_path;
        }

        /// <summary>The saved export folder.</summary>
        private static object SavedExportPathOf(InvoiceDataLogic logic)
        {
            return logic.SelectFpExportPath();
        }

        /// <summary>the dialog's OK and cancel: the pieces' BeginExport and CancelExport, which no command started</summary>
        public ElraDor.Helper.RelayCommand<Window> ExportCommand { get { return new ElraDor.Helper.RelayCommand<Window>(BeginExport); } }

        public ElraDor.Helper.RelayCommand<Window> CancelCommand { get { return new ElraDor.Helper.RelayCommand<Window>(CancelExport); } }

        /// <summary>True after an export ran (the list then reloads).</summary>
        public bool IsExport { get; private set; }

        /// <summary>The export list hands its ticked rows in DataCollection, then asks the dialog to set itself up.</summary>
        public void SetModelValue()
        {
            BgdNoCollection = _dataCollection.Select(m => m.bgd_no).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
            NxdNoCollection = _dataCollection.Select(m => m.nxd_no).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
            SetWxNum();
            Initial(null);
        }

        private static void CreateDir(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                directory.Create();
            }
        }

        /// <summary>The whole-list way: the guidance data are written as the GB XML.</summary>
        private bool FilePrint()
        {
            return ReadDataToXML();
        }

        private void OnExportFinished()
        {
            IsExport = true;
            ExportStatus = "导出成功";
            FlyoutIsOpen = false;
            if (_windows != null)
            {
                _windows.DialogResult = true;
            }
        }

        private void OnNothingExported()
        {
            FlyoutIsOpen = false;
            ExportStatus = string.IsNullOrEmpty(ExportStatus) ? "没有可导出的数据" : ExportStatus;
        }

        /// <summary>Rows with data (a declaration number) are written; none gives false.</summary>
        private bool HasDataExportXml(DataTable table)
        {
            DataTable rows = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (!table.Columns.Contains("bgd_no") || !string.IsNullOrEmpty(row["bgd_no"].ToString()))
                {
                    rows.ImportRow(row);
                }
            }
            return rows.Rows.Count > 0 && ExportToFileXml(rows);
        }

        /// <summary>Writes the table as XML into the export folder.</summary>
        private bool ExportToFileXml(DataTable table)
        {
            if (string.IsNullOrEmpty(table.TableName))
            {
                table.TableName = "GBInvoice";
            }
            CreateDir(new DirectoryInfo(ExportFolder));
            table.WriteXml(Path.Combine(ExportFolder, "GB_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml"), XmlWriteMode.WriteSchema);
            return true;
        }
    }

    /// <summary>Saved-variable names of the program.</summary>
    internal static class VariableLibrary
    {
        internal const string PrintdocumentSavePath = "PrintdocumentSavePath";
    }

    internal static class VariableLibraryExtensions
    {
        /// <summary>The print-document folder is the saved invoice export folder.</summary>
        internal static object GetVariableValue(this InvoiceDataLogic logic, string name)
        {
            return name == VariableLibrary.PrintdocumentSavePath ? logic.SelectFpExportPath() : null;
        }
    }

    /// <summary>The signed-in user (the program's current user name).</summary>
    internal static class Login
    {
        internal static string CurrentUser { get { return ETRIMP_Common.SysInformation.UserName ?? string.Empty; } }
    }

    /// <summary>The log calls of the export and import pieces, into the program's exception log.</summary>
    internal static class LogHelper
    {
        /// <summary>the log the red-letter write records its failed steps in (LogHelper.Current.RecordError)</summary>
        internal static readonly ErrorLog Current = new ErrorLog();

        internal sealed class ErrorLog
        {
            internal void RecordError(Exception ex, string step)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, step);
            }
        }

        internal static void WriteLogError(string step, Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, step);
        }

        internal static void LogException(string text)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(text), string.Empty);
        }

        internal static void LogError(Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void WriteLog(Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void AppendErrorLog(Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>a text line into the program's log</summary>
        internal static void AppendLog(string text)
        {
            ETRIMP_Common.CommonFunctions.WriteLog(text);
        }

        /// <summary>appends a line to the given log file</summary>
        internal static void Write(string text, string path)
        {
            System.IO.File.AppendAllText(path, text + Environment.NewLine);
        }
    }
}
