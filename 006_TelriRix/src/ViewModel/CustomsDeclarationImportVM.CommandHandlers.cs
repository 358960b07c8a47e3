/*
 * Handles the commands of a customs-declaration import screen: printing, export, importing
 * declarations, paged search, filter chips, row selection and window state. Several handlers open
 * a modal child window owned by the active window, wait on ShowDialog, then call f_Refresh so the
 * list shows what the dialog changed. Filter conditions live in ListBoxItemsImport; entries with
 * an ID come from the advanced filter and are replaced as a group, while reused entries such as
 * specialItemWPF and jkDateListBoxItem carry quick-query and date conditions. SelectedDC, keyed by
 * bgd_no, holds the checked rows, and the print dialog reads from it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElraDor.ViewModel;
using MiroMex;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities.CustomsDeclaration;
using System.Windows.Media.Imaging;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        #region 打印
        private void ShowPrintingOptions()
        {
            try
            {
                WPF_ImportPrintingOptions childForm = new WPF_ImportPrintingOptions();
                // If no window is active, FirstOrDefault yields null and the dialog opens without
                // an owner.
                childForm.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
                if (SelectedDC.Count > 0)
                {
                    // Joins the selected bgd_no values with commas: rows A and B give "A,B," and
                    // then "A,B" after the trim.
                    string printing = "";
                    foreach (var dc in SelectedDC)
                    {
                        printing = printing + $"{dc.Value.bgd_no},";
                    }
                    if (!string.IsNullOrEmpty(printing))
                    {
                        printing = printing.TrimEnd(',');
                    }
                    (childForm.DataContext as ImportPrintingOptionsVM).Bgd_no = printing;
                }
                childForm.ShowDialog();
                // ShowDialog blocks until the dialog closes, and the list refreshes whatever the
                // dialog result was.
                this.f_Refresh();
            }
            catch (Exception ex)
            {
                XUiMessageBox.ShowErr(ex, "编辑注入");
            }

        }
        #endregion

        #region 导出
        /// <summary>
        /// 导出
        /// </summary>
        private void RequestExport()
        {
            ExportBGD();
        }
        #endregion

        #region 导入报关单
        /// <summary>
        /// 导入报关单
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowDownloadInfo(string parameter)
        {
            try
            {
                WPF_DownloadInfo childWindow;
                WPF_ImprotDownloadInfo childWin;
                // Only this exact parameter opens the import dialog; any other value, null
                // included, opens WPF_DownloadInfo.
                if (parameter == "ContractImprotLicenseByJck") //导入报关单
                {
                    childWin = new WPF_ImprotDownloadInfo();
                    childWin.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
                    childWin.ShowDialog();
                    f_Refresh();
                }
                else
                {

                    childWindow = new WPF_DownloadInfo();
                    childWindow.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
                    childWindow.ShowDialog();
                    f_Refresh();

                }
            }
            catch (Exception ex)
            {
                XUiMessageBox.ShowErr(ex, "导入报关单");
            }

        }
        #endregion
        #region 分页查询
        /// <summary>
        /// 分页查询
        /// </summary>
        private void RunSearch()
        {
            try
            {
                // A quick-query chip is built only when both the field and the text are filled in.
                if (ComboBoxQueryText != "" && TextBoxQueryText != "")
                {
                    // The same chip instance is reused, so a new query changes its text in place:
                    // field "报关单号" and text "123" give "报关单号_123".
                    specialItemWPF.ShowText = $"{ComboBoxQueryText}_{TextBoxQueryText}";

                    // The Contains check keeps the reused chip from being added twice.
                    if (!ListBoxItemsImport.Contains(specialItemWPF))
                    {
                        ListBoxItemsImport.Add(specialItemWPF);
                    }
                }
                // New conditions change how many results there are, so the search restarts from
                // page 1.
                PageCurrent = 1;

                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowErr(ex);
            }
        }

        /// <summary>
        /// 高级筛选
        /// </summary>
        private void ApplyAdvancedFilter()
        {
            WPF_AdvancedFilter childForm = new WPF_AdvancedFilter();
            childForm.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
            (childForm.DataContext as AdvancedFilterViewModel).DicFilter = CustomsDeclarationColumns;//可选
            // Only entries with an ID are handed to the dialog as already chosen; the quick-query
            // and date chips are left out.
            if (ListBoxItemsImport != null && ListBoxItemsImport.Count > 0)
            {
                var selectItme = new ObservableCollection<ListBoxItemClickWPF>();

                foreach (var item in ListBoxItemsImport)
                {
                    if (string.IsNullOrEmpty(item.ID))
                        continue;

                    selectItme.Add(item);
                }
                (childForm.DataContext as AdvancedFilterViewModel).ListBoxItems = selectItme; //已选
                (childForm.DataContext as AdvancedFilterViewModel).SearchFilter();
            }
            bool? result = childForm.ShowDialog();
            // Filters change only when the dialog is confirmed; cancelling or closing it returns
            // false or null and leaves everything as it was.
            if (result == true)
            {
                var filterItems = (childForm.DataContext as AdvancedFilterViewModel).ListBoxItems;
                // Walks backwards so RemoveAt does not shift the indices still to be visited;
                // entries without an ID are kept.
                for (int i = ListBoxItemsImport.Count - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(ListBoxItemsImport[i].ID))
                    {
                        ListBoxItemsImport.RemoveAt(i);
                    }
                }
                foreach (var item in filterItems)
                {
                    // Each returned item gets the remove handler, so clicking its remove button
                    // reaches OnRemoveFilterClick.
                    item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
                    ListBoxItemsImport.Add(item);
                }
                EmptyFilterVisibility = ListBoxItemsImport.Any() ? Visibility.Visible : Visibility.Hidden;
                this.f_Refresh();
            }
        }
        #endregion

        #region 筛选条件
        /// <summary>
        /// 添加选中的条件
        /// </summary>
        private void OnListBoxItemClick(ExCommandParameter parameter)
        {
            try
            {
                // The command parameter carries the ListBox; if nothing is selected, the handler
                // does nothing.
                if ((parameter.Parameter as ListBox).SelectedItem != null)
                {
                    string temp = (parameter.Parameter as ListBox).SelectedItem.ToString();
                    // The chip text is "删除_" followed by the selected item's text, and the single
                    // jkDateListBoxItem instance is reused as in RunSearch.
                    jkDateListBoxItem.ShowText = $"删除_{temp}";
                    if (!ListBoxItemsImport.Contains(jkDateListBoxItem))
                    {
                        ListBoxItemsImport.Add(jkDateListBoxItem);
                    }
                    EmptyFilterVisibility = ListBoxItemsImport.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearSelection();
                    this.f_Refresh();
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                XUiMessageBox.ShowErr(ex);
            }
        }


        /// <summary>
        /// 指定列不允许排序
        /// </summary>
        private static void HandleColumnSorting(object parameter)
        {
            DataGridSortingEventArgs e = (DataGridSortingEventArgs)(parameter as ExCommandParameter).EventArgs;
            // Sort member paths of the four check-status columns.
            string[] KeyWords = {"CustomsDeclarationWithPartsCheckID_Received_Confirm",
                                "CustomsDeclarationWithPartsCheckID_Agency_Confirm",
                                "CustomsDeclarationWithPartsCheckID_Declaration_Submitted",
                                "CustomsDeclarationWithPartsCheckID_Clearance_Status"};
            if (KeyWords.Contains(e.Column.SortMemberPath))
            {
                // Marking the event handled stops the DataGrid's built-in sort for these columns
                // only; all other columns still sort.
                e.Handled = true;
            }

        }
        /// <summary>
        /// 清空条件
        /// </summary>
        private void ResetFilters()
        {
            try
            {
                filterText = string.Empty;
                ListBoxItemsImport.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                // An index of -1 clears the selection in both list boxes.
                ListJKDateItemIndex = -1;
                ListBoxStateItemIndex = -1;
                ComboBoxQueryText = "";
                TextBoxQueryText = "";
                // The query runs right away with the cleared conditions.
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowErr(ex);
            }
        }
        #endregion

        #region 全选
        /// <summary>
        /// 选择报关单
        /// </summary>
        private void ToggleItemSelection(ExCommandParameter parameter)
        {
            DataTransferEventArgs e = parameter.EventArgs as DataTransferEventArgs;
            // The exact type has to be CheckBox; events from any other source skip the dictionary
            // update, but the select-all state is still recomputed.
            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                // The checkbox's DataContext is the row, and its Selected flag has already been
                // updated by the binding when this runs.
                CustomsDeclarationForImport customsDeclarationForImport = (e.OriginalSource as CheckBox).DataContext as CustomsDeclarationForImport;
                if (customsDeclarationForImport.Selected)
                {
                    // The key checks keep one entry per bgd_no, whether a row is checked again or
                    // unchecked when it was never added.
                    if (!SelectedDC.ContainsKey(customsDeclarationForImport.bgd_no))
                    {
                        SelectedDC.Add(customsDeclarationForImport.bgd_no, customsDeclarationForImport);
                    }
                }
                else
                {
                    if (SelectedDC.ContainsKey(customsDeclarationForImport.bgd_no))
                    {
                        SelectedDC.Remove(customsDeclarationForImport.bgd_no);
                    }
                }
            }
            // Brings the select-all flag in line with the row selections after each change.
            UpdateAllSelectedState();
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void OnSelectAllChanged()
        {
            // Applies the current value of the select-all box to every row.
            IfAllSelectMethod(IsAllSelected);
        }
        #endregion

        #region 窗体状态
        /// <summary>
        /// 最大化或还原窗体
        /// </summary>
        private void UpdateMaximizeIcon(Window mainWindow)
        {
            // Any state other than Normal, Maximized or Minimized, returns to Normal; only Normal
            // leads to Maximized.
            if (mainWindow.WindowState != System.Windows.WindowState.Normal)
            {
                mainWindow.WindowState = System.Windows.WindowState.Normal;
                // IconPath shows the maximize image after a restore and the restore image after
                // maximizing, so the button always shows the next action.
                this.IconPath = new BitmapImage(new Uri(@"/ElraDor;component/Resources/Image/window-max.png", UriKind.Relative)).ToString();

            }
            else
            {
                mainWindow.WindowState = System.Windows.WindowState.Maximized;
                this.IconPath = new BitmapImage(new Uri(@"/ElraDor;component/Resources/Image/window-recovery.png", UriKind.Relative)).ToString();
            }
        }
        /// <summary>
        /// 最小化窗体
        /// </summary>
        private static void MinimizeWindow(object parameter)
        {
            (parameter as Window).WindowState = WindowState.Minimized;
        }
        #endregion
    }
}
