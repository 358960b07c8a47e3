/*
 * Event handlers for a partial view model, covering two areas: the advanced filter dialog and the
 * export of selected collection files through a merging dialog. The filter part hands the dialog
 * the column dictionary and the editable filter items, then merges the dialog's result back into
 * ListBoxItems before calling QueryData. The export part works on SelectedDCLeftShow, a dictionary
 * that the checkbox handler keeps in step with the checked rows of the file list. After a
 * confirmed merge, the selection is cleared and the list is reloaded.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static ETRIMP_Common.CommonEnum;
using System.Collections.ObjectModel;
using Entities;
using ETRIMP_BusinessLogic;
using System.Data;
using EvmeBex;
using ElraDor.WPFControl;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 过滤条件视图属性及方法设置
        /// <summary>
        /// 展开高级过滤条件窗口
        /// </summary>
        private void ExpandAdvancedFilterMethod()
        {
            // The dialog is owned by whichever window is active, so it stays above it while it is
            // modal.
            var context = new WPF_AdvancedFilter();
            context.Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive));
            // For this version and entity, the "IsDecBtach" column is left out of the filterable
            // columns by building a copy of the dictionary; in every other case the dialog gets
            // the same DeclarationColumns instance.
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.SingleWindow && AsEntity.GetType().Name == "View_DeclarationAccumulate")
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                foreach (var item in DeclarationColumns)
                {
                    if (item.Key == "IsDecBtach")
                        continue;
                    dic.Add(item.Key, item.Value);
                }
                (context.DataContext as AdvancedFilterViewModel).DicFilter = dic;
            }
            else
            {
                (context.DataContext as AdvancedFilterViewModel).DicFilter = DeclarationColumns;
            }
            // Items whose ItemValue contains "(*)" are kept out of the dialog, so it only edits
            // the remaining filters; the dialog's item list is set only when there is at least one
            // item.
            ObservableCollection<ListBoxItemClickWPF> newItems = new ObservableCollection<ListBoxItemClickWPF>();
            if (ListBoxItems != null && ListBoxItems.Count > 0)
            {
                foreach (var item in ListBoxItems)
                {
                    if (item.ItemValue.Contains("(*)"))
                        continue;
                    newItems.Add(item);
                }
                (context.DataContext as AdvancedFilterViewModel).ListBoxItems = newItems;
            }
            bool? dialogResult = context.ShowDialog();
            if (dialogResult == true)
            {
                var selectedItems = (context.DataContext as AdvancedFilterViewModel).ListBoxItems;
                // The rebuilt collection keeps only the "(*)" items, and the dialog's items are
                // appended after them. For example, items "A(*)", "B" and "C", edited in the
                // dialog to "C" and "D", end up as "A(*)", "C", "D".
                ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>(ListBoxItems.Where(e => e.ItemValue.Contains("(*)")).ToList());
                foreach (var item in selectedItems)
                {
                    // Each returned item gets the remove handler wired up, so it can be taken out
                    // of the list later.
                    item.HandleRemoveClick(ListBoxRemoveItem);
                    ListBoxItems.Add(item);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                QueryData();
            }

            if (dialogResult == true)
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

        }
        #endregion

        /// <summary>
        /// 菜单弹出
        /// </summary>
        private void ShowMenupopMethod()
        {
            try
            {
                // Resets the filter state before the items are rebuilt and the data is queried
                // again; any failure is shown through ShowException and is not rethrown.
                EmptyFilterVisibility = Visibility.Hidden;
                InitFilterItems(true);
                QueryData();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void AllSelectedLeftShowMethod()
        {
            // Runs the select-all update on a background task without waiting for it, so the
            // caller returns at once.
            Task.Factory.StartNew(new Action(() => IfAllSelectMethodLeftShow(IsAllSelectedLeftShow)));
        }


        /// <summary>
        /// 数据导出报关单
        /// </summary>
        private void DataExportMethod()
        {
            // Refreshes SelectedDCLeftShow from the current selection before it is checked.
            SelectedDCLeftShowCollection();
            if (SelectedDCLeftShow != null)
            {
                List<ColumnTemp> viewExportDta = new List<ColumnTemp>();
                if (SelectedDCLeftShow.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选择需要导出的数据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
                    return;
                }
                else
                {
                    viewExportDta = SelectedDCLeftShow.Select(e => e.Value).ToList();
                }
                List<string> businessTypes = new List<string>();
                viewExportDta.ForEach(e => businessTypes.Add(e.BusinessType));
                // Only one business type may be merged at a time. For example, selected rows with
                // types "A", "A" and "B" give two distinct values, so the export stops here.
                if (businessTypes.Distinct().Count() > 1)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择相同业务类型的集文件合并导出！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
                    return;
                }

                if (!_isDeclare && IsExportDataInvalid(viewExportDta))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择数据集合！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
                    return;
                }
                DataMerging dataMerging = new DataMerging();
                dataMerging.Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive));
                (dataMerging.DataContext as DataMergingViewModel).DataCollection = viewExportDta;
                (dataMerging.DataContext as DataMergingViewModel).ComparedCollectionDataStatus = viewExportDta.Max(e => e.LogicalPath);
                (dataMerging.DataContext as DataMergingViewModel).DataIsDeclare = IsDeclare;

                bool? dialogResult = dataMerging.ShowDialog();
                if (dialogResult == true)
                {
                    // After a confirmed merge, select-all and the selection dictionary are reset
                    // and the list is reloaded, so no stale selection remains.
                    IsAllSelectedLeftShow = false;
                    SelectedDCLeftShow.Clear();
                    GetDacalreList(IsDeclare);
                }
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有选择需要导出的数据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
            }
        }

        /// <summary>
        /// 集文件单个选中复选框单选事件
        /// 在集文件列表弹出菜单导出文件时也会触发此方法
        /// </summary>
        /// <param name="para"></param>
        private void SingleSelectedLeftShowMethod(ExCommandParameter para)
        {
            var param = para.EventArgs as DataTransferEventArgs;
            // Only events raised by a CheckBox change the selection; any other source skips
            // straight to the select-all refresh.
            if (param.OriginalSource.GetType() == typeof(CheckBox))
            {
                ColumnTemp item = (param.OriginalSource as CheckBox).DataContext as ColumnTemp;
                if (item.IsChecked)
                {
                    // Rows are keyed as LogicalPath, a dash, then ColumnFilePath. For example, "2"
                    // and "a.xml" give "2-a.xml". The checks mean a repeated check or uncheck does
                    // nothing.
                    if (!SelectedDCLeftShow.ContainsKey(item.LogicalPath + "-" + item.ColumnFilePath))
                    {
                        SelectedDCLeftShow.Add(item.LogicalPath + "-" + item.ColumnFilePath, item);
                    }
                }
                else
                {
                    if (SelectedDCLeftShow.ContainsKey(item.LogicalPath + "-" + item.ColumnFilePath))
                    {
                        SelectedDCLeftShow.Remove(item.LogicalPath + "-" + item.ColumnFilePath);
                    }
                }
            }
            // Runs on every call, so the select-all state is recomputed even when the source was
            // not a CheckBox.
            ifAllFileLeftShowMethod();
        }
    }
}
