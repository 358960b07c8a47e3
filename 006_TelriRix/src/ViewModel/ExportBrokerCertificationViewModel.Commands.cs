/*
 * View-model commands for the export broker certification screen: each command property hands back
 * a new RelayCommand that wraps one private handler, and the handlers maintain a list of filter
 * chips in ListBoxItems. Most handlers follow the same sequence: update a chip, set
 * EmptyFilterVisibility from whether any chip remains, call ClearSelection, then refresh through
 * f_Refresh or CargoOrProductQuery. Checked rows are tracked in SelectedDC, keyed by dlzmno.
 * Handlers that use try/catch write the exception to the console and carry on.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using Resources2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelriRix.ViewModel
{
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        /// <summary>
        /// Every read of this property builds a new command instance wrapping
        /// ToggleDeclarationSelection, so bindings never share one command object.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ToggleDeclarationSelection);
            }

        }
        /// <summary>
        /// 页码加载
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(OnPageChanged);
            }
        }

        /// <summary>
        /// 刷新CargoOrProductQuery
        /// </summary>
        public override void RefreshUI()
        {
            // Re-runs the query with the current page and filters unchanged; it does not reset
            // PageCurrent, unlike ApplyTextQuery.
            CargoOrProductQuery();
        }

        /// <summary>
        /// 点击查询按钮
        /// </summary>
        public ICommand BtnRefreshCommand
        {
            get
            {
                // Clears the row selection before the refresh, so a new result set starts with no
                // rows checked.
                return new RelayCommand(ResetAndRefresh);
            }
        }

        /// <summary>
        /// 点击查询按钮
        /// </summary>
        public ICommand btnBgdQuery_Click
        {

            get
            {
                return new RelayCommand<ExCommandParameter>(OnDeclarationQueryClick);

            }
        }
        /// <summary>
        /// 删除所选
        /// </summary>
        public ICommand BtnDeleteCommand {
            get
            {
                return new RelayCommand(ConfirmSelectionAndRun);
            }
        }
        /// <summary>
        /// 批量修改
        /// </summary>
        public ICommand btnBatchModifying_Click
        {
            get
            {
                return new RelayCommand(OpenBatchModifyDialog);
            }
        }
        /// <summary>
        /// 模板导入
        /// </summary>
        public ICommand BtnImportCommand
        {
            get
            {
                return new RelayCommand(OpenReadInDialog);
            }
        }

        /// <summary>
        /// 模板导出
        /// </summary>
        public ICommand BtnExportCommand
        {
            get
            {
                return new RelayCommand(ExportCertificationData);
            }
        }
        /// <summary>
        /// Adds or updates the free-text chip, then reloads from the first page.
        /// </summary>
        private void ApplyTextQuery()
        {
            try
            {
                if (TextBoxQueryText != "")
                {
                    // The chip text joins the field and value with a colon, e.g. field "A" and
                    // text "123" give "A:123". The same QueryTextItem is reused, so a repeated
                    // query rewrites its text instead of adding a second chip.
                    QueryTextItem.ShowText = $"{ComboBoxQueryText}:{TextBoxQueryText}";
                    if (!ListBoxItems.Contains(QueryTextItem))
                    {
                        ListBoxItems.Add(QueryTextItem);
                    }
                }
                // Going back to page 1 keeps the new filter from opening on a page past the end of
                // a smaller result.
                PageCurrent = 1;
                CargoOrProductQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        private void ReloadView()
        {
            ExecuteQueryWithDispatch();
        }
        /// <summary>
        /// ShowWaitImage is the only one of these four setters that turns WaitImg on; the other
        /// three all set it to false.
        /// </summary>
        private void ShowWaitImage()
        {
            WaitImg = true;
        }
        private void ResetWaitImage()
        {
            WaitImg = false;
        }
        private void ClearWaitState()
        {
            WaitImg = false;
        }
        private void HideWaitImage()
        {
            WaitImg = false;
        }
        private static bool HasEntryKey(Dictionary<string, string> e)
        {
            return e.ContainsKey("page_num");
        }
        /// <summary>
        /// Indexes the key directly, so it throws KeyNotFoundException when "page_num" is absent;
        /// check HasEntryKey first.
        /// </summary>
        private static bool IsPageNumUnset(Dictionary<string, string> e)
        {
            return e["page_num"].Equals("-1");
        }
        /// <summary>
        /// Returns true for a row that is not selected; the cast throws InvalidCastException for
        /// anything that is not a kjdl_info.
        /// </summary>
        private static bool IsNotNullItem(object e)
        {
            return !((kjdl_info)e).Selected;
        }
        private static bool IsNotNullValue(object e)
        {
            return !((kjdl_info)e).Selected;
        }
        private void ApplySelectAll()
        {
            IfAllSelectMethod(IsAllSelected);
        }
        /// <summary>
        /// Turns a click in a status list into a filter chip, then clears the selection and
        /// refreshes.
        /// </summary>
        private void OnStatusItemClick(ExCommandParameter e)
        {
            TextBlock textBlock;
            try
            {
                if (((ListBox)e.Parameter).SelectedItem != null)
                {
                    // The as cast gives null when Content is not a TextBlock; reading .Text then
                    // throws, and the catch below logs it.
                    textBlock = ((ListBoxItem)((ListBox)e.Parameter).SelectedItem).Content as TextBlock;

                    // This first branch checks whether the clicked text contains the lookup text;
                    // the later branches check the other way round. Only the first branch that
                    // matches runs, and each branch owns one fixed chip, so clicking again
                    // rewrites that chip instead of adding another.
                    if (textBlock.Text.Contains(CryptoHelper.DecryptPayloadText(2346)))
                    {
                        ShipmentStatusItem.ShowText = "报关单 " + textBlock.Text;
                        if (!ListBoxItems.Contains(ShipmentStatusItem))
                        {
                            ListBoxItems.Add(ShipmentStatusItem);
                        }
                    }
                    else if (CryptoHelper.DecryptPayloadText(25986).Contains(textBlock.Text))
                    {
                        PendingStatusItem.ShowText = "选择框 " + textBlock.Text;
                        if (!ListBoxItems.Contains(PendingStatusItem))
                        {
                            ListBoxItems.Add(PendingStatusItem);
                        }
                    }
                    else if (CryptoHelper.DecryptPayloadText(39030).Contains(textBlock.Text))
                    {
                        ClearedStatusItem.ShowText = "已申报 " + textBlock.Text;
                        if (!ListBoxItems.Contains(ClearedStatusItem))
                        {
                            ListBoxItems.Add(ClearedStatusItem);
                        }
                    }
                    else if (CryptoHelper.DecryptPayloadText(39066).Contains(textBlock.Text))
                    {
                        RejectedStatusItem.ShowText = CryptoHelper.DecryptPayloadText(26088) + textBlock.Text;
                        if (!ListBoxItems.Contains(RejectedStatusItem))
                        {
                            ListBoxItems.Add(RejectedStatusItem);
                        }
                    }
                    else if (CryptoHelper.DecryptPayloadText(26102).Contains(textBlock.Text))
                    {
                        ExpiredStatusItem.ShowText = "已审结 " + textBlock.Text;
                        if (!ListBoxItems.Contains(ExpiredStatusItem))
                        {
                            ListBoxItems.Add(ExpiredStatusItem);
                        }
                    }
                    // Chips are shown only while at least one exists.
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearSelection();
                    f_Refresh();
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1);
            }
        }
        /// <summary>
        /// Uses the selected item's ToString() and writes into ShipmentStatusItem, the same chip
        /// the first status branch uses, so whichever of the two was clicked last sets its text.
        /// </summary>
        private void OnTypeItemClick(ExCommandParameter e)
        {
            string cont;
            try
            {
                if (((ListBox)e.Parameter).SelectedItem != null)
                {
                    cont = ((ListBox)e.Parameter).SelectedItem.ToString();

                    ShipmentStatusItem.ShowText = "报关单 " + cont;
                    if (!ListBoxItems.Contains(ShipmentStatusItem))
                    {
                        ListBoxItems.Add(ShipmentStatusItem);

                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearSelection();
                    f_Refresh();
                }
            }
            catch (Exception e1)
            {

                Console.WriteLine(e1);
            }
           
        }
        /// <summary>
        /// Resets every filter source, then re-queries with no chips.
        /// </summary>
        private void ClearAllFilters()
        {
            try
            {
                ListBoxItems.Clear();
                // An index of -1 leaves each filter list with no selected entry, so the next click
                // on any entry counts as a change.
                ListBoxSBStateItemIndex = -1;
                ListBoxQRStateItemIndex = -1;
                ListBoxTypeItemIndex = -1;
                ListCKDateItemIndex = -1;
                ListBoxCheckStateItemIndex = -1;
                EmptyFilterVisibility = Visibility.Hidden;
                ComboBoxQueryText = "";
                TextBoxQueryText = "";
                CargoOrProductQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
          
        }
        /// <summary>
        /// Setting Handled stops the DataGrid's default sort for the listed sort paths; other
        /// columns still sort normally.
        /// </summary>
        private static void OnDataGridSorting(object e)
        {
            DataGridSortingEventArgs data;
            string[] check;
            data = (DataGridSortingEventArgs)((ExCommandParameter)e).EventArgs;

            check = new string[3];

            check[0] = "申报状态";
            check[1] = "SB_BGD_ORD_STATE";
            check[2] = "SB_BGD_ORD_STATE";
            if (System.Linq.Enumerable.Contains(check, data.Column.SortMemberPath))
            {
                data.Handled = true;
            }
        }
        /// <summary>
        /// Keeps SelectedDC in step with the checkbox in each row.
        /// </summary>
        private void ToggleDeclarationSelection(ExCommandParameter e)
        {
            kjdl_info kDInfo;
            var dataGrid = (e.EventArgs as DataTransferEventArgs);
            // The exact type comparison means only a plain CheckBox counts, not a subclass; other
            // binding updates skip straight to UpdateAllSelectedState.
            if (dataGrid.OriginalSource.GetType() == typeof(CheckBox))
            {

                var tag = (CheckBox)(dataGrid.OriginalSource);
                kDInfo = tag.DataContext as kjdl_info;

                if (kDInfo.Selected)
                {
                    // The ContainsKey guards stop Add from throwing on a duplicate key and keep
                    // Remove from running for rows that were never stored.
                    if (!SelectedDC.ContainsKey(kDInfo.dlzmno))
                    {
                        SelectedDC.Add(kDInfo.dlzmno, kDInfo);
                    }
                }
                else if (SelectedDC.ContainsKey(kDInfo.dlzmno))
                {
                    SelectedDC.Remove(kDInfo.dlzmno);
                }
            }
            // Runs for every source update, so the select-all state is recomputed even when the
            // change did not come from a checkbox.
            UpdateAllSelectedState();
        }
        private void OnPageChanged()
        {
            CargoOrProductQuery();
        }
        private void ResetAndRefresh()
        {
            ClearSelection();
            f_Refresh();
        }
        /// <summary>
        /// Applies the declaration-number search as a chip; an empty input does nothing.
        /// </summary>
        private void OnDeclarationQueryClick(ExCommandParameter e)
        {
            try
            {
                if (string.IsNullOrEmpty(QueryDlzmNo))
                {
                    return;
                }
                // Removing the chip before adding it back puts it at the end of the list, and
                // there is never more than one.
                if (ListBoxItems.Contains(DeclarationNoItem))
                {
                    ListBoxItems.Remove(DeclarationNoItem);
                }
                DeclarationNoItem.ShowText = CryptoHelper.DecryptPayloadText(39098) + QueryDlzmNo;
                // The number is copied into QueryNumber before the input is cleared, so the value
                // survives after QueryDlzmNo is emptied at the end.
                QueryNumber = QueryDlzmNo;
                ListBoxItems.Add(DeclarationNoItem);
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearSelection();
                f_Refresh();
                QueryDlzmNo = "";
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1);
            }
        }
    }
}
