/*
 * Wrappers that each forward one call, cast or property access to WPF, ElraDor or the declaration
 * entities, so the other parts of WelviZoCkmxInfoVM reach these members only through these private
 * helpers. Most take object and cast inside. A wrong argument type throws InvalidCastException at
 * the call, and a null argument throws NullReferenceException wherever a member is read from it.
 * DisplayState carries a filter text and a flag from IfAllSelectMethod into a thread-pool task,
 * where LoadData2 hands them to QueryManyCustomsDeclarationsAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// One-line helpers the pieces use and declare nowhere, written from their uses (the same set as
    /// CustomsDeclarationVM.Gaps.cs, under the names this class uses).
    /// </summary>
    public partial class WelviZoCkmxInfoVM
    {
        /// <summary>The program options (ElraDor's shared options window), owned by the active window.</summary>
        private void OpenOptionSettings()
        {
            ElraDor.WPFWindow.WPF_Options options = new ElraDor.WPFWindow.WPF_Options();
            // The owner is the first window with IsActive set. With no active window it is null
            // and the dialog opens unowned.
            options.Owner = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Window>(Application.Current.Windows), w => w.IsActive);
            // ShowDialog blocks the caller until the options window closes.
            options.ShowDialog();
        }

        /// <summary>Logs the exception and shows it (as the program's other error boxes).</summary>
        private void ShowError(Exception ex)
        {
            // The exception's own message is passed as the text shown with it.
            CommonUtil.ShowSaveMessage(ex, ex.Message);
        }

        private static void SetReadInSelectTag(ReadInViewModel readInViewModel, object tag)
        {
            // The tag must be in place before ExecuteReadInLoad runs.
            readInViewModel.SelectTag = tag;
        }

        /// <summary>Prepares the read-in after its tag is set (ReadInViewModel.ReadInViewModelTo).</summary>
        private static void ExecuteReadInLoad(ReadInViewModel readInViewModel)
        {
            readInViewModel.ReadInViewModelTo();
        }

        /// <summary>Loads the import download's code table before its window shows (ImportDownloadVM.InitMB).</summary>
        private static void InitializeImportDownload(object dataContext)
        {
            ((ImportDownloadVM)dataContext).InitMB();
        }

        /// <summary>Loads the message download's code table before its window shows.</summary>
        private static void InitializeDeclarationLoad(object dataContext)
        {
            ((CustomsDeclarationDLVM)dataContext).InitDeclarationDL();
        }

        /// <summary>
        /// The name arrives as object and is cast to string, so a non-string name throws
        /// InvalidCastException before any event is raised.
        /// </summary>
        private static void RaisePropertyChangedByName(ElraDor.Helper.ObservableObject vm, object propertyName) { vm.RaisePropertyChanged((string)propertyName); }
        /// <summary>
        /// string.Concat over objects writes null parts as empty text, so a null part adds nothing.
        /// </summary>
        private static string ConcatStrings(params object[] parts) { return string.Concat(parts); }
        /// <summary>
        /// The format must be a string, and its placeholders beyond {0} have no argument, so
        /// string.Format throws FormatException for them.
        /// </summary>
        private static string FormatText(object format, object value) { return string.Format((string)format, value); }
        /// <summary>
        /// A null text throws NullReferenceException, and a null part throws ArgumentNullException
        /// from Contains.
        /// </summary>
        private static bool StringContains(object text, object part) { return ((string)text).Contains((string)part); }
        /// <summary>
        /// Both sides are cast to string and compared by value. Two nulls count as equal, and a
        /// null never equals a non-null string.
        /// </summary>
        private static bool IsStringEqual(object a, object b) { return (string)a == (string)b; }
        private static bool IsTextNotEqual(string a, string b) { return a != b; }
        /// <summary>
        /// Both null and the empty string count as empty.
        /// </summary>
        private static bool IsTextEmpty(string text) { return string.IsNullOrEmpty(text); }
        private static void SetItemShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        private static string GetItemShowText(object item) { return ((ListBoxItemClickWPF)item).ShowText; }
        private static object GetTextBlockText(TextBlock textBlock) { return textBlock.Text; }
        /// <summary>
        /// The message is cast to string before it is written to the exception log with the
        /// exception.
        /// </summary>
        private static void LogException(Exception ex, object message) { CommonFunctions.WriteExceptionLog(ex, (string)message); }
        private static void WriteToConsole(Exception ex) { Console.WriteLine(ex); }
        /// <summary>
        /// Works for any FrameworkElement, so a sender of another type throws InvalidCastException.
        /// </summary>
        private static object GetDataContext(object element) { return ((FrameworkElement)element).DataContext; }
        private static void SetDataContext(FrameworkElement element, object dataContext) { element.DataContext = dataContext; }
        private static Application GetCurrentApplication() { return Application.Current; }
        private static object GetApplicationWindows(Application application) { return application.Windows; }
        private static void SetWindowOwner(Window window, Window owner) { window.Owner = owner; }
        private static bool IsWindowActive(object window) { return ((Window)window).IsActive; }
        /// <summary>
        /// These three read the parts of an ExCommandParameter, so the command parameter passed in
        /// must be one.
        /// </summary>
        private static object GetCommandParameter(object parameter) { return ((ExCommandParameter)parameter).Parameter; }
        private static object GetCommandEventArgs(object parameter) { return ((ExCommandParameter)parameter).EventArgs; }
        private static object GetCommandSender(object parameter) { return ((ExCommandParameter)parameter).Sender; }
        /// <summary>
        /// Returns null when the selector has no selected item.
        /// </summary>
        private static object GetSelectedItem(System.Windows.Controls.Primitives.Selector selector) { return selector.SelectedItem; }
        private static object GetContentControlContent(ContentControl control) { return control.Content; }
        private static DataGridColumn GetEventColumn(DataGridSortingEventArgs e) { return e.Column; }
        private static object GetSortMemberPath(DataGridColumn column) { return column.SortMemberPath; }
        /// <summary>
        /// Setting Handled to true keeps the DataGrid's own sort from running, leaving the ordering
        /// to the query.
        /// </summary>
        private static void SetSortingHandled(DataGridSortingEventArgs e, bool handled) { e.Handled = handled; }
        private static void SetPagingCurrentPage(ETRIMP_PagingControlWPF pager, int page) { pager.PageCurrent = page; }
        /// <summary>
        /// Each of these entity helpers casts to CustomsDeclarationForExport, so rows of any other
        /// type fail with InvalidCastException.
        /// </summary>
        private static object GetBgdNo(object declaration) { return ((CustomsDeclarationForExport)declaration).bgd_no; }
        private static object GetCkbgdId(object declaration) { return ((CustomsDeclarationForExport)declaration).ckbgd_ID; }
        /// <summary>
        /// Returns the decimal yb_amt directly, so callers can sum it without converting.
        /// </summary>
        private static decimal GetYbAmount(object declaration) { return ((CustomsDeclarationForExport)declaration).yb_amt; }
        private static object GetYfType(object declaration) { return ((CustomsDeclarationForExport)declaration).yf_type; }
        private static object GetCjType(object declaration) { return ((CustomsDeclarationForExport)declaration).cj_type; }
        private static bool IsDeclarationSelected(object declaration) { return ((CustomsDeclarationForExport)declaration).Selected; }
        private static void SetDeclarationSelected(CustomsDeclarationForExport declaration, bool selected) { declaration.Selected = selected; }
        private static void SetBarCode(CustomsDeclarationForExport declaration, string barCode) { declaration.BarCode = barCode; }
        /// <summary>
        /// Create1D makes a byte array from the declaration number, and EncodeBytesToBase64 below
        /// turns such bytes into text for SetBarCode.
        /// </summary>
        private static byte[] CreateReportParameter(ReportParameterEwmHelper helper, string bgdNo) { return helper.Create1D(bgdNo); }
        private static string EncodeBytesToBase64(byte[] data) { return Convert.ToBase64String(data); }
        private static void SetPrintButtonVisibility(CustomsDeclarationShowViewModel vm, Visibility visibility) { vm.BtnPrintVisibility = visibility; }
        private static void SetBgdName(CustomsDeclarationShowViewModel vm, object name) { vm.BgdName = (string)name; }
        private static void SetPrintingBgdNo(object vm, string bgdNo) { ((PrintingOptionsVM)vm).BgdNo = bgdNo; }
        private static void SetIsAllFields(object vm, bool value) { ((DataExportVM)vm).IsAllFileds = value; }
        /// <summary>
        /// Counts the entries of the collection passed in, such as a dictionary's values.
        /// </summary>
        private static int GetValueCount(ICollection<CustomsDeclarationForExport> values) { return values.Count; }
        /// <summary>
        /// Clears the dictionary in place, so every holder of this instance sees it emptied.
        /// </summary>
        private static void ClearSelectedDictionary(Dictionary<string, CustomsDeclarationForExport> selected) { selected.Clear(); }
        private static void ClearCollection(ObservableCollection<ListBoxItemClickWPF> items) { items.Clear(); }
        // The customs re-check panel (PcVisibility, 海关复核) is the one DataCheckVM visibility nothing inside it sets.
        private static void SetCheckVisibility(DataCheckVM vm, Visibility visibility) { vm.PcVisibility = visibility; }
        /// <summary>
        /// StartNewTask on this factory queues the action to run on the thread pool, away from the
        /// UI thread.
        /// </summary>
        private static TaskFactory GetTaskFactory() { return Task.Factory; }
        private static Task StartNewTask(TaskFactory factory, Action action) { return factory.StartNew(action); }
        /// <summary>
        /// Each call adds one more handler, so calling it twice for one item runs the handler twice
        /// on each remove click.
        /// </summary>
        private static void AddRemoveClickHandler(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler) { item.RemoveClick += handler; }
        private static bool IsMatchingDocumentsNewEdition(OptionXmlCommon option) { return option.GetIsMatchingDocumentsNewEdition(); }
        private static void RefreshMatchingDocuments(PlatformProcessing processing, bool refresh) { processing.RefreshMatchingDocumentsData(refresh); }
        private static void ApplyCollectionDetail(CustomsDeclarationViewModel vm) { vm.CollectionConvertAndSetDetail(); }
        private static void RunInitialLoad(XtaiUploadBgdInfoViewModel vm) { vm.InitLoad(); }
        // The AI download button's switch (the Y-declaration tab's IsSelnoLixEnabled, the main view model's IsSelnoLixAiOn at the same place).
        private static bool IsSystemFeatureEnabled() { return GlobalSystemParam.IsSelnoLixAI; }
        // As the main view model's opener (CustomsDeclarationVM.TabVisibilityAndSearch): the window opens, its 下载 exports.
        private static void RunDownloadTemplate(DownloadTemplateVM vm) { vm.ExecuteDownloadTemplateLoaded(); }

        /// <summary>
        /// Closure of IfAllSelectMethod: the select-all query on a worker thread, through the class's
        /// QueryManyCustomsDeclarationsAsync(Filter, IsPending) (its parameters carry these names).
        /// </summary>
        private sealed class DisplayState
        {
            /// <summary>
            /// The flag passed as the second argument of the query.
            /// </summary>
            public bool IsPending;
            /// <summary>
            /// The view model whose query LoadData2 runs.
            /// </summary>
            public WelviZoCkmxInfoVM Owner;
            /// <summary>
            /// Condition text built by InputCollection before the task starts; it is empty when
            /// building failed.
            /// </summary>
            public string Filter;

            /// <summary>
            /// Runs on a thread-pool thread, since IfAllSelectMethod starts it with
            /// Task.Factory.StartNew.
            /// </summary>
            public void LoadData2()
            {
                Owner.QueryManyCustomsDeclarationsAsync(Filter, IsPending);
            }
        }
    }
}
