/*
 * Gives CustomsDeclarationVM small helpers and fields. Most helpers take object arguments, cast
 * them to a concrete type, and read or set one property. OpenOptionWindow and OnProductDoubleClick
 * open modal windows owned by whichever application window is active. OnProductDoubleClick walks
 * up the visual tree from the clicked element to decide whether a data row was double-clicked. It
 * then reloads that declaration's print data, sets its barcode parameters, and shows it in a
 * report preview.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Obfuscated fields and one-line helpers the pieces use and declare nowhere, typed and written
    /// as their uses show.
    /// </summary>
    public partial class CustomsDeclarationVM
    {
        /// <summary>The program options (ElraDor's shared options window), owned by the active window.</summary>
        private void OpenOptionWindow()
        {
            ElraDor.WPFWindow.WPF_Options options = new ElraDor.WPFWindow.WPF_Options();
            // FirstOrDefault gives null when no window is active. Owner is then null and the
            // dialog opens without an owner.
            options.Owner = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Window>(Application.Current.Windows), w => w.IsActive);
            options.ShowDialog();
        }

        /// <summary>The check-state filter item (tag "CheckStateFilter", as the filter-removal handler names it).</summary>
        private static bool IsNamedItem(ListBoxItemClickWPF item)
        {
            // A null Tag never matches. Any other Tag is compared through ToString.
            return item.Tag != null && item.Tag.ToString() == "CheckStateFilter";
        }

        /// <summary>Prepares the read-in after its tag is set (ReadInViewModel.ReadInViewModelTo: prompt and code tables).</summary>
        private static void InvokeReadInViewModelTo(ReadInViewModel readInViewModel)
        {
            readInViewModel.ReadInViewModelTo();
        }

        /// <summary>Loads the code table (码表) of the message download before its window shows.</summary>
        private static void InitDeclarationMb(CustomsDeclarationDLVM downloadViewModel)
        {
            downloadViewModel.InitDeclarationDL();
        }

        private Visibility kjrkVisibility;
        private string showDataCurrentNum;
        private WelviZoCkmxInfoVM welviZoCkmxInfoViewModel;
        private string HONRT9eVCe;
        private ObservableCollection<DataGridColumn> c0JRM4APDE;
        private ObservableCollection<DataGridColumn> aciRCtxY9J;
        // The cargo column map (CargoColumns, cargoColumns) under the name the constructor and LoadAllStatus fill it by.
        private Dictionary<string, string> CargoColumnMap { get { return cargoColumns; } set { cargoColumns = value; } }
        private ListBoxItemClickWPF tradeModeItem;
        private ObservableCollection<ListBoxItemClickWPF> ueiRAYI8Mo;
        private Func<ListBoxItemClickWPF, string> itemNameSelector;

        /// <summary>
        /// These wrappers cast their object arguments. A value of the wrong runtime type throws
        /// InvalidCastException, while null passes the string casts unchanged.
        /// </summary>
        private static void SetShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        private static string GetClickedItemText(object item) { return ((ListBoxItemClickWPF)item).ShowText; }
        private static void AddRemoveClickHandler(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler) { item.RemoveClick += handler; }
        /// <summary>
        /// A null text throws NullReferenceException, and a null part makes Contains throw
        /// ArgumentNullException.
        /// </summary>
        private static bool ContainsText(object text, object part) { return ((string)text).Contains((string)part); }
        /// <summary>
        /// Both sides are cast to string first, so == compares the characters. Comparing them as
        /// object would compare references.
        /// </summary>
        private static bool AreStringsEqual(object a, object b) { return (string)a == (string)b; }
        private static bool IsWindowActive(object window) { return ((Window)window).IsActive; }
        private static void SetWindowState(object window, WindowState state) { ((Window)window).WindowState = state; }
        /// <summary>
        /// Returns object, so callers cast the bgd number back to string themselves.
        /// </summary>
        private static object GetBgdNo(object declaration) { return ((CustomsDeclarationForExport)declaration).bgd_no; }
        private static decimal GetUsdAmt(object declaration) { return ((CustomsDeclarationForExport)declaration).usd_amt; }
        private static object GetYfType(object declaration) { return ((CustomsDeclarationForExport)declaration).yf_type; }
        private static object GetCjType(object declaration) { return ((CustomsDeclarationForExport)declaration).cj_type; }
        // The callers count the rows for which this is false to see whether every row is selected.
        private static bool IsEmptyEntry(object declaration) { return ((CustomsDeclarationForExport)declaration).Selected; }
        private static void SetExportBarCode(object declaration, string barCode) { ((CustomsDeclarationForExport)declaration).BarCode = barCode; }
        /// <summary>
        /// Create1D builds the barcode bytes from the bgd number. ConvertToBase64 turns bytes into
        /// text, for example {1, 2, 3} into "AQID".
        /// </summary>
        private static byte[] CreateReportParameter(ReportParameterEwmHelper helper, object bgdNo) { return helper.Create1D((string)bgdNo); }
        private static string ConvertToBase64(byte[] data) { return Convert.ToBase64String(data); }
        private static void SetPrintingBgdNo(PrintingOptionsVM vm, string bgdNo) { vm.BgdNo = bgdNo; }
        private static bool GetIsFirstLoadData(ScreenViewModel vm) { return vm.IsFirstLoadData; }
        private static void RefreshScreenUI(ScreenViewModel vm) { vm.RefreshUI(); }
        private static void SetPagingPageCurrent(ETRIMP_PagingControlWPF pager, int page) { pager.PageCurrent = page; }
        private static object GetXmlNodeValue(OptionXmlCommon option, object node) { return option.GetOneNodeInnertext((string)node); }
        private static object GetFilterConditionStr(Filter filter) { return filter.FConditionStr; }
        private static object GetFilterLogicalCondition(Filter filter) { return filter.FLogicalCondition; }
        private static object GetFilterValue(Filter filter) { return filter.FValue; }
        private static object GetFilterLogicalRelation(Filter filter) { return filter.FLogicalRelation; }
        private static bool HasFilter(TabNameAndConditionParameter parameter) { return parameter.HasFilterCondition; }
        private static void WriteExceptionLog(Exception ex, object message) { CommonFunctions.WriteExceptionLog(ex, (string)message); }
        private static void ClearSelectedDC(Dictionary<string, CustomsDeclarationForExport> selected) { selected.Clear(); }
        /// <summary>
        /// StartTask runs the action on the thread pool and returns at once.
        /// </summary>
        private static TaskFactory GetTaskFactory() { return Task.Factory; }
        private static Task StartTask(TaskFactory factory, Action action) { return factory.StartNew(action); }
        /// <summary>
        /// Dispatcher.Invoke blocks the calling thread until the action has finished on the UI
        /// thread.
        /// </summary>
        private static void MainUITask(Action action) { Application.Current.Dispatcher.Invoke(action); }
        private static NotifyMessager GetWindowSwitcher() { return WindowSwitcher; }
        /// <summary>
        /// The key is cast to string before it is registered with the switcher.
        /// </summary>
        private static void AddWindowSwitcher(NotifyMessager switcher, object key, HomeWindowSwitcher.WindowSwitcher handler) { switcher.Add((string)key, handler); }
        private static string GetCopyRight() { return GlobalSystemParam.CopyRight; }
        private static void SetGlobalAreaInfo(PlatformProcessing platform) { platform.SetGloabalAreaInfo(); }
        private static bool IsWelviZoSwitchOn() { return GlobalSystemParam.IsWelviZoSwitch; }
        private static bool IsSelnoLixAiOn() { return GlobalSystemParam.IsSelnoLixAI; }
        private static bool IsInvoiceDateSyncEnabled() { return GlobalSystemParam.IsSynchronizeExportInvoiceDate; }
        private static void SetExportBCVisibility(ExportBrokerCertificationViewModel vm, Visibility visibility) { vm.ExportBCVisibility = visibility; }
        private static void SetYcustomsDeclarationVisibility(YcustomsDeclarationVM vm, Visibility visibility) { vm.YcustomsDeclarationVisibily = visibility; }
        private static void SetWelviZoCkmxInfoVisibility(WelviZoCkmxInfoVM vm, Visibility visibility) { vm.WelviZoCkmxInfoVisibily = visibility; }
        // The customs re-check panel (PcVisibility, 海关复核) is the one DataCheckVM visibility nothing inside it sets.
        private static void SetCheckVisibility(DataCheckVM vm, Visibility visibility) { vm.PcVisibility = visibility; }
        /// <summary>
        /// Counts the rows that match the where text through the query object passed in.
        /// </summary>
        private static int CountQueryRows(MiroMex.CustomerDeclarationQuery query, string where) { return query.SelectRowsCount(where); }
        private static void SetAllSelected(CustomsDeclarationImportVM vm, bool selected) { vm.IsAllSelected = selected; }

        private void ShowMessageBox(string message)
        {
            // With a null owner the message box is not tied to any window.
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        // The sort-keeping test of the H2010 branch: the same chip test as MatchesLookupValue (the Y-declaration
        // tab's copy of this branch and the filter-item removal use that one).
        private static bool MatchesContainingText(object item) { return MatchesLookupValue(item); }

        /// <summary>
        /// 双击进入产品窗体: print preview of the double-clicked declaration, as the Y-declaration and checklist
        /// tabs do; the barcode through PrintReportParameters (CustomsDeclarationVM.MoreCommandsAndFilter, 设置报表的二维码参数).
        /// </summary>
        private static void OnProductDoubleClick(ElraDor.Interactivity.ExCommandParameter e)
        {
            // Every failure is written to the console and goes no further, so a bad click never
            // reaches the command that raised it.
            try
            {
                System.Windows.Input.MouseButtonEventArgs args = (System.Windows.Input.MouseButtonEventArgs)e.EventArgs;
                // Only a left-button double click opens the preview.
                if (args.ChangedButton != System.Windows.Input.MouseButton.Left)
                {
                    return;
                }
                // Walks up from the element that was hit. A CheckBox found before any row means
                // the click was on the row's check box, so no preview opens.
                DependencyObject dpo = args.OriginalSource as DependencyObject;
                while (dpo != null)
                {
                    if (dpo is CheckBox)
                    {
                        return;
                    }
                    if (dpo is DataGridRow)
                    {
                        // The grid's SelectedItem is used, not the row that was hit. The sender
                        // must be a DataGrid, or the cast throws into the catch.
                        CustomsDeclarationForExport row = (CustomsDeclarationForExport)((DataGrid)e.Sender).SelectedItem;
                        if (row == null)
                        {
                            return;
                        }
                        // The declaration is reloaded by bgd_no in its print form instead of
                        // reusing the grid row.
                        IList<CustomsDeclarationForExport> data = new MiroMex.CustomerDeclarationQuery().GetBgdDataByBgdnoPrint(row.bgd_no, (string)GetLocalizedText(24834));
                        foreach (CustomsDeclarationForExport item in data)
                        {
                            // Barcode and report parameters are set on every item before the items
                            // are handed to the report.
                            PrintReportParameters(item);
                        }
                        ETRIMP_CustomsDeclarationForExportReportWPF report = new ETRIMP_CustomsDeclarationForExportReportWPF();
                        // The report's DataContext must be a CustomsDeclarationViewModel.
                        // CollectionConvertAndSetDetail runs only after the collection is
                        // assigned.
                        CustomsDeclarationViewModel reportViewModel = (CustomsDeclarationViewModel)report.DataContext;
                        reportViewModel.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(data);
                        reportViewModel.CollectionConvertAndSetDetail();
                        WPF_CustomsDeclarationShow show = new WPF_CustomsDeclarationShow();
                        CustomsDeclarationShowViewModel showViewModel = (CustomsDeclarationShowViewModel)show.DataContext;
                        showViewModel.BtnPrintVisibility = Visibility.Visible;
                        showViewModel.BgdName = (string)GetLocalizedText(22252);
                        // The report control is placed inside the preview window's grid, and the
                        // preview is shown modally.
                        show.gri.Children.Add(report);
                        show.Owner = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Window>(Application.Current.Windows), w => w.IsActive);
                        show.ShowDialog();
                        // Stops at the first DataGridRow, so only one preview opens.
                        return;
                    }
                    // The loop ends at the root without a row, and then nothing happens. A
                    // non-visual source makes GetParent throw, which the catch absorbs.
                    dpo = System.Windows.Media.VisualTreeHelper.GetParent(dpo);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
