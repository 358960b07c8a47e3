/*
 * Handlers for a query screen's list box filters, grid header sorting, row selection and batch
 * editing, all sharing state on this partial view model. A filter click updates one of four
 * reusable filter entries in ListBoxItems, then calls ResetSelection and f_Refresh. A click on one
 * particular sort column sets DeclarationSorting and calls CargoOrProductQuery, with isExpanded
 * alternating between clicks. Row check boxes add rows to SelectedDC or remove them, and a
 * background task then refreshes the shown count. BlockMethod passes SelectedDC's values to a
 * modal dialog, then clears the selection and queries again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using MahApps.Metro.Controls;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单查询VM
    /// </summary>
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// 查询选项CheckBox选中事件
        /// </summary>
        /// <param name="e"></param>
        private void ListBoxItemClickChecked(ExCommandParameter e)
        {
            try
            {
                // SelectedItem is null when the click left nothing selected; in that case nothing
                // is refreshed.
                var listBoxItemClickWPF = ((ListBox)e.Parameter).SelectedItem;
                if (listBoxItemClickWPF != null)
                {
                    // If the item's Content is not a TextBlock, this is null and the Text access
                    // below throws; the catch writes the exception to the console.
                    var listBoxItemClick = ((ListBoxItem)((ListBox)e.Parameter).SelectedItem).Content as TextBlock;
                    // The branches are checked in order and only the first match applies. This one
                    // tests whether the item text contains the resource string; the others test
                    // the reverse, whether a resource string contains the item text.
                    if (listBoxItemClick.Text.Contains(GetResourceString(2346)))
                    {
                        // filterItem is one reused instance: a later click only changes its
                        // ShowText, and the Contains check keeps each category in the list at most
                        // once.
                        filterItem.ShowText = GetResourceString(25972) + listBoxItemClick.Text;
                        if (!ListBoxItems.Contains(filterItem))
                            ListBoxItems.Add(filterItem);
                    }
                    else if (GetResourceString(25986).Contains(listBoxItemClick.Text))
                    {
                        stateItem.ShowText = GetResourceString(26024) + listBoxItemClick.Text;
                        if (!ListBoxItems.Contains(stateItem))
                            ListBoxItems.Add(stateItem);
                    }
                    else if (GetResourceString(26038).Contains(listBoxItemClick.Text))
                    {
                        checkStateItem.ShowText = GetResourceString(26088) + listBoxItemClick.Text;
                        if (!ListBoxItems.Contains(checkStateItem))
                            ListBoxItems.Add(checkStateItem);
                    }
                    else if (GetResourceString(26102).Contains(listBoxItemClick.Text))
                    {
                        cargoListItem.ShowText = GetResourceString(26126) + listBoxItemClick.Text;
                        if (!ListBoxItems.Contains(cargoListItem))
                            ListBoxItems.Add(cargoListItem);
                    }

                    // The hint stays Hidden when no branch matched and the list was already empty.
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ResetSelection();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 表头排序
        /// </summary>
        /// <param name="e"></param>
        private void ListViewColumnHeaderSort(ExCommandParameter e)
        {
            var dataGridSortingEventArgs = (DataGridSortingEventArgs)e.EventArgs;
            var fields = new[]
            {
                GetResourceString(3342),
                GetResourceString(26140),
                GetResourceString(26162)
            };
            // Sorting on these columns is cancelled outright. Handled stops the DataGrid's
            // built-in sort.
            if (fields.Contains(dataGridSortingEventArgs.Column.SortMemberPath))
            {
                dataGridSortingEventArgs.Handled = true;
                return;
            }
            // Other columns fall through unhandled, so the grid sorts them itself, and the toggle
            // restarts for the special column.
            if (!string.Equals(dataGridSortingEventArgs.Column.SortMemberPath, GetResourceString(2542)))
            {
                isExpanded = false;
                return;
            }
            var dataGrid = (DataGrid)e.Sender;
            // The view's own sort descriptions are cleared, so the order comes only from the
            // query.
            dataGrid.Items.SortDescriptions.Clear();
            // On the first click isExpanded is false, giving path + tail. On the second click it
            // is true, giving path + the 26180 string + tail. The third click goes back to the
            // first form.
            if (isExpanded)
            {
                DeclarationSorting = dataGridSortingEventArgs.Column.SortMemberPath + GetResourceString(26180);
            }
            else
            {
                DeclarationSorting = dataGridSortingEventArgs.Column.SortMemberPath;
            }
            DeclarationSorting = DeclarationSorting + GetResourceString(26194);
            CargoOrProductQuery();
            isExpanded = !isExpanded;
            dataGridSortingEventArgs.Handled = true;
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void RefreshOnInquire()
        {
            try
            {
                ListBoxItems.Clear();
                lastQueryBgdNo = string.Empty;
                if (!isBusy)
                {
                    // While isBusy is set, the current sort text is kept for the query below.
                    DeclarationSorting = string.Empty;
                }
                EmptyFilterVisibility = Visibility.Hidden;
                // An index of -1 leaves these selectors with no selected item.
                ListCKDateItemIndex = -1;
                ListBoxTypeItemIndex = -1;
                ListBoxStateItemIndex = -1;
                ListBoxCheckStateItemIndex = -1;
                ComboBoxQueryText = "";
                TextBoxQueryText = "";
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 选中报关单查询表格明细
        /// </summary>
        /// <param name="e"></param>
        private void SelectedDecM(ExCommandParameter e)
        {
            var deliveryDeclaration = e.EventArgs as DataTransferEventArgs;
            if (deliveryDeclaration.OriginalSource.GetType() == typeof(CheckBox))
            {
                var pluralrety = (((CheckBox)deliveryDeclaration.OriginalSource).DataContext as CustomsDeclarationForExport);
                // Rows are keyed by bgd_no in Product mode and by ckbgd_ID otherwise. Keys
                // gathered in one mode do not match rows of the other.
                if (CargoOrProduct == Model.Inquire.Product)
                {
                    if (pluralrety.Selected)
                    {
                        // The ContainsKey guards mean that checking a row twice adds it once, and
                        // unchecking an absent row does nothing.
                        if (SelectedDC.ContainsKey(pluralrety.bgd_no) == false)
                            SelectedDC.Add(pluralrety.bgd_no, pluralrety);
                    }
                    else
                    {
                        if (SelectedDC.ContainsKey(pluralrety.bgd_no))
                            SelectedDC.Remove(pluralrety.bgd_no);
                    }
                }
                else
                {
                    if (pluralrety.Selected)
                    {
                        if (SelectedDC.ContainsKey(pluralrety.ckbgd_ID) == false)
                            SelectedDC.Add(pluralrety.ckbgd_ID, pluralrety);
                    }
                    else
                    {
                        if (SelectedDC.ContainsKey(pluralrety.ckbgd_ID))
                            SelectedDC.Remove(pluralrety.ckbgd_ID);
                    }
                }
            }

            // Example: with 3 rows, all checked, this sets true; if one is unchecked, false. With
            // 0 rows neither branch runs, so IsAllSelected keeps its value.
            if (CustomsDeclarationsCollection.Count(c => !c.Selected) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(c => !c.Selected) > 0)
            {
                IsAllSelected = false;
            }
            // The count refresh runs on a thread-pool task, so this handler returns without
            // waiting for it.
            Task.Factory.StartNew(RefreshShowDataCount);
        }

        /// <summary>
        /// 刷新显示数据条数
        /// </summary>
        private void RefreshShowDataCount()
        {
            try
            {
                // Wait blocks this worker until the UI thread has set WaitImg, so the indicator is
                // on before the count work starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                })).Wait();
                Thread.Sleep(80);
                // This runs on the background thread with the current sWhere.
                UpdateShowDataCurrentNum(sWhere);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                // The catch also clears WaitImg, so a failure does not leave the indicator
                // showing.
                LogException(ex, GetResourceString(26208));
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        private void BlockMethod()
        {
            WPF_BatchModifying dialog5d = new WPF_BatchModifying();
            // Owner is the active window, or null if no window is active.
            dialog5d.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            // The dialog has already been created, but it is not shown when nothing is selected.
            if (SelectedDC == null || 0 == SelectedDC.Count)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择对应的报关单。");
                return;
            }
            (dialog5d.DataContext as BatchModifyingVM).WPF_BatchModifying(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct);
            // ShowDialog blocks until the dialog closes. Only then are the selection cleared and
            // the data queried again.
            dialog5d.ShowDialog();
            ResetSelection();
            CargoOrProductQuery();
        }

        /// <summary>
        /// 报关单全选
        /// </summary>
        private void CheckBoxIsAllSelect()
        {
            // IsAllSelected already holds the header check box's new state, which is applied to
            // the rows.
            IfAllSelectMethod(IsAllSelected);
        }
    }
}
