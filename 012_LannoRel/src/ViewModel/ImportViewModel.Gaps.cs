// Written for the build: what the list import's built pieces (.cs, .FlyPanels, .Declaration) and its openers call and
// no piece declares: the checking prompts, the verify and import steps over the chosen Excel file,
// the certificate-row refresh, the column setup the hub asks for and the reset before a new import.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using WelveLio;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel
    {
        // the piece's own fields under their obfuscated names (or declared beside them)
        private StringBuilder ErrorBuilder { get { return _errorBuilder; } }

        private StringBuilder _errorMessage { get { return _errorBuilder; } }

        private DataTable ImportDataTable { get { return _importDataTable; } set { _importDataTable = value; } }

        private InvoiceBizLogic BizLogic { get { return _bizLogic; } }

        private InvoiceDataLogic DataLogic { get { return _dataLogic; } }

        private ObservableCollection<ckbgd_fpzz> FpzzItems { get { return _fpzzCollection; } }

        private BackgroundWorker BarInitWorker { get { return _barInitWorker; } }

        private List<VatInvoice> ReadInInvoiceList { get { return _fpReadInCollection; } }

        private ObservableCollection<VatInvoice> RepeatInvoiceCollection { get { return _fpRepeatCollection; } }

        private string ImportFilePath { get { return _browseDataImportPathText; } }

        private string DataImportPathSheet { get { return _dataImportPathSheet; } set { _dataImportPathSheet = value; } }

        private int ImportRowCount { get { return _importRowCount; } set { _importRowCount = value; } }

        private int OtherRowCount { get { return _otherRowCount; } set { _otherRowCount = value; } }

        /// <summary>commodity codes looked up for the import (cached per code)</summary>
        private readonly Dictionary<string, Entities.CommodityCode> _commodityCodeCache = new Dictionary<string, Entities.CommodityCode>();

        /// <summary>the import was cancelled; one file was chosen through the first filter</summary>
        private bool L7IA91423s;

        private bool _firstFilterChosen;

        /// <summary>the unzip folder and the file name inside it</summary>
        private string _unzipFolder = string.Empty;

        private string _unzipFileName = string.Empty;

        private void errowDetailView_BackMouseClickExec()
        {
            ErrowDetailVisibility = Visibility.Collapsed;
        }

        private void other_ContentRendered_DetailMouseClickExec()
        {
            ImportDataErrowString = _errorBuilder.ToString();
            OpenImportDataErrorFly();
        }

        private void other_BtnYesClickEventExec()
        {
            CloseImportDataErrorFly();
        }

        private void BtnOkExecute(Window window)
        {
            ConfirmWindow(window);
        }

        private void CancelCommandExecute(Window window)
        {
            if (_barInitWorker != null && _barInitWorker.IsBusy)
            {
                _barInitWorker.CancelAsync();
                return;
            }
            if (window != null)
            {
                window.DialogResult = false;
            }
        }

        /// <summary>imports the chosen file: .ColumnsAndHeaderCheck copies it into the import folder and starts the worker, which runs fp_read_cl</summary>
        private void DataImportExecute(Window window)
        {
            if (_barInitWorker.IsBusy || string.IsNullOrWhiteSpace(BrowseDataImportPathText))
            {
                return;
            }
            _isVerifyMode = false;
            ImportIsHaving = true;
            _errorBuilder.Clear();
            _backgroundWorker_DoWork();
        }

        private void DetailCommandExecute()
        {
            OpenFpzzDetailFly();
        }

        private void DetailBackCommandExecute()
        {
            CloseFpzzDetailFly();
        }

        /// <summary>the unpacked or copied file becomes the file to import</summary>
        private void ApplicaionSetBox(string path)
        {
            BrowseDataImportPathText = path;
        }

        /// <summary>one certificate row per invoice (fpbs) read from the workbook</summary>
        private void AddFpzz(string fpbs, string currencyCode, string invoiceNo, string taxNo)
        {
            _fpzzCollection.Add(new ckbgd_fpzz { SQID = fpbs, KCYWCPCODE = currencyCode, FPHM = invoiceNo, KCHBH = taxNo });
        }

        /// <summary>no certificate rows: the read rows go straight to the import</summary>
        private void AddFpzz()
        {
            IsOpenFlyFpzz = _fpzzCollection.Count > 0;
        }

        /// <summary>writes the rows DataImport mapped (ImportDataTable, columns named after T's properties) into the list's table
        /// (tabName, else the entity's name) in one batch, skipping the pass columns</summary>
        private void ImportData<T>()
        {
            if (string.IsNullOrEmpty(tabName))
            {
                tabName = typeof(T).Name;
            }
            try
            {
                ImportRowCount = InsertImportRows(DataLogic, ImportDataTable, _importPassColumns, tabName);
                OtherRowCount = ImportDataTable.Rows.Count - ImportRowCount;
                if (OtherRowCount > 0)
                {
                    ErrorBuilder.Append("导入失败：" + tabName + "未写入数据");
                }
            }
            catch (Exception ex)
            {
                ErrorBuilder.Append("导入失败：" + ex.Message);
            }
        }

        /// <summary>the table's rows (pass columns skipped) into tabName in one batch through 013's InsertData; how many went in
        /// (the VAT import's InsertImportRows writes its rows through it too)</summary>
        internal static int InsertImportRows(InvoiceDataLogic store, DataTable table, List<string> passColumns, string tabName)
        {
            var rows = new Dictionary<string, Dictionary<string, object>>();
            foreach (DataRow row in table.Rows)
            {
                var data = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    if (!passColumns.Contains(column.ColumnName))
                    {
                        data[column.ColumnName] = row[column];
                    }
                }
                rows.Add(rows.Count.ToString(), data);
            }
            return rows.Count == 0 ? 0 : store.InsertData(rows, tabName);
        }

        private static void DeleteEmptyRows(DataTable table)
        {
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (table.Rows[i].ItemArray.All(v => v == null || v == DBNull.Value || string.IsNullOrWhiteSpace(v.ToString())))
                {
                    table.Rows.RemoveAt(i);
                }
            }
        }

        private static int GetFieldLength(Dictionary<string, Dictionary<string, string>> columns, string name)
        {
            return FieldLength(columns, name, InvoiceFieldData.MaxLengthFieldName);
        }

        private static int GetFieldMinLength(Dictionary<string, Dictionary<string, string>> columns, string name)
        {
            return FieldLength(columns, name, InvoiceFieldData.MinLengthFieldName);
        }

        private static int FieldLength(Dictionary<string, Dictionary<string, string>> columns, string name, string key)
        {
            Dictionary<string, string> field;
            string value;
            if (!columns.TryGetValue(name, out field) || !field.TryGetValue(key, out value)) return 0;
            return value.Split(',')[0].AsInt();
        }

        /// <summary>a decimal's digits against its precision "n,m": empty when it fits, else what is wrong</summary>
        private static string CheckDecPrec(string[] precision, string[] parts)
        {
            int total = precision[0].AsInt();
            int fraction = precision.Length > 1 ? precision[1].AsInt() : 0;
            int integerDigits = parts[0].TrimStart('-').Length;
            int fractionDigits = parts.Length > 1 ? parts[1].Length : 0;
            if (integerDigits > total - fraction) return "整数位超过" + (total - fraction) + "位)";
            if (fractionDigits > fraction) return "小数位超过" + fraction + "位)";
            return string.Empty;
        }

        private void ShowCheckingPrompt()
        {
            BorderThicknessVisibility = Visibility.Visible;
        }

        private void CloseCheckingPrompt()
        {
            BorderThicknessVisibility = Visibility.Collapsed;
        }

        private void ShowCheckPassedPrompt()
        {
            VisibilityPrompt = Visibility.Visible;
        }

        /// <summary>the check of the chosen file: LoadImportData (.ReadData) reads it and maps its headers (DataImport), writing nothing</summary>
        private void VerifyImportData()
        {
            LoadImportData();
        }

        /// <summary>the import of the chosen file: LoadImportData (.ReadData) reads and checks it, then Import (.ImportAndInitialize) writes its rows</summary>
        private void fp_read_cl()
        {
            ImportDataTable = null;
            LoadImportData();
            if (ErrorBuilder.Length == 0 && ImportDataTable != null)
            {
                Import();
            }
        }

        /// <summary>The certificate rows shown after an import are read again from ckbgd_fpzz.</summary>
        private void RefreshFpzz()
        {
            var rows = _dataLogic.QueryData<Entities.InvoiceEntities.ckbgd_fpzz>("ckbgd_fpzz", "select * from ckbgd_fpzz");
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _fpzzCollection.Clear();
                foreach (var row in rows)
                {
                    _fpzzCollection.Add(row);
                }
            }));
        }

        /// <summary>The hub has set the entity type: the import is named after it and the cover shown for it.</summary>
        public void InitImportColumns()
        {
            _importTypeName = _theCurrentEntityType.ToString();
            SetCoverVisibility();
        }

        /// <summary>Clears what a previous import left (rows, certificate rows, messages).</summary>
        public void DeleteAllData()
        {
            _importDataTable = null;
            _fpzzCollection.Clear();
            _errorBuilder.Clear();
            _importRowCount = 0;
            _otherRowCount = 0;
        }
    }

    /// <summary>
    /// Written for the build: the import's column names and messages. The column names are the
    /// entity properties they name; nothing reveals the business values, so the plainest are taken
    /// (see the notes).
    /// </summary>
    internal static class GlobalConstants
    {
        internal const string ROWSMSG = "第";
        internal const string COLSMSG = "行，";
        internal const string NOTFOUNDCOLUMNSMSG = "以下列在文档中找不到：";
        internal const string PropertyTypeString = "String";
        internal const string PropertyTypeDecimal = "Decimal";
        internal const string PropertyTypeInt = "Int";
        internal const string PropertyTypeDatetime = "DateTime";
        internal const string INIT_DATE = "1900-01-01";
        internal const string InvoiceAmount = "InvoiceAmount";
        internal const string InvoiceAmountInspected = "InvoiceAmountInspected";
        internal const string InvoiceAmountInspectedRatio = "InvoiceAmountInspectedRatio";
        internal const string InvoiceCaseMark = "InvoiceCaseMark";
        internal const string InvoiceGWUnit = "InvoiceGWUnit";
        internal const string InvoiceQuantity = "InvoiceQuantity";
        internal const string InvoiceFName = "InvoiceFName";
        internal const string InvoiceMMT = "InvoiceMMT";
        internal const string InvoiceF907 = "InvoiceF907";
        internal const string InvoiceStockInParam = "InvoiceStockInParam";
        internal const string InvoiceDefaultHSCode = "InvoiceDefaultHSCode";
        internal const string InvoiceDZTYPE = "InvoiceDZTYPE";
        internal const string InvoiceVDate = "InvoiceVDate";
        internal const string InvoicePropertyY = "Y";
        internal const string DZTYPELST = ",A,B,C,";
        internal const string ErrorDZTYPELST = "行，单证类型不在允许的类型中";
        internal const string ErrorDDBM = "订单编码不合法";
        internal const string ErrorXM = "项目不合法";
        internal const string AmountInspectValidate = "法检标志只能为Y";
        internal const string AmountHSCodeValidate = "0123456789";
        internal const string AmountHSCodeValidateDetail = "商品编码须以数字开头";
    }

    /// <summary>the key column the batch-document rows are ordered by</summary>
    internal static class CommonStaticString
    {
        internal const string Idrvanwyan = "item_no";
    }

    /// <summary>the export invoice's declaration-unit control column</summary>
    internal static class InvoiceFacade
    {
        internal const string InvoiceControlDC = "InvoiceControlDC";
    }

    /// <summary>the signed-in user as the import reads it. The import (LoadImportData in .ReadData) reads the user's code only as the
    /// name of its column settings (013 XmlFile\EntityField.xml, Entities.InvoiceEntities/数据导入: each column's 标题 is the
    /// template's header). Nothing in this edition signs a user in (ETRIMP_Common.SysInformation.UserName is set by
    /// nothing), so the code is a fixed key: the name of the shipped settings' section, not a user's</summary>
    internal sealed class LoginViewModel
    {
        private static readonly LoginViewModel instance = new LoginViewModel();

        internal static LoginViewModel GetLoginViewModel()
        {
            return instance;
        }

        internal LoginUser CurrUser { get { return new LoginUser { usercode = "数据导入" }; } }
    }

    internal sealed class LoginUser
    {
        internal string usercode { get; set; }
    }

    /// <summary>hands a value to whoever registered for its type</summary>
    internal sealed class Messenger
    {
        internal static readonly Messenger Default = new Messenger();

        private readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        internal void Register<T>(Action<T> handler)
        {
            List<Delegate> list;
            if (!handlers.TryGetValue(typeof(T), out list))
            {
                handlers[typeof(T)] = list = new List<Delegate>();
            }
            list.Add(handler);
        }

        internal void Send<T>(T message)
        {
            List<Delegate> list;
            if (handlers.TryGetValue(typeof(T), out list))
            {
                foreach (Action<T> handler in list.ToList())
                {
                    handler(message);
                }
            }
        }
    }

    internal static class MessageBoxHelper
    {
        internal static void AlertMsg(string message, string detail, int width, int height)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(detail), message);
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
        }

        internal static void Information(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information);
        }

        internal static void Error(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
        }
    }

    /// <summary>the folder a packed import file is unpacked into</summary>
    internal sealed class GetBlinkPath
    {
        internal static readonly GetBlinkPath It = new GetBlinkPath();

        internal string GetInModelPath()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InModel");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    internal static class ImportExcelExtensions
    {
        extension(ExcelHelper excel)
        {
            /// <summary>the workbook's sheets</summary>
            public DataSet sheetData { get { return excel.ExcelImport(); } }
        }

        extension(ExcelImportErrorInfo error)
        {
            /// <summary>the error's text with its row and column</summary>
            public string ErrorColInfo { get { return error.ErrInfo; } }
        }
    }
}
