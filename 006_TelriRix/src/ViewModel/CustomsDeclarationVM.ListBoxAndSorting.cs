/*
 * Handles the declaration list's filter chips, column-header sorting, filter reset, row check-box
 * selection and the batch-modify dialog. Shared state connects these handlers: ListBoxItems holds
 * the active filter items, SelectedDC holds checked rows by key, and isSortAscending with
 * DeclarationSorting carries the server-side sort between header clicks. Each handler ends by
 * reloading, either through f_Refresh after a filter click or through CargoOrProductQuery after
 * sorting, reset or batch modifying, so changed state takes effect at once.
 */
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Entities.CustomsDeclaration;
using Entities;
using TelriRix;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        #region 方法
        /// <summary>
        /// 过滤数据类型
        /// </summary>
        private void OnListBoxItemClick(ExCommandParameter e)
        {
            try
            {
                // A click that leaves nothing selected does nothing, with no refresh.
                if (((ListBox)e.Parameter).SelectedItem != null)
                {
                    // Expects each entry to be a ListBoxItem whose Content is a TextBlock;
                    // anything else throws and is only logged by the catch below.
                    var selectItemControl = ((ListBoxItem)((ListBox)e.Parameter).SelectedItem).Content as TextBlock;

                    // Each of the four header texts maps to one prebuilt filter item; the Contains
                    // check keeps a second click from adding it twice, and unknown text adds
                    // nothing but still refreshes.
                    switch (selectItemControl.Text)
                    {
                        case "报关状态":
                            dateFilterItem.ShowText = "" + selectItemControl.Text;
                            if (ListBoxItems.Contains(dateFilterItem))
                                break;
                            ListBoxItems.Add(dateFilterItem);
                            break;
                        case "核查状态":
                            cargoListItem.ShowText = "" + selectItemControl.Text;
                            if (ListBoxItems.Contains(cargoListItem))
                                break;
                            ListBoxItems.Add(cargoListItem);
                            break;
                        case "贸易方式":
                            tradeModeItem.ShowText = "" + selectItemControl.Text;
                            if (ListBoxItems.Contains(tradeModeItem))
                                break;
                            ListBoxItems.Add(tradeModeItem);
                            break;
                        case "价值类型":
                            brokerItem.ShowText = "" + selectItemControl.Text;
                            if (ListBoxItems.Contains(brokerItem))
                                break;
                            ListBoxItems.Add(brokerItem);
                            break;
                        default:
                            break;
                    }

                    // The empty-filter control is shown exactly while at least one filter item is
                    // present.
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                    // Selection is cleared before the refresh that applies the new filter.
                    ClearSelection();

                    f_Refresh();

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 表头点击事件
        /// </summary>
        private void OnDataGridSorting(ExCommandParameter e)
        {
            DataGridSortingEventArgs args = (DataGridSortingEventArgs)e.EventArgs;
            // Sorting on these three columns is blocked: marking the event handled cancels the
            // grid's default sort.
            string[] reverseHeader = { "DeclarationID", "OldDeclarationID", "SortNumber" };

            if (reverseHeader.Contains(args.Column.SortMemberPath))
            {
                args.Handled = true;
                return;
            }

            // Every other column except CHECKUSERNAME keeps the grid's built-in in-memory sort,
            // and the flag is reset so the next CHECKUSERNAME click starts ascending.
            if (args.Column.SortMemberPath != "CHECKUSERNAME")
            {
                isSortAscending = false;
                return;
            }

            var dataGrid = (DataGrid)e.Sender;

            // Existing sort descriptions are removed so the grid does not re-sort the queried rows
            // in memory.
            dataGrid.Items.SortDescriptions.Clear();

            // The flag means the previous query sorted ascending: first click gives
            // "CHECKUSERNAME", flag becomes true, next click gives "CHECKUSERNAME DESC".
            if (isSortAscending)
            {
                DeclarationSorting = args.Column.SortMemberPath + " DESC";
            }
            else
            {
                DeclarationSorting = args.Column.SortMemberPath;
            }

            DeclarationSorting += "";

            //查询数据
            CargoOrProductQuery();

            isSortAscending = !isSortAscending;

            // Handled stops WPF from also applying its own sort to this column.
            args.Handled = true;
        }

        /// <summary>
        /// 重制
        /// </summary>
        private void ResetFilters()
        {
            try
            {
                // The -1 indexes deselect the bound lists; a single query at the end reloads with
                // everything cleared.
                ListBoxItems.Clear();
                ListBoxStateItemIndex = -1;
                ListBoxTypeItemIndex = -1;
                ListBoxCheckStateItemIndex = -1;
                EmptyFilterVisibility = Visibility.Hidden;
                // The sort order is cleared only while isLoaded is false.
                if (!isLoaded)
                    DeclarationSorting = string.Empty;
                declarationFilter = string.Empty;
                ComboBoxQueryText = string.Empty;
                TextBoxQueryText = string.Empty;
                ListCKDateItemIndex = -1;
                CargoOrProductQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Tracks row check boxes in SelectedDC, keyed by bgd_no in Product mode and by ckbgd_ID
        /// otherwise; the ContainsKey checks avoid duplicate-key errors on Add and removing keys
        /// that are absent.
        /// </summary>
        private void OnSelectAllChecked(ExCommandParameter e)
        {
            CustomsDeclarationForExport dcObject = null;
            DataTransferEventArgs args = e.EventArgs as DataTransferEventArgs;

            // Events from other sources skip this bookkeeping but still update IsAllSelected and
            // the summary.
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                dcObject = ((CheckBox)args.OriginalSource).DataContext as CustomsDeclarationForExport;

                if (CargoOrProduct == Inquire.Product)
                {
                    if (dcObject.Selected && !SelectedDC.ContainsKey(dcObject.bgd_no))
                    {
                        SelectedDC.Add(dcObject.bgd_no, dcObject);
                    }
                    else if (!dcObject.Selected && SelectedDC.ContainsKey(dcObject.bgd_no))
                    {
                        SelectedDC.Remove(dcObject.bgd_no);
                    }
                }
                else
                {
                    if (dcObject.Selected && !SelectedDC.ContainsKey(dcObject.ckbgd_ID))
                    {
                        SelectedDC.Add(dcObject.ckbgd_ID, dcObject);
                    }
                    else if (!dcObject.Selected && SelectedDC.ContainsKey(dcObject.ckbgd_ID))
                    {
                        SelectedDC.Remove(dcObject.ckbgd_ID);
                    }
                }
            }

            // Trace: three rows all selected gives true; one unselected gives false; zero rows
            // matches neither branch, so IsAllSelected stays unchanged.
            if (CustomsDeclarationsCollection.Count(f => !f.Selected) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(f => !f.Selected) > 0)
            {
                IsAllSelected = false;
            }

            // The summary is rebuilt off the UI thread: WaitImg is set and waited on first so the
            // busy image appears, then after an 80 ms pause RefreshSummary runs, and WaitImg is
            // cleared on both the success and failure paths.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();

                    Thread.Sleep(80);
                    this.RefreshSummary(sWhere);

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
            });
        }
        #endregion

        /// <summary>
        /// 打开批量改单
        /// </summary>
        private void OpenBatchModifying()
        {
            WPF_BatchModifying ff = new WPF_BatchModifying();
            // The dialog's owner is the active window, or null when no window is active.
            ff.Owner = (from Window a in Application.Current.Windows where a.IsActive select a).FirstOrDefault();

            // A null or empty selection warns and returns without clearing or requerying.
            if (SelectedDC == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择需要批量处理的数据！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            else
            {
                if (SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择需要批量处理的数据！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    ((BatchModifyingVM)ff.DataContext).WPF_BatchModifying((new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList())), CargoOrProduct);
                    // The selected values are copied into a new collection and passed with the
                    // current mode; ShowDialog blocks until the dialog closes.
                    ff.ShowDialog();
                }
            }

            // After the dialog closes, selection is cleared and the list is requeried to show the
            // changes.
            ClearSelection();
            CargoOrProductQuery();
        }

        #region 全选时调用的方法
        /// <summary>
        /// Passes the current IsAllSelected value to IfAllSelectMethod.
        /// </summary>
        private void ApplySelectAll()
        {
            IfAllSelectMethod(IsAllSelected);
        }
        #endregion
    }
}
