/*
 * These are one-line helpers and shared fields that the other parts of YcustomsDeclarationVM call
 * instead of reaching into members directly. Each helper forwards one call, or reads or writes one
 * member, usually after a direct cast of an object argument to the concrete type
 * (CustomsDeclarationForExport, ListBoxItemClickWPF, Window, ExCommandParameter and so on).
 * Because the casts are direct, a wrong argument type throws InvalidCastException instead of
 * yielding null. The static delegate fields belong to the class rather than an instance, so every
 * open YcustomsDeclarationVM sees the same values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Obfuscated fields and one-line helpers the pieces use and declare nowhere, written from their uses
    /// (the same set as CustomsDeclarationVM.Gaps.cs, under the names this class uses).
    /// </summary>
    public partial class YcustomsDeclarationVM
    {
        /// <summary>The program options (ElraDor's shared options window), owned by the active window.</summary>
        private void OpenOptionTree()
        {
            // A new options window is built on every call, so no state survives from an earlier
            // opening.
            ElraDor.WPFWindow.WPF_Options options = new ElraDor.WPFWindow.WPF_Options();
            // The owner is the first window whose IsActive is true; when no window is active,
            // FirstOrDefault yields null and the dialog opens without an owner.
            options.Owner = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Window>(Application.Current.Windows), w => w.IsActive);
            // ShowDialog blocks the caller until the options window closes.
            options.ShowDialog();
        }

        /// <summary>
        /// An int field, so it starts at 0 until something assigns it.
        /// </summary>
        private int selectedRowIndex;
        /// <summary>
        /// Static, so it is null until assigned, and one assignment is seen by every instance of
        /// the view model.
        /// </summary>
        private static Action<CustomsDeclarationForExport> declarationAction;
        /// <summary>
        /// A window predicate shared by all instances; it stays null until some code assigns it.
        /// </summary>
        private static Func<Window, bool> showWindowFilter;
        private static Func<Window, bool> downloadWindowFilter;
        private static Func<Window, bool> printOptionsWindowFilter;

        /// <summary>
        /// Forwards the name unchanged to RaisePropertyChanged, so bindings on that property
        /// refresh.
        /// </summary>
        private void PropertyHasChanged(string propertyName) { RaisePropertyChanged(propertyName); }
        /// <summary>
        /// A null item throws NullReferenceException, and an item of any other type throws
        /// InvalidCastException.
        /// </summary>
        private static string GetListBoxItemShowText(object item) { return ((ListBoxItemClickWPF)item).ShowText; }
        private static void SetShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        /// <summary>
        /// A null text throws NullReferenceException and a null part throws ArgumentNullException;
        /// the match is ordinal and case-sensitive.
        /// </summary>
        private static bool StringContains(object text, object part) { return ((string)text).Contains((string)part); }
        /// <summary>
        /// Uses string equality on the cast values: ordinal, case-sensitive, and two nulls count as
        /// equal.
        /// </summary>
        private static bool AreStringsEqual(object a, object b) { return (string)a == (string)b; }
        /// <summary>
        /// string.Concat treats a null argument as empty, so ("A", null, 3) gives "A3".
        /// </summary>
        private static string ConcatThreeStrings(object a, object b, object c) { return string.Concat(a, b, c); }
        private static string CombineStrings(object a, object b) { return string.Concat(a, b); }
        /// <summary>
        /// Append(object) appends the argument's ToString text; a null argument appends nothing.
        /// </summary>
        private static void AppendToStringBuilder(StringBuilder builder, object text) { builder.Append(text); }
        private static bool IsNullOrEmptyString(string text) { return string.IsNullOrEmpty(text); }
        /// <summary>
        /// Strips any trailing run of the given characters: "a,b,," trimmed with ',' gives "a,b". A
        /// null or empty array trims trailing whitespace instead.
        /// </summary>
        private static string TrimEndChars(string text, char[] chars) { return text.TrimEnd(chars); }
        /// <summary>
        /// The message must be a string or null; any other type throws InvalidCastException before
        /// anything is logged.
        /// </summary>
        private static void LogException(Exception ex, object message) { CommonFunctions.WriteExceptionLog(ex, (string)message); }
        private static void WriteToConsole(Exception ex) { Console.WriteLine(ex); }
        /// <summary>
        /// Passes the where text and table name through unchanged, so the caller builds the whole
        /// condition.
        /// </summary>
        private static decimal SumUsdAmountByQuery(CustomerDeclarationQuery query, string where, string tableName) { return query.SelectSumUsdAmt(where, tableName); }
        private static int CountRowsByQuery(CustomerDeclarationQuery query, string where) { return query.SelectRowsCount(where); }
        /// <summary>
        /// sb_date is a DateTime, so an unset value reads as DateTime.MinValue, whose year is 1.
        /// </summary>
        private static DateTime GetSbDate(CustomsDeclarationForExport declaration) { return declaration.sb_date; }
        private static void SetSbDate(CustomsDeclarationForExport declaration, DateTime date) { declaration.sb_date = date; }
        private static object GetBgdNo(object declaration) { return ((CustomsDeclarationForExport)declaration).bgd_no; }
        private static object GetCkbgdId(object declaration) { return ((CustomsDeclarationForExport)declaration).ckbgd_ID; }
        /// <summary>
        /// Unboxing the amount needs a real CustomsDeclarationForExport; null throws
        /// NullReferenceException.
        /// </summary>
        private static decimal GetUsdAmt(object declaration) { return ((CustomsDeclarationForExport)declaration).usd_amt; }
        private static object GetYfType(object declaration) { return ((CustomsDeclarationForExport)declaration).yf_type; }
        private static object GetCjType(object declaration) { return ((CustomsDeclarationForExport)declaration).cj_type; }
        private static bool GetSelected(object declaration) { return ((CustomsDeclarationForExport)declaration).Selected; }
        /// <summary>
        /// Writes the text onto the declaration object in place; nothing is copied.
        /// </summary>
        private static void SetBarCode(object declaration, string barCode) { ((CustomsDeclarationForExport)declaration).BarCode = barCode; }
        /// <summary>
        /// The number is cast to string before Create1D, so only string numbers or null are
        /// accepted.
        /// </summary>
        private static byte[] CreateReportParameter(ReportParameterEwmHelper helper, object bgdNo) { return helper.Create1D((string)bgdNo); }
        /// <summary>
        /// A null array throws ArgumentNullException; every 3 input bytes become 4 output
        /// characters.
        /// </summary>
        private static string ToBase64String(byte[] data) { return Convert.ToBase64String(data); }
        private static int GetExportDictionaryCount(Dictionary<string, CustomsDeclarationForExport> selected) { return selected.Count; }
        private static void SetIsFirstLoadData(ScreenViewModel vm, bool value) { vm.IsFirstLoadData = value; }
        private static void SetPageCurrent(ETRIMP_PagingControlWPF pager, int page) { pager.PageCurrent = page; }
        /// <summary>
        /// The node name is cast to string, and the node's inner text comes back as object.
        /// </summary>
        private static object GetOptionNodeValue(OptionXmlCommon option, object node) { return option.GetOneNodeInnertext((string)node); }
        /// <summary>
        /// Both ExCommandParameter readers require the command parameter to be that type.
        /// </summary>
        private static object GetCommandEventArgs(object parameter) { return ((ExCommandParameter)parameter).EventArgs; }
        private static object GetCommandSender(object parameter) { return ((ExCommandParameter)parameter).Sender; }
        /// <summary>
        /// Returns the MouseButton enum value boxed as object, so callers cast it back before
        /// comparing.
        /// </summary>
        private static object GetChangedButton(MouseButtonEventArgs e) { return e.ChangedButton; }
        /// <summary>
        /// OriginalSource can be an inner element of the control, which is why callers may walk up
        /// with GetVisualParent.
        /// </summary>
        private static object GetOriginalSource(RoutedEventArgs e) { return e.OriginalSource; }
        /// <summary>
        /// SelectedItem is null when the grid has no selection.
        /// </summary>
        private static object GetSelectedItem(DataGrid grid) { return grid.SelectedItem; }
        /// <summary>
        /// VisualTreeHelper.GetParent returns null at the root of the visual tree.
        /// </summary>
        private static object GetVisualParent(DependencyObject element) { return VisualTreeHelper.GetParent(element); }
        /// <summary>
        /// Throws InvalidCastException unless the element is a FrameworkElement.
        /// </summary>
        private static object GetDataContext(object element) { return ((FrameworkElement)element).DataContext; }
        private static void SetBtnPrintVisibility(CustomsDeclarationShowViewModel vm, Visibility visibility) { vm.BtnPrintVisibility = visibility; }
        private static void SetBgdName(CustomsDeclarationShowViewModel vm, object name) { vm.BgdName = (string)name; }
        private static void SetPrintBgdNo(PrintingOptionsVM vm, string bgdNo) { vm.BgdNo = bgdNo; }
        private static UIElementCollection GetPanelChildren(Panel panel) { return panel.Children; }
        private static void AddPanelChild(UIElementCollection children, UIElement child) { children.Add(child); }
        /// <summary>
        /// Application.Current is null when no WPF Application is running.
        /// </summary>
        private static Application GetCurrentApplication() { return Application.Current; }
        /// <summary>
        /// Returns the application's WindowCollection typed as object, so callers cast it before
        /// enumerating.
        /// </summary>
        private static object GetApplicationWindows(Application application) { return application.Windows; }
        private static void SetWindowOwner(Window window, Window owner) { window.Owner = owner; }
        private static bool IsWindowActive(object window) { return ((Window)window).IsActive; }
        private static object GetWindowState(Window window) { return window.WindowState; }
        /// <summary>
        /// The window argument arrives as object and is cast to Window before its state is set.
        /// </summary>
        private static void SetWindowState(object window, WindowState state) { ((Window)window).WindowState = state; }
        // The customs re-check panel (PcVisibility, 海关复核) is the one DataCheckVM visibility nothing inside it sets.
        private static void SetCheckVisibility(DataCheckVM vm, Visibility visibility) { vm.PcVisibility = visibility; }
        /// <summary>
        /// Because this method is static, WindowSwitcher must also be a static member.
        /// </summary>
        private static NotifyMessager GetWindowSwitcher() { return WindowSwitcher; }
        private static void AddWindowSwitcherEntry(NotifyMessager switcher, string key, HomeWindowSwitcher.WindowSwitcher handler) { switcher.Add(key, handler); }
        // The filter chips' remove handler (cached delegate field of the obfuscator): the class's ButtonClickFilter_Click.
        private ListBoxItemClickWPF.RemoveClickHandle filterRemoveHandler => ButtonClickFilter_Click;
        // Whether a number chip is present (as the main view model's MatchesLookupValue, same chip text 958).
        private static bool IsShowTextMatch(ListBoxItemClickWPF item) { return GetListBoxItemShowText(item).Contains(GetResourceString(958)); }
        /// <summary>
        /// Asks the options object which edition of matching documents is in effect.
        /// </summary>
        private static bool IsMatchingDocumentsNewEdition(OptionXmlCommon option) { return option.GetIsMatchingDocumentsNewEdition(); }
        private static void RefreshMatchingDocuments(PlatformProcessing processing, bool refresh) { processing.RefreshMatchingDocumentsData(refresh); }
        private static bool IsSelnoLixEnabled() { return GlobalSystemParam.IsSelnoLixAI; }
        // As the main view model's opener (CustomsDeclarationVM.TabVisibilityAndSearch): the window opens, its 下载 exports.
        private static void RunDownloadTemplate(DownloadTemplateVM vm) { vm.ExecuteDownloadTemplateLoaded(); }
        /// <summary>
        /// Forwards to the view model's CollectionConvertAndSetDetail with no arguments.
        /// </summary>
        private static void CallConvertAndSetDetail(CustomsDeclarationViewModel vm) { vm.CollectionConvertAndSetDetail(); }
        /// <summary>
        /// Opens the named application window and passes onError through to AppWindowLogic.
        /// </summary>
        private static void OpenApplicationWindow(string appName, Action onError) { ElraDor.AppWindow.AppWindowLogic.OpenApplicationWindow(appName, onError); }
        /// <summary>
        /// Runs the upload view model's InitLoad once per call.
        /// </summary>
        private static void InitUploadBgdInfo(XtaiUploadBgdInfoViewModel vm) { vm.InitLoad(); }
        /// <summary>Obfuscator runtime hook of the constructor: plain stand-in, as ImportDownloadVM's InitializeViewModel.</summary>
        private static void RegisterViewModel(object viewModel) { AppBootstrap.Bootstrap.Warmup(); }
    }
}
