// Written for the build: what the VAT invoice import's built pieces (.cs, .ListViewColumns, .ColumnsAndDetection, .WindowActions) call and no
// piece declares: the obfuscated names of its own fields (bound to the named fields they stand for,
// or declared beside them), its commands, the file choice, the unmatched-row load, and the columns
// the hub hands it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel
    {
        /// <summary>the hub's column captions of the list the import goes into</summary>
        public Dictionary<string, string> _importCnColumns = new Dictionary<string, string>();

        // the piece's own fields under their obfuscated names
        private StringBuilder ErrorTextBuilder { get { return stringBuilder; } }

        private BackgroundWorker Worker { get { return _worker; } set { _worker = value; } }

        private string ImportFilePath { get { return _browseDataImportPathText; } }

        private List<VatInvoice> ImportDataList { get { return _importDataList; } set { _importDataList = value; } }

        private System.Collections.ObjectModel.ObservableCollection<VatInvoice> ImportDataCollections { get { return _importDataCollections; } set { _importDataCollections = value; } }

        private InvoiceBizLogic BizLogic { get { return _invoiceBizLogic; } }

        private InvoiceDataLogic DataLogic { get { return _invoiceDataLogic; } }

        private string FailReason { get { return _failReason; } set { _failReason = value; } }

        /// <summary>working copy of the chosen file, the unzip folder and the file name inside it</summary>
        private string _workingFilePath = string.Empty;

        private string _unzipFolder = string.Empty;

        private string _unzipFileName = string.Empty;

        /// <summary>rows read and rows refused in the last run</summary>
        private int _rowsRead;

        private int _rowsRefused;

        /// <summary>invoice numbers sent to the duplicate check (飞票检测)</summary>
        private List<string> _duplicateCheckNumbers = new List<string>();

        /// <summary>the chosen file is a spreadsheet (the Excel filter was picked)</summary>
        private bool _isSpreadsheet;

        /// <summary>the rows read from the chosen workbook</summary>
        private System.Data.DataTable ImportDataTable { get { return _importDataTable; } set { _importDataTable = value; } }

        // the handlers .ImportOperation binds, under their obfuscated names
        private void CallShowBorderThickness() { ShowBorderThickness(); }

        private void CallInfoDetect() { InfoDetect(); }

        private void CallUpdateListViewColumnAndSource() { updateListViewColumnAndSource(); }

        private void CallUploadPurchaseInvoiceIfWindowOpen() { UploadPurchaseInvoiceIfWindowOpen(); }

        private void CallOpenImportDataError() { OpenImportDataError(); }

        private bool HasImportDataError() { return !string.IsNullOrEmpty(ImportDataErrowString); }

        private void CallCancelImport(Window w) { CancelImport(w); }

        private void CallStartImport(Window w) { StartImport(w); }

        private void CallShowDetectDetail(Window w) { ShowDetectDetail(w); }

        private void CallBrowseDataImportPath()
        {
            BrowseDataImportPath();
        }

        /// <summary>opens the chosen (or unzipped) file</summary>
        private static void saveUrl(string path)
        {
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
        }

        private void InitializeCommand()
        {
            RegisterEvents();
        }

        /// <summary>chooses the Excel or zip file to import</summary>
        private void BrowseDataImportPath()
        {
            ImportOperation();
        }

        /// <summary>the column-check messages of DataImport (missing headers); they go to the import's error text</summary>
        private StringBuilder errInfo { get { return stringBuilder; } }

        /// <summary>empty cells become empty text, so the header search and the checks read every cell as a string</summary>
        private static void ConvertNullDataTable(System.Data.DataTable table)
        {
            foreach (System.Data.DataRow row in table.Rows)
            {
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    if (row[column] == DBNull.Value && column.DataType == typeof(string))
                    {
                        row[column] = string.Empty;
                    }
                }
            }
        }

        /// <summary>a decimal cell against its "n,m" setting: empty when it fits (the workbook helper's check)</summary>
        private string ValidCheckData(string[] format, string[] cell)
        {
            return ExcelHelpers.LenCompare(format, cell);
        }

        /// <summary>
        /// the rows DataImport accepted (columns named after the entity's properties) go into the hub's list table in one
        /// batch through 013's first-commit insert (pass columns skipped), by the list import's ImportViewModel.InsertImportRows; the VAT invoice
        /// numbers are kept for the duplicate check (InfoDetect) and the counts for the result text
        /// </summary>
        private void InsertImportRows()
        {
            _importRowsThrough = 0;
            _importRowsError = 0;
            _duplicateCheckNumbers.Clear();
            if (ImportDataTable == null || Worker.CancellationPending)
            {
                return;
            }
            _importRowsThrough = ImportViewModel.InsertImportRows(DataLogic, ImportDataTable, _importPassColumns, tabName);
            _importRowsError = ImportDataTable.Rows.Count - _importRowsThrough;
            if (_importRowsThrough > 0 && _theCurrentEntityType == TheCurrentEntityType.增值税发票 && ImportDataTable.Columns.Contains("fp_no"))
            {
                _duplicateCheckNumbers.AddRange(ImportDataTable.Rows.Cast<System.Data.DataRow>().Select(r => r["fp_no"].ToString()).Where(n => n.Length > 0));
            }
        }

        // the check-detail XML reader (fp_read_cl in .InvoiceReadProcessing): the file read (the working copy), the store it reads and writes
        // (invoiceBizLogic = _invoiceBizLogic), what it counts, and whether invoices already kept are overwritten
        private string sFileName { get { return _workingFilePath; } }
        private InvoiceBizLogic invoiceBizLogic { get { return _invoiceBizLogic; } }
        private System.Collections.ObjectModel.ObservableCollection<VatInvoice> fpRepeatCollection { get { return FpRepeatCollection; } }
        private bool overwriteRepeat = true;
        private List<string> invoiceKeys = new List<string>();
        private int repeatCount;
        private int importedCount;

        /// <summary>runs, in one transaction, the statements whose texts .InvoiceReadProcessing joined (built with their values by SpecialGsFPGLRules
        /// and 013's GetInvoiceXmlData, kept in the store's Joined); how many ran</summary>
        private static int WriteToXMLFileData(InvoiceBizLogic store, string statements)
        {
            List<string> list = store.Joined.Take(statements);
            return list.Count > 0 && store.UpdateFpcodeData(list) ? list.Count : 0;
        }

        /// <summary>the statement, with its values, that keeps a checked invoice (Efi_M013, in force; its id is the table's own
        /// number and fp_no the invoice number, as .InvoiceReadProcessing reads them back)</summary>
        private static string SpecialGsFPGLRules(InvoiceBizLogic store, VatInvoice invoice)
        {
            return store.Joined.Add("insert into Efi_M013 (PZ_NUMBER, fp_no, ZP_NUMBER, fp_date, seller, amount, tax, check_date, check_code, IntState) values (?, ?, ?, ?, ?, ?, ?, ?, ?, '1')",
                invoice.zyfp_no, invoice.zyfp_no, invoice.zyfp_dm, invoice.invoice_time, invoice.invoice_head, invoice.invoice_amt, invoice.invoice_tax,
                invoice.check_date.ToString("yyyy-MM-dd"), invoice.contract_lines_number);
        }

        private void BackDetailsMouseClick()
        {
            IsFlyDetail = false;
        }

        /// <summary>the rows of the current list (tabName) shown after the import</summary>
        public IList UnMatchingEntityDatas { get; private set; }

        private void LoadUnMatchingEntityDatas<T>()
        {
            UnMatchingEntityDatas = _invoiceDataLogic.QueryData<T>(tabName).ToList();
            RaisePropertyChanged("UnMatchingEntityDatas");
        }
    }

    /// <summary>the checked invoices kept (PZ_NUMBER = number, ZP_NUMBER = code)</summary>
    internal static class BaseUtil
    {
        internal static System.Data.DataSet ConvertToDataSet(InvoiceBizLogic store)
        {
            return store.DatesetUnivalent("Efi_M013", "IntState = '1'");
        }
    }

    internal static class ConvertUtil
    {
        /// <summary>the file's bytes as Base64 text</summary>
        internal static string FileToBase64(string path)
        {
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }
    }

    /// <summary>the reader's stack-trace log, into the program's log</summary>
    internal static class LoggerFactory
    {
        internal static void LogCreateStream(string text)
        {
            ETRIMP_Common.CommonFunctions.WriteLog(text);
        }
    }

    internal static class InvoiceImportExtensions
    {
        /// <summary>reads the chosen workbook's sheets</summary>
        internal static System.Data.DataSet ReadDataFromExcel(this WelveLio.ExcelHelper excel)
        {
            return excel.ExcelImport();
        }

        internal static void LogError(this Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        extension(WelveLio.ExcelImportErrorInfo error)
        {
            /// <summary>the workbook row of the error</summary>
            public int FpErrorRowIndex { get { return error.ExcelErrRow; } }
        }
    }

    /// <summary>the entity-field keys of a column's length limits</summary>
    internal static class InvoiceFieldData
    {
        internal const string MaxLengthFieldName = "MaxLength";

        internal const string MinLengthFieldName = "MinLength";
    }

    internal static class StringNumberExtensions
    {
        /// <summary>the text as a whole number (0 when it is none)</summary>
        internal static int AsInt(this string text)
        {
            int value;
            return int.TryParse((text ?? string.Empty).Trim(), out value) ? value : 0;
        }
    }

    /// <summary>the signed-in user's staff number</summary>
    internal static class UserInfo
    {
        internal static string tjr_gh { get { return ETRIMP_Common.SysInformation.UserName ?? string.Empty; } }
    }

    /// <summary>the folder files are copied or unzipped into before an import</summary>
    internal static class FileHelper
    {
        internal static string GetAvailabeImportDirectory()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", DateTime.Now.ToString("yyyyMMddHHmmss"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>the file's text rewritten as UTF-8 (its encoding detected from its byte-order mark), the text returned</summary>
        internal static string ConvertToUTF8(string path)
        {
            string text = File.ReadAllText(path);
            File.WriteAllText(path, text, new System.Text.UTF8Encoding(false));
            return text;
        }
    }
}

namespace SeldaLix
{
    /// <summary>Written for the build: the duplicate-check result of one invoice as its update (as the info detection writes it).</summary>
    internal static class Strings
    {
        internal static string InsertInspectTaxInformations(LannoRel.Model.FpExistCheckEntity item, string submitter)
        {
            return new InvoiceDataLogic().GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "W".Equals(item.RZ_FLAG) ? "1" : "H");
        }
    }
}

namespace LannoRel.ViewModel
{
    /// <summary>Written for the build: the import's name for the export invoice type, whose column rules DataImport (.DataImport) applies
    /// to it only (the header row ReadData finds, the invoice-amount and quantity columns), as the list import's DataImport
    /// applies its own to 出口发票; VAT invoice rows carry none of those columns.</summary>
    internal static class CurrentEntityType
    {
        internal const TheCurrentEntityType Invoice = TheCurrentEntityType.出口发票;
    }
}
