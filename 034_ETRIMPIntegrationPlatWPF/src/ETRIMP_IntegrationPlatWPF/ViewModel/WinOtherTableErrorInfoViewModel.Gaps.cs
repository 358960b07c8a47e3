// The other-tables check dialog's view model (pieces .cs/.DataExport/.ErrorTables/.InitData): what they call and no file declares,
// written from their uses. The per-table lists hold the check page's results of one information table each;
// the obfuscated export lists of .DataExport are the same lists (each is paired with the same hidden table name in
// .DataExport's export and in .InitData's SelectTable). Table names shown are InfoTableNames texts.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel
    {
        /// <summary>
        /// The thirteen per-table result lists. TableLists pairs each with its InfoTableNames
        /// value, and CheckTable copies the chosen one into ShowInfoCollections. A change made to a
        /// list afterwards is therefore not seen in the shown rows until CheckTable runs again.
        /// </summary>
        private List<SerialNumberToRepeatEntity> CkmxInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> CmdyInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> CkbnshInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> BadzInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> CysmInfoList = new List<SerialNumberToRepeatEntity>();
        /// <summary>
        /// LedgerInfoList has no IsXxxDetail test or ApplyXxxDetail step below, unlike the other
        /// twelve lists. It still takes part in TableLists and in the export properties.
        /// </summary>
        private List<SerialNumberToRepeatEntity> LedgerInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> JhmxInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> LsckInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> LsjhInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> CjsbInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> QksmInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> HdqkInfoList = new List<SerialNumberToRepeatEntity>();
        private List<SerialNumberToRepeatEntity> DbtsInfoList = new List<SerialNumberToRepeatEntity>();

        /// <summary>some 函调 rows carry the export-audit flag: only flagged rows are then kept</summary>
        private bool HdqkHasFlagged;

        // The export lists of .DataExport (the same lists as above).
        private List<SerialNumberToRepeatEntity> CkmxExportList { get { return CkmxInfoList; } }
        /// <summary>
        /// Each export property returns the info list itself, not a copy. Anything that adds to or
        /// clears an export list changes the same list that CheckTable shows, and the reverse.
        /// </summary>
        private List<SerialNumberToRepeatEntity> CysmExportList { get { return CysmInfoList; } }
        private List<SerialNumberToRepeatEntity> CmdyExportList { get { return CmdyInfoList; } }
        private List<SerialNumberToRepeatEntity> CkbnshExportList { get { return CkbnshInfoList; } }
        private List<SerialNumberToRepeatEntity> BadzExportList { get { return BadzInfoList; } }
        private List<SerialNumberToRepeatEntity> JhmxExportList { get { return JhmxInfoList; } }
        private List<SerialNumberToRepeatEntity> CjsbExportList { get { return CjsbInfoList; } }
        private List<SerialNumberToRepeatEntity> QksmExportList { get { return QksmInfoList; } }
        private List<SerialNumberToRepeatEntity> LsckExportList { get { return LsckInfoList; } }
        private List<SerialNumberToRepeatEntity> LsjhExportList { get { return LsjhInfoList; } }
        private List<SerialNumberToRepeatEntity> HdqkExportList { get { return HdqkInfoList; } }
        private List<SerialNumberToRepeatEntity> DbtsExportList { get { return DbtsInfoList; } }
        private List<SerialNumberToRepeatEntity> LedgerExportList { get { return LedgerInfoList; } }

        /// <summary>the folder of the last export</summary>
        private string lastExportFolder;
        /// <summary>the dialog was cancelled: an export then stops</summary>
        private bool dialogCancelled;
        /// <summary>captions say 项号 (item number) instead of 序号</summary>
        private bool useItemNumberCaptions;
        /// <summary>an export is running</summary>
        private bool exportRunning;

        /// <summary>hidden-string lookup (the suite's provider: empty)</summary>
        private static object HiddenString(int id)
        {
            // Takes an integer id and returns whatever the shared HiddenStrings provider gives for
            // it, typed as object. Callers convert the result themselves.
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>the export table of a table name (.ErrorTables CreateAccruedBillTable)</summary>
        private DataTable CreateExportTable(string tableName)
        {
            // Delegates wholly to CreateAccruedBillTable with the same name, so an export table
            // has exactly the columns that method builds for that name.
            return CreateAccruedBillTable(tableName);
        }

        /// <summary>Fills the dialog from the current check page's results (the window calls it when it opens).</summary>
        public void LoadData()
        {
            // Reset before InitData so that a Close from an earlier showing of the dialog does not
            // carry over as a cancel into this load.
            dialogCancelled = false;
            InitData();
        }

        /// <summary>the table shown (and the name the Excel export takes)</summary>
        private void SelectTable(string tableName)
        {
            // ListName is the only state a selection keeps. The rows themselves are set
            // separately: CheckTable sets ShowInfoCollections right after this call.
            ListName = tableName;
        }

        private void CheckTable(RadioButton button)
        {
            // A radio button without a Tag carries no table name, so it is ignored rather than
            // failing on ToString.
            if (button == null || button.Tag == null)
            {
                return;
            }
            string tableName = button.Tag.ToString();
            // Matches the Tag text against each enum value's ToString(), which is the member name.
            // For example, a Tag of 出口明细 selects CkmxInfoList. When no member matches,
            // FirstOrDefault over the lists yields null.
            List<SerialNumberToRepeatEntity> list = TableLists().Where(pair => pair.Key.ToString() == tableName).Select(pair => pair.Value).FirstOrDefault();
            if (list == null)
            {
                // An unknown tag leaves both the selected name and the shown rows as they were.
                return;
            }
            SelectTable(tableName);
            // The new collection is filled with the list's items at click time, so it is a
            // snapshot: later adds or removes on the list do not reach the grid.
            ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(list);
        }

        private void Close(Window window)
        {
            // The flag is set before the window closes, so export code that checks dialogCancelled
            // sees the cancel.
            dialogCancelled = true;
            if (window != null)
            {
                // On a modally shown window, setting DialogResult closes it and makes ShowDialog
                // return false.
                window.DialogResult = false;
            }
        }

        /// <summary>Exports the lists off the UI thread and reports the result at the lower right.</summary>
        private void DataExport(Window window)
        {
            // Returns without doing anything when an export is already running or when
            // GetDataExportPath yields no path. The path is only tested here; the worker obtains
            // its own path through the out parameter.
            if (exportRunning || string.IsNullOrEmpty(GetDataExportPath()))
            {
                return;
            }
            // The flag and the progress bar are set on the UI thread before the task starts. The
            // guard above therefore already rejects a second click that arrives before the worker
            // runs.
            exportRunning = true;
            ProgressBarVisibility = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                string exportPath;
                // Runs on a thread-pool thread. The bool reports success, and exportPath receives
                // the path that is later shown in the message.
                bool flag = DataExport(out exportPath);
                // Property changes and the new message window must be created on the UI thread, so
                // the result is marshalled back with Dispatcher.Invoke, which blocks the worker
                // until it finishes.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Collapsed;
                    // In the shown code exportRunning is cleared only here, after the export has
                    // returned, so it blocks new exports for the whole run.
                    exportRunning = false;
                    WinLowerRightMsg message = new WinLowerRightMsg(true);
                    // The message's view model is taken from the new window's DataContext. Its
                    // texts are set before Show, so the window opens already filled.
                    LowerRightMsgViewModel viewModel = message.DataContext as LowerRightMsgViewModel;
                    viewModel.Title = "导出";
                    // Success and failure differ only in this text and in the block below, which
                    // also sets the failed state and turns off clicks on the message.
                    viewModel.Text = flag ? "导出成功" : "导出失败";
                    viewModel.ExplainText = exportPath;
                    if (!flag)
                    {
                        viewModel.ShowState = ShowState.导出失败;
                        viewModel.IsEnableClick = false;
                    }
                    message.Show();
                }));
            });
        }

        /// <summary>what CreateAccruedBillTable() runs on the UI thread: the shown rows are read again</summary>
        private void DispatchedAction()
        {
            // Raising the change notification makes every binding re-read ShowInfoCollections, so
            // a grid bound to it refreshes after rows were changed in place.
            RaisePropertyChanged("ShowInfoCollections");
        }

        /// <summary>
        /// Lazily yields the thirteen table/list pairs in this fixed order. Each enumeration hands
        /// out the current list instances, and CheckTable takes the first pair whose name matches.
        /// </summary>
        private IEnumerable<KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>> TableLists()
        {
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.出口明细, CkmxInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.商品码调整, CmdyInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.出口不能收汇, CkbnshInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.备案单证, BadzInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.离岸价差异, CysmInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.业务台账, LedgerInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.进货明细, JhmxInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.零税率出口, LsckInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.零税率进货, LsjhInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.冲减申报, CjsbInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.情况说明, QksmInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.函调情况表, HdqkInfoList);
            yield return new KeyValuePair<InfoTableNames, List<SerialNumberToRepeatEntity>>(InfoTableNames.代办退税表, DbtsInfoList);
        }

        // A row belongs to a table by its InfoTableName; a row of it that names no table yet gets the table's name.
        private static bool IsDetail(SerialNumberToRepeatEntity e) { return string.IsNullOrEmpty(e.NameOfInformationTable); }
        /// <summary>
        /// Writes the enum member name into NameOfInformationTable; for example, a row of 进货明细 gets
        /// the text 进货明细. IsDetail is false for that row afterwards, so applying the step again
        /// through the detail tests changes nothing.
        /// </summary>
        private static void Name(SerialNumberToRepeatEntity e) { e.NameOfInformationTable = e.InfoTableName.ToString(); }

        /// <summary>
        /// Each IsXxxInfo test looks only at InfoTableName, so a row belongs to exactly one table
        /// whatever its NameOfInformationTable text says.
        /// </summary>
        private static bool IsCkmxInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.出口明细; }
        private static bool IsCmdyInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.商品码调整; }
        private static bool IsCkbnshInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.出口不能收汇; }
        private static bool IsBadzInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.备案单证; }
        private static bool IsCysmInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.离岸价差异; }
        private static bool IsLedgerInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.业务台账; }
        private static bool IsJhmxInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.进货明细; }
        private static bool IsLsckInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.零税率出口; }
        private static bool IsLsjhInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.零税率进货; }
        private static bool IsCjsbInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.冲减申报; }
        private static bool IsQksmInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.情况说明; }
        private static bool IsHdqkInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.函调情况表; }
        private static bool IsDbtsInfo(SerialNumberToRepeatEntity e) { return e.InfoTableName == InfoTableNames.代办退税表; }

        /// <summary>
        /// All twelve detail tests are the same check, that the row has no table name yet, so they
        /// differ only in which table's list they are used on.
        /// </summary>
        private static bool IsCkmxDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsCmdyDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsCkbnshDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsBadzDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsCysmDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsJhmxDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsLsckDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsLsjhDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsCjsbDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsQksmDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsHdqkDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }
        private static bool IsDbtsDetail(SerialNumberToRepeatEntity e) { return IsDetail(e); }

        /// <summary>
        /// Every apply step just names the row after its own InfoTableName. Paired with the
        /// matching IsXxxDetail test, only rows that are still unnamed get filled.
        /// </summary>
        private static void ApplyCkmxDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyCmdyDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyCkbnshDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyBadzDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyCysmDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyJhmxDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyLsckDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyLsjhDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyCjsbDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyQksmDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyHdqkDetail(SerialNumberToRepeatEntity e) { Name(e); }
        private static void ApplyDbtsDetail(SerialNumberToRepeatEntity e) { Name(e); }

        /// <summary>a 函调 row flagged by the export audit</summary>
        private static bool IsHdqkFlagged(SerialNumberToRepeatEntity e) { return !string.IsNullOrEmpty(e.InfoCkshFlag); }
        /// <summary>a 函调 row flagged by the domestic-purchase audit</summary>
        private static bool IsHdqkChecked(SerialNumberToRepeatEntity e) { return !string.IsNullOrEmpty(e.InfoBnshFlag); }
        /// <summary>the rows kept when flagged rows exist: the flagged ones</summary>
        private static bool IsHdqkKept(SerialNumberToRepeatEntity e) { return IsHdqkFlagged(e); }

        /// <summary>
        /// Routes exception logging to the common log writer. The one-argument form passes an empty
        /// extra text, and the two-argument form passes the caller's text through unchanged.
        /// </summary>
        private static class LogHelper
        {
            internal static void WriteLog(Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
            }

            internal static void WriteLog(Exception ex, string text)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, text);
            }
        }

        /// <summary>the keys of the tables CreateAccruedBillTable builds columns for (each key is its own text)</summary>
        private static class TableKeyWord
        {
            /// <summary>
            /// Each constant's text equals its own name, so a key compares directly against a table
            /// name string.
            /// </summary>
            internal const string APR_BILL_CARGO = "APR_BILL_CARGO";
            internal const string APR_BILL_TRACK = "APR_BILL_TRACK";
            internal const string APR_BILL_CARRIER = "APR_BILL_CARRIER";
            internal const string EXP_BILL_CARRIER = "EXP_BILL_CARRIER";
            internal const string EXP_BILL_TRACK = "EXP_BILL_TRACK";
            internal const string IMP_WAYBILL_HEAD = "IMP_WAYBILL_HEAD";
            internal const string IMP_MANIFEST_HEAD = "IMP_MANIFEST_HEAD";
            internal const string IMP_MANIFEST_CARRIER = "IMP_MANIFEST_CARRIER";
            internal const string IMPEXP_ENTRUSTINFO = "IMPEXP_ENTRUSTINFO";
            internal const string IMP_WAYBILL_CONTAINER = "IMP_WAYBILL_CONTAINER";
            internal const string IMP_WAYBILL_GOODSDESCR = "IMP_WAYBILL_GOODSDESCR";
            internal const string IMP_WAYBILL_DANGER = "IMP_WAYBILL_DANGER";
            internal const string EXP_MANIFEST_HEAD = "EXP_MANIFEST_HEAD";
        }
    }

    /// <summary>
    /// Lets export code call DataExportForOther on an ExcelHelper. It hands the set, title and
    /// column flag unchanged to DataOutput and returns DataOutput's string as the workbook path.
    /// </summary>
    internal static class WinOtherTableErrorInfoExcelExtensions
    {
        /// <summary>Writes every table of the set into one workbook named by the title; answers its path.</summary>
        internal static string DataExportForOther(this ExcelHelper helper, DataSet data, string title, bool isColumnWritten)
        {
            return helper.DataOutput(data, title, isColumnWritten);
        }
    }
}
