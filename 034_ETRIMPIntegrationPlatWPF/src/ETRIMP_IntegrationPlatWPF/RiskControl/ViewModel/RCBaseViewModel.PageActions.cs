/*
 * These handlers carry out the page's toolbar and filter actions on top of the shared risk-control
 * workspace. Selection-based actions check SelectedDC first, ask for confirmation, and then hand
 * the work to SystemHelperWPF.Instence.Execute. The worker routes its UI property changes back
 * through the dispatcher. The tab-closing methods edit
 * RiskControlViewModel.Instence.WorkSpaceItemsSource in place and then choose a new
 * SelectedWorkSpaceItem. The filter methods change ListBoxItems, refresh EmptyFilterVisibility,
 * call ClearCheckBox and then requery with QueryData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Entities;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DetailEntities;
using Utility;
using ElraDor.WPFControl;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System.Web;
using System.Windows.Threading;
using ElraDor.Interactivity;
using Microsoft.Win32;
using DDIT.OnlineDeclare;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 界面基类
    /// </summary>
    public partial class RCBaseViewModel : ObservableObject
    {
        #region Action
        /// <summary>
        ///  进一步审核
        /// </summary>
        private void CheckFurtherAction(MetroWindow b)
        {
            try
            {
                String conform = "";

                // A null or empty selection shows a warning and returns, so no confirmation is
                // asked and no work is queued.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, (String)UIHelper.GetResource("_SToneCheckFurtherMessage"), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    // The prompt is a resource prefix, then the selected count, then a resource
                    // suffix. With 3 selected rows it reads prefix + "3" + suffix.
                    conform = (String)UIHelper.GetResource("_SToneCheckFurtherTitle") + SelectedDC.Count().ToString() + (String)UIHelper.GetResource("_SToneDataTitle");
                }
                Boolean? Isok = ETRIMP_MessageBoxWPF.Show(null, conform, ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.YesNo);
                // A null dialog result counts as No, the same as declining.
                if (Isok ?? false)
                {
                    // CheckFurtherData wraps each UI change in Dispatcher.Invoke, so it does not
                    // depend on the thread Execute runs it on.
                    SystemHelperWPF.Instence.Execute(() => CheckFurtherData());
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }
        /// <summary>
        /// 进一步审核
        /// </summary>
        private void CheckFurtherData()
        {
            try
            {
                Action action = () =>
                {
                    WaitImg = true;
                };
                // Invoke is synchronous, so WaitImg is already true on the UI thread before the
                // pause and the deletion start.
                Application.Current.Dispatcher.Invoke(action);

                System.Threading.Thread.Sleep(80);

                // DeleteData runs outside the dispatcher. If it throws, control jumps to the
                // catch, which skips the edit notice and the checkbox reset.
                DeleteData();

                action = () =>
                {
                    // SelectedDC is read here, before ClearCheckBox runs within the same
                    // dispatcher call. The selected rows are reported to UpdateEditData as a
                    // Delete edit.
                    UpdateEditData(new EditDataResult(SelectedDC.Values.ToList(), EditAction.Delete, true));
                    ClearCheckBox();
                    WaitImg = false;
                };
                Application.Current.Dispatcher.Invoke(action);
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));

                // On failure the busy flag is cleared and a warning is shown, both on the UI
                // thread.
                System.Action action = () =>
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show(null, (String)UIHelper.GetResource("_SCheckFurtherUnSuccessMessage"), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                };
                Application.Current.Dispatcher.Invoke(action);
            }
        }
        /// <summary>
        /// 导入
        /// </summary>
        private void DoProcessImportData(object b)
        {
            try
            {
                // Exceptions from ImportData are logged here and no message is shown to the user.
                ImportData(b);
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        private void DoProcessExportData(object b)
        {
            // No try/catch wraps this call, so exceptions from ExportData reach the caller.
            this.ExportData(b);
        }
        /// <summary>
        /// 查看历史进出信息
        /// </summary>
        private void QueryHistoryEntryInfo(object b)
        {
            this.PollingPassCustomsDate(b, false);
        }
        /// <summary>
        /// 查看历史进出信息
        /// </summary>
        private void QueryHistoryEntryInfoByPolling(System.Windows.Controls.TreeViewItem b)
        {
            OpenMenuItem(b);
        }
        /// <summary>
        /// 移除模式
        /// </summary>
        private void RemoveOrFrozon(object b)
        {
            // Nothing happens unless b is in the workspace collection and more than one tab is
            // open, so the last remaining tab is never removed here.
            if (RiskControlViewModel.Instence.WorkSpaceItemsSource.Count > 1 && RiskControlViewModel.Instence.WorkSpaceItemsSource.Contains<object>(b))
            {
                // Removal and reselection happen under snycObject, so they do not interleave with
                // other code that locks the same object.
                lock (snycObject)
                {
                    if (RiskControlViewModel.Instence.SelectedWorkSpaceItem == b)
                    {
                        int index = RiskControlViewModel.Instence.WorkSpaceItemsSource.IndexOf((RCBaseViewModel)b);

                        RiskControlViewModel.Instence.WorkSpaceItemsSource.Remove((RCBaseViewModel)b);

                        // The new index is clamped to the last slot. With tabs A, B, C and C
                        // selected at index 2, removal leaves 2 tabs, and Math.Min(2, 1) = 1
                        // selects B. Closing a selected A at index 0 gives Math.Min(0, 1) = 0,
                        // which selects B.
                        index = Math.Min(index, RiskControlViewModel.Instence.WorkSpaceItemsSource.Count - 1);
                        RiskControlViewModel.Instence.SelectedWorkSpaceItem = RiskControlViewModel.Instence.WorkSpaceItemsSource[index];
                    }
                    else
                    {
                        // When the closed tab is not the selected one, the current selection is
                        // kept.
                        RiskControlViewModel.Instence.WorkSpaceItemsSource.Remove((RCBaseViewModel)b);
                    }
                }
            }
        }
        /// <summary>
        /// 删除数据 List
        /// </summary>
        private static void RemoveOrFrozonViewModels(object b)
        {
            // This uses the same guard as RemoveOrFrozon, so b itself is always kept and at least
            // one tab remains.
            if (RiskControlViewModel.Instence.WorkSpaceItemsSource.Count > 1 && RiskControlViewModel.Instence.WorkSpaceItemsSource.Contains<object>(b))
            {
                for (int i = 0; i < RiskControlViewModel.Instence.WorkSpaceItemsSource.Count; i++)
                {
                    // An entry is skipped when it is b or is not marked IsDeleted. Every other
                    // entry is removed.
                    if (RiskControlViewModel.Instence.WorkSpaceItemsSource[i].Equals(b) || !RiskControlViewModel.Instence.WorkSpaceItemsSource[i].IsDeleted)
                    {
                        continue;
                    }

                    RiskControlViewModel.Instence.WorkSpaceItemsSource.RemoveAt(i);
                    // Stepping i back re-checks the slot that the following item shifted into. For
                    // [X, Y], both deleted, X is removed at 0, Y moves to 0, and i returns to 0.
                    i--;
                }

                // The last remaining tab becomes selected, whichever tab was selected before.
                RiskControlViewModel.Instence.SelectedWorkSpaceItem = RiskControlViewModel.Instence.WorkSpaceItemsSource.LastOrDefault();
            }
        }
        /// <summary>
        /// 删除数据 当前选中的
        /// </summary>
        private static void DeleteViewModels(object b)
        {
            // Every tab marked IsDeleted is removed, with no exception for any tab. The collection
            // can end up empty, and LastOrDefault then selects null.
            if (RiskControlViewModel.Instence.WorkSpaceItemsSource.Count > 0)
            {
                for (int i = 0; i < RiskControlViewModel.Instence.WorkSpaceItemsSource.Count; i++)
                {
                    if (!RiskControlViewModel.Instence.WorkSpaceItemsSource[i].IsDeleted)
                    {
                        continue;
                    }

                    RiskControlViewModel.Instence.WorkSpaceItemsSource.RemoveAt(i);
                    i--;
                }

                RiskControlViewModel.Instence.SelectedWorkSpaceItem = RiskControlViewModel.Instence.WorkSpaceItemsSource.LastOrDefault();
            }
        }
        /// <summary>
        /// 添加过滤条件
        /// </summary>
        private void AddToQuerry(ExCommandParameter b)
        {
            TextBlock comboBoxText = null;
            try
            {
                // The sender is cast to ListBox and the selected item to ListBoxItem. A mismatched
                // type throws, and the exception is logged below. With no selected item the method
                // does nothing.
                if (((ListBox)b.Sender).SelectedItem != null)
                {
                    comboBoxText = ((ListBoxItem)((ListBox)b.Sender).SelectedItem).Content as TextBlock;

                    AddQueryListBoxItems(comboBoxText);

                    // The empty-filter control shows only while at least one filter item exists.
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearCheckBox();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }
        /// <summary>
        /// 修改查询条件
        /// </summary>
        private void ModifyQueryCondition()
        {
            try
            {
                // All filters are dropped and the defaults are restored before requerying, so the
                // result reflects only the default conditions.
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                SetQueryDefaultValue();
                QueryData();
            }
            catch (Exception ex)
            {
                // This catch logs without the resource title that the other handlers pass.
                ETRIMP_Utility.Log(ex);
            }
        }
        /// <summary>
        /// 高级过滤器
        /// </summary>
        private void AdvancedConditionSet()
        {
            WPF_AdvancedFilter selectAdvancedFilter = new WPF_AdvancedFilter();
            // The dialog is owned by whichever window is active, or by none if no window is
            // active.
            selectAdvancedFilter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

            // The columns are initialised before they are handed to the dialog as its filter
            // dictionary.
            InitDeclarationColumns();

            AdvancedFilterViewModel advanced = selectAdvancedFilter.DataContext as AdvancedFilterViewModel;

            advanced.DicFilter = DeclarationColumns;

            // Only a true dialog result applies the filters. Cancel or close leaves the filters
            // and the page unchanged.
            if (selectAdvancedFilter.ShowDialog() ?? false)
            {
                foreach (ListBoxItemClickWPF item in advanced.ListBoxItems)
                {
                    // Each new item's RemoveClick is wired to ItemDateOnRemoveClick before it
                    // joins ListBoxItems.
                    item.RemoveClick += ItemDateOnRemoveClick;
                    ListBoxItems.Add(item);
                }
                ClearCheckBox();

                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // The page is reset to 1 before QueryData, so the new filter set is queried from
                // its first page.
                PageCurrent = 1;

                QueryData();
            }
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        private void DownloadAttachments()
        {
            try
            {
                // Nothing happens when no item is selected.
                if (SelectItem != null)
                {
                    DownloadFj();
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }
        /// <summary>
        /// 编辑 不通过
        /// </summary>
        private void EditVerifyCheckUnSuccess(object b)
        {
            Boolean? result;
            try
            {
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, (String)UIHelper.GetResource("_SToneVerifyCheckUnSuccessMessage"), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Any non-null result from GlXmht, true or false, clears the checkboxes and
                // requeries. A null result leaves the page as it is.
                result = GlXmht(b);
                if (result.HasValue)
                {
                    ClearCheckBox();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
                // On failure the user sees the log-title resource text as the message.
                ETRIMP_MessageBoxWPF.Show(null, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }

        #endregion
    }
}
