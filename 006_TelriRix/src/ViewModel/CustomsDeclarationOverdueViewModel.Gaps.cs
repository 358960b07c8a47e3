/*
 * Gives the overdue-declaration view model one-line typed wrappers around control properties,
 * filter fields, global overdue settings and query calls. On top of these, ApplyQuery turns a
 * typed declaration number into a filter chip plus filterText and refreshes the list.
 * OnDataGridDoubleClick opens a modal print preview of the selected row. Two small classes carry
 * state for a cut-off date test and for handing a queried collection to the view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// One-line helpers and a closure class the pieces use and declare nowhere, written from their uses.
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel
    {
        private static void SubscribeRemoveClick(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler) { item.RemoveClick += handler; }
        /// <summary>
        /// Object arguments are cast to string, so a non-string value throws InvalidCastException
        /// while null passes the cast.
        /// </summary>
        private static void SetShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        private static string GetShowText(object item) { return ((ListBoxItemClickWPF)item).ShowText; }
        /// <summary>
        /// Contains throws when either the text or the part is null.
        /// </summary>
        private static bool StringContains(object text, object part) { return ((string)text).Contains((string)part); }
        /// <summary>
        /// Compares by string value, and two nulls count as equal.
        /// </summary>
        private static bool StringEquals(object a, object b) { return (string)a == (string)b; }
        private static void WriteToConsole(Exception ex) { Console.WriteLine(ex); }
        private static bool HasActiveFilter(TabNameAndConditionParameter parameter) { return parameter.HasFilterCondition; }
        private static void LogException(Exception ex, object message) { CommonFunctions.WriteExceptionLog(ex, (string)message); }
        private static string GetMemberName(Type type) { return type.Name; }
        private static object GetConditionString(Filter filter) { return filter.FConditionStr; }
        private static object GetLogicalCondition(Filter filter) { return filter.FLogicalCondition; }
        private static object GetFilterValue(Filter filter) { return filter.FValue; }
        private static object GetLogicalRelation(Filter filter) { return filter.FLogicalRelation; }
        /// <summary>
        /// Convert.ToDateTime reads the text with the current culture and throws FormatException on
        /// text it cannot parse.
        /// </summary>
        private static DateTime ParseDate(string text) { return Convert.ToDateTime(text); }
        /// <summary>
        /// These read and write the shared GlobalSystemParam values, so a change made through
        /// SetOverdueRemindDays is seen by every reader.
        /// </summary>
        private static DateTime GetOverdueRemindDate() { return GlobalSystemParam.BgdOverdueRemindDate; }
        private static int GetOverdueRemindDays() { return GlobalSystemParam.BgdOverdueRemindDays; }
        private static void SetOverdueRemindDays(int days) { GlobalSystemParam.BgdOverdueRemindDays = days; }
        private static decimal SelectSumUsdAmount(CustomerDeclarationQuery query, string where, string tableName) { return query.SelectSumUsdAmt(where, tableName); }
        private static int SelectRowCount(CustomerDeclarationQuery query, string where) { return query.SelectRowsCount(where); }
        private static DateTime GetSbDate(CustomsDeclarationForExport declaration) { return declaration.sb_date; }
        private static void SetSbDate(CustomsDeclarationForExport declaration, DateTime date) { declaration.sb_date = date; }
        private static object GetBgdNo(CustomsDeclarationForExport declaration) { return declaration.bgd_no; }
        private static object GetCkbgdId(CustomsDeclarationForExport declaration) { return declaration.ckbgd_ID; }
        /// <summary>
        /// Returns ckbgd_ID, the same value as GetCkbgdId.
        /// </summary>
        private static object GetId(CustomsDeclarationForExport declaration) { return declaration.ckbgd_ID; }
        /// <summary>
        /// Used as the owner test in OnDataGridDoubleClick: the first active window owns the
        /// preview, or none does if no window is active.
        /// </summary>
        private static bool IsEligibleItem(Window window) { return window.IsActive; }

        /// <summary>
        /// 全选/全不选 (CheckAll): as the checklist tab's ApplyAllSelection and the Broker tab's select-all.
        /// </summary>
        private void SelectAllItems()
        {
            // Select-all follows the current IsAllSelected value, which is passed to
            // IfAllSelectMethod.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 报关单号查询 (btnBgdQuery_Click): as the main view model's SearchByBgdNo; allFilterItem2 is the
        /// number chip (made from the same text as the main view model's currentListBoxItem, and kept out of the
        /// column filters by IsNotAllItem), filterText the comma list InputCollection reads.
        /// </summary>
        private void ApplyQuery(ExCommandParameter e)
        {
            try
            {
                // An empty box does nothing and leaves the current filter untouched.
                if (string.IsNullOrEmpty(QueryBgdNo)) return;
                // In remind mode with the chip already shown, numbers accumulate. After "A1" then
                // "B2", filterText is "A1,B2" and the chip text gets "..." appended once.
                // Otherwise the new number alone replaces the filter.
                if (IsRemind && ListBoxItems.Contains(allFilterItem2))
                {
                    filterText = filterText + string.Format(",{0}", QueryBgdNo);
                    if (!GetShowText(allFilterItem2).Contains("..."))
                    {
                        SetShowText(allFilterItem2, GetShowText(allFilterItem2) + "...");
                    }
                }
                else
                {
                    filterText = QueryBgdNo;
                    SetShowText(allFilterItem2, "报关单号:" + QueryBgdNo);
                }
                // The chip is added only once, so repeated queries reuse the same list item.
                if (!ListBoxItems.Contains(allFilterItem2))
                {
                    ListBoxItems.Add(allFilterItem2);
                }
                DeclarationSorting = (string)GetLocalizedText(25594);
                // The chip was just ensured in ListBoxItems, so this always comes out Visible.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // Selection is cleared before f_Refresh reloads with the new filter, and the box
                // is emptied afterwards for the next number.
                ClearSelection();
                f_Refresh();
                QueryBgdNo = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 报关单列表-双击: opens the print preview of the clicked declaration, as the Y-declaration and checklist
        /// tabs do, through this class's own helpers (GetChangedMouseButton, GetOriginalSource, GetVisualParent,
        /// ConvertCollectionAndSetDetail, SetPrintButtonVisibility, SetBgdName, GetPanelChildren, AddUIElementChild).
        /// </summary>
        private static void OnDataGridDoubleClick(ExCommandParameter e)
        {
            try
            {
                object args = GetCommandEventArgs(e);
                // Only a left-button double click opens the preview.
                if (GetChangedMouseButton(args) != MouseButton.Left)
                {
                    return;
                }
                DependencyObject dpo = GetOriginalSource(args) as DependencyObject;
                // Walks up the visual tree from the clicked element. A CheckBox reached first
                // means the click was on a row's checkbox and is ignored, the first DataGridRow
                // opens the preview, and reaching the root does nothing.
                while (dpo != null)
                {
                    if (dpo is CheckBox)
                    {
                        return;
                    }
                    if (dpo is DataGridRow)
                    {
                        // The preview uses the grid's selected item rather than the row element
                        // found, and a null selection stops here.
                        CustomsDeclarationForExport row = (CustomsDeclarationForExport)GetSelectedItem(e.Sender);
                        if (row == null)
                        {
                            return;
                        }
                        // Print data is queried by bgd_no and wrapped in a new collection on the
                        // report's CustomsDeclarationViewModel before
                        // ConvertCollectionAndSetDetail prepares it.
                        var data = new CustomerDeclarationQuery().GetBgdDataByBgdnoPrint((string)GetBgdNo(row), (string)GetLocalizedText(24834));
                        var report = new ETRIMP_CustomsDeclarationForExportReportWPF();
                        ((CustomsDeclarationViewModel)GetDataContext(report)).CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(data);
                        ConvertCollectionAndSetDetail(GetDataContext(report));
                        WPF_CustomsDeclarationShow show = new WPF_CustomsDeclarationShow();
                        SetPrintButtonVisibility(GetDataContext(show), Visibility.Visible);
                        SetBgdName(GetDataContext(show), GetLocalizedText(22252));
                        AddUIElementChild(GetPanelChildren(show.gri), report);
                        // The first active window becomes the owner, and ShowDialog blocks until
                        // the preview closes.
                        SetWindowOwner(show, Application.Current.Windows.Cast<Window>().FirstOrDefault(IsEligibleItem));
                        show.ShowDialog();
                        return;
                    }
                    dpo = (DependencyObject)GetVisualParent(dpo);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Cut-off check of the unfiled export (ExportWuxx): a selected declaration declared before the cut-off
        /// (the first day of last year) is overdue.
        /// </summary>
        private sealed class DateFilter
        {
            public DateTime cutoffDate;

            public bool IsOverdue(CustomsDeclarationForExport e)
            {
                // The test is strictly earlier, so a declaration dated exactly on cutoffDate is
                // not overdue. cutoffDate must be set first, because its default,
                // DateTime.MinValue, makes every declaration pass as not overdue.
                return GetSbDate(e) < cutoffDate;
            }
        }

        /// <summary>
        /// Puts the queried page into the bound collection on the UI thread.
        /// </summary>
        private sealed class CopyContext
        {
            public CustomsDeclarationOverdueViewModel viewModel;
            public ObservableCollection<CustomsDeclarationForExport> overdueDeclarations;

            public void CopyResults()
            {
                // Both fields must be set before this runs; a null viewModel throws
                // NullReferenceException.
                viewModel.CustomsDeclarationsCollection = overdueDeclarations;
            }
        }
    }
}
