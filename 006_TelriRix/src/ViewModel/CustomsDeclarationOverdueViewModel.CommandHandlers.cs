/*
 * Handles the commands of the overdue customs-declaration screen: refreshing the query, building
 * and clearing the filter chips in ListBoxItems, opening the advanced-filter and export dialogs,
 * tracking checkbox selections, and blocking sorting on some columns. Filter state is held in
 * ListBoxItems, the three list-box index properties and the query text fields. UpdateListBoxItems
 * and ShowAdvancedFilter change that state and then call f_Refresh, while ResetFilters clears it
 * and calls CargoOrProductQuery directly. Selected rows are kept in SelectedDC, keyed by
 * GetCkbgdId. HandleCheckBoxSelection keeps that dictionary up to date and ExportOverdue reads it.
 * Each dialog's owner is whichever application window is active when it opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using TelriRix.Model;
using MahApps.Metro.Controls;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 超期未响应
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {
        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand BtnRefreshCommand => new RelayCommand(f_Refresh);

        /// <summary>
        /// 自定义界面刷新
        /// </summary>
        public override void RefreshUI()
        {
            // The query always runs first. The custom delegate from SetRefreshAction runs after
            // it, and only when GetIsFirstLoadData is true and a delegate has been set.
            CargoOrProductQuery();
            if (GetIsFirstLoadData(this) && onRefresh != null)
            {
                onRefresh();
            }
        }

        private void DeselectAll()
        {
            // The select-all flag is cleared before the filter value is applied again.
            IsAllSelected = false;
            SetQtbFilterValue();
        }

        /// <summary>
        /// 刷新按钮
        /// </summary>
        private void ApplyQtbFilter()
        {
            SetQtbFilterValue();
        }

        /// <summary>
        /// 自定义按钮委托方法
        /// </summary>
        private void SetRefreshAction(object e)
        {
            // Because of the "as" cast, any parameter that is not an Action sets onRefresh to
            // null, so RefreshUI then skips the delegate.
            onRefresh = e as Action;
        }

        private bool IsNotAllItem(ListBoxItemClickWPF e)
        {
            // This compares object references with allFilterItem2, not the displayed text.
            return e != allFilterItem2;
        }

        private static string AsString(object e)
        {
            return GetShowText(e);
        }

        private static bool IsRecordMatch(object e)
        {
            return StringContains(GetShowText(e), GetLocalizedText(30760));
        }

        private void HideWaitImage()
        {
            WaitImg = false;
        }

        private static bool HasCargoColumnKey(Dictionary<string, string> e)
        {
            return e.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(2928));
        }

        private static bool HasCargoColumnValue(Dictionary<string, string> e)
        {
            // The dictionary is indexed directly, so this throws when the key is absent unless
            // HasCargoColumnKey was checked first.
            return e[Resources2.CryptoHelper.DecryptPayloadText(2928)].Equals(Resources2.CryptoHelper.DecryptPayloadText(2950));
        }

        private static bool IsFilterWindow(object e)
        {
            // Any parameter that is not a Window makes the cast throw.
            return ((Window)e).IsActive;
        }

        private void RefreshCargoData()
        {
            LoadDeclarations();
        }

        private void ShowWaitImage()
        {
            WaitImg = true;
        }

        private void ClearWaitState()
        {
            WaitImg = false;
        }

        private void ResetWaitImage()
        {
            WaitImg = false;
        }

        private static bool IsNotNullItem(object e)
        {
            // IsNotNullItem and IsNotNullValue both just negate IsDeclarationSelected.
            return !IsDeclarationSelected(e);
        }

        private static bool IsNotNullValue(object e)
        {
            return !IsDeclarationSelected(e);
        }

        /// <summary>
        /// 显式和输出文本
        /// </summary>
        private void UpdateListBoxItems(ExCommandParameter obj)
        {
            try
            {
                // With no selected item the method does nothing: no chip is added and no refresh
                // runs.
                if ((obj.Parameter as ListBox).SelectedItem != null)
                {
                    // The selected item must be a ListBoxItem whose content is a TextBlock.
                    // Otherwise tb is null or the cast throws, and the catch below swallows the
                    // error.
                    TextBlock tb = ((ListBoxItem)(obj.Parameter as ListBox).SelectedItem).Content as TextBlock;

                    //单证类型
                    if (StringContains("DCType", tb.Text))
                    {
                        // Each category has one shared chip object. Choosing a second value in the
                        // same category overwrites that chip's text, and the Contains guard stops
                        // the chip being added twice.
                        SetShowText(allFilterItem, "单证类型:" + tb.Text);
                        if (!ListBoxItems.Contains(allFilterItem))
                        {
                            ListBoxItems.Add(allFilterItem);
                        }
                    }
                    //状态
                    else if (StringContains("State", tb.Text))
                    {
                        SetShowText(resetFilterItem, "状态:" + tb.Text);
                        if (!ListBoxItems.Contains(resetFilterItem))
                        {
                            ListBoxItems.Add(resetFilterItem);
                        }
                    }
                    //子单证状态
                    else if (StringContains("StateSb", tb.Text))
                    {
                        SetShowText(stateFilterItem, "子单证状态:" + tb.Text);
                        if (!ListBoxItems.Contains(stateFilterItem))
                        {
                            ListBoxItems.Add(stateFilterItem);
                        }
                    }

                    //计数；界面刷新时，筛选框的显示变换 
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    // The list-box selection is cleared before the query runs again with the
                    // updated chips.
                    ClearSelection();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the user sees nothing.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 清空筛选组
        /// </summary>
        private void ResetFilters()
        {
            try
            {
                //强制恢复主页面查询模式
                filterText = string.Empty;
                // All filter inputs are reset. An index of -1 means nothing is selected in the
                // type, state and sub-state list boxes.
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                ListBoxTypeItemIndex = -1;
                ListBoxStateItemIndex = -1;
                ListBoxSbStateItemIndex = -1;
                ComboBoxQueryText = "";
                TextBoxQueryText = "";
                // The query runs directly here, not through f_Refresh.
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 打开更多的筛选界面
        /// </summary>
        private void ShowAdvancedFilter()
        {
            WPF_AdvancedFilter window = new WPF_AdvancedFilter();
            // If no window is active, FirstOrDefault returns null and the dialog gets no owner.
            window.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive);
            // These four localized columns are removed from CargoColumns itself, not from a copy.
            // After the dialog opens once, ExportOverdue builds its DataTable without them.
            CargoColumns.Remove((string)GetLocalizedText(16220));
            CargoColumns.Remove((string)GetLocalizedText(16238));
            CargoColumns.Remove((string)GetLocalizedText(16258));
            CargoColumns.Remove((string)GetLocalizedText(24124));
            ((AdvancedFilterViewModel)window.DataContext).DicFilter = CargoColumns;
            if (ListBoxItems != null && ListBoxItems.Count > 0)
            {
                ObservableCollection<ListBoxItemClickWPF> obj = new ObservableCollection<ListBoxItemClickWPF>();
                foreach (ListBoxItemClickWPF t in ListBoxItems)
                {
                    // Only chips with a non-empty id are passed to the dialog; chips without an id
                    // stay out of it.
                    if (!string.IsNullOrEmpty((string)GetListBoxItemId(t)))
                    {
                        obj.Add(t);
                    }
                }
                ((AdvancedFilterViewModel)window.DataContext).ListBoxItems = obj;
                RunAdvancedSearch((AdvancedFilterViewModel)window.DataContext);
            }

            bool? result = window.ShowDialog();
            if ((result == true))
            {
                ObservableCollection<ListBoxItemClickWPF> filterItems = ((AdvancedFilterViewModel)window.DataContext).ListBoxItems;
                // When the dialog is confirmed, every chip with an id is replaced by the dialog's
                // list, and chips without an id are kept. The loop runs backwards so RemoveAt does
                // not shift indices it has not visited yet. If the dialog is cancelled, the chips
                // stay as they were.
                for (int i = ListBoxItems.Count - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty((string)GetListBoxItemId(ListBoxItems[i])))
                    {
                        ListBoxItems.RemoveAt(i);
                    }
                }

                AddListBoxItems(filterItems);
                f_Refresh();
            }
        }

        /// <summary>
        /// 排序相关方法
        /// </summary>
        private static void OnDataGridSorting(object e)
        {
            DataGridSortingEventArgs args = (DataGridSortingEventArgs)GetCommandEventArgs(e);
            string[] OptionList = new string[3];
            OptionList[0] = "FJDDM";
            OptionList[1] = "FJDDM2";
            OptionList[2] = "DCSOUR";
            // Setting Handled cancels the DataGrid's built-in sort for these three sort paths. All
            // other columns sort normally.
            if (OptionList.Contains(args.Column.SortMemberPath))
            {
                args.Handled = true;
            }
        }

        private void HandleCheckBoxSelection(ExCommandParameter e)
        {
            DataTransferEventArgs obj = GetCommandEventArgs(e) as DataTransferEventArgs;
            // The type check is exact, so a subclass of CheckBox is ignored. A checked row is
            // added under its id if that id is missing, and an unchecked row is removed.
            if (obj.OriginalSource.GetType() == typeof(CheckBox))
            {
                CustomsDeclarationForExport pp = (obj.OriginalSource as CheckBox).DataContext as CustomsDeclarationForExport;

                if (IsDeclarationSelected(pp))
                {
                    if (!SelectedDC.ContainsKey((string)GetCkbgdId(pp)))
                    {
                        SelectedDC.Add((string)GetCkbgdId(pp), pp);
                    }
                }
                else if (SelectedDC.ContainsKey((string)GetCkbgdId(pp)))
                {
                    SelectedDC.Remove((string)GetCkbgdId(pp));
                }
            }

            // The select-all state is recomputed on every event, including events that do not come
            // from a checkbox.
            ToggleSelectAll();
        }

        /// <summary>
        /// 打开导出窗口并导出
        /// </summary>
        private void ExportOverdue()
        {
            try
            {
                WPF_DataExport export = new WPF_DataExport();
                export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive);

                ((DataExportVM)export.DataContext).CargoOrProduct = CargoOrProduct;
                ((DataExportVM)export.DataContext).strWhere = sWhere;
                // The export view model receives the current product mode, the where clause and
                // the column XML before any selection check runs.
                SetIsAllFields((DataExportVM)export.DataContext, true);
                ((DataExportVM)export.DataContext).EntityXml = new BatchModifying().LoadDataBgdColumns();
                // The DataTable only carries the schema: one column per CargoColumns entry, with
                // the key as the name and the value as the caption. For example, an entry ("A",
                // "B") gives ColumnName "A" and Caption "B". No rows are added.
                DataTable obj = new DataTable();
                foreach (KeyValuePair<string, string> t in CargoColumns)
                {
                    DataColumn dcColumn = new DataColumn();
                    dcColumn.ColumnName = t.Key;
                    dcColumn.Caption = t.Value;
                    obj.Columns.Add(dcColumn);
                }

                // If nothing is selected, a prompt is shown and the method returns before the
                // dialog opens. The export window is created but never shown.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择有效的单证!", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                ((DataExportVM)export.DataContext).OverdueExport(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), obj);
                // The selected rows are copied into a new collection and handed over before the
                // dialog opens, so the dialog shows data that is already prepared.
                export.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors are only written to the console.
                Console.WriteLine(ex);
            }
        }
    }
}
