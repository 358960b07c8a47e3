/*
 * Handles the declaration grid's commands: batch modify, delete, add, import, refresh, row
 * selection, row detail and background extraction. Ticked rows are tracked in SelectedDC, keyed by
 * each record's GetKey(), and batch modify and delete read that dictionary to decide what to do.
 * Batch modify and refresh reload the grid by clearing DeclarationsCollection and then calling
 * QueryData. Several handlers catch exceptions and pass them to DCExceptionLog with currtTitle
 * instead of letting them reach the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using ElraDor.Interactivity;
using System.Windows.Controls;
using Entities;
using ElraDor.WPFWindow;
using System.Data;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="b"></param>
        private void OperateBatchModify(object b)
        {
            #region 选择批量修改字段
            // With no selection or only one selected record, the batch dialog is skipped and the
            // ordinary update form opens on the main window; for example, one ticked row goes to
            // OpenUpdateForm(…, false).
            if (SelectedDC == null || SelectedDC.Count() <= 1)
            {
                OpenUpdateForm(Application.Current.MainWindow, false);
                return;
            }
            // Counts selected records whose "businessType" extension equals "0". A single such
            // record refuses the whole batch, as the message reports.
            var exitSp = SelectedDC.Values.Where((check) => check.Extension("businessType").Equals("0")).Count();
            if (exitSp > 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "拆票申报数据无法批量修改！");
                return;
            }
            SelectedCustomsCollection();
            #endregion
            Modify w = new Modify();
            // The dialog is owned by whichever window is active, or by none when no window is
            // active, because FirstOrDefault then returns null.
            w.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);
            BatchMotifyViewModel b_vm = w.DataContext as BatchMotifyViewModel;
            // The dialog's view model is taken from the window's DataContext. It receives a new
            // collection built from the selected records, together with EntityAttribute.
            b_vm.BatchModifying(new ObservableCollection<ParentClass>(SelectedDC.Values), EntityAttribute);
            b_vm.ThisWindow = w;
            var dialogresult = w.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit false skips the reload. A
            // null or true result clears the checkboxes and requeries.
            if (dialogresult == false) return;
            ClearCheckBox();
            DeclarationsCollection.Clear();
            QueryData();
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="b"></param>
        private void OperateDelete(MahApps.Metro.Controls.MetroWindow b)
        {
            try
            {
                // Covers both a null dictionary and an empty selection.
                if (SelectedDC == null || SelectedDC.Count().Equals(0))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选中至少一条数据");
                    return;
                }
                var sumTip = "";
                // The prompt wraps the selected count in two message keys; three selected records
                // give "SELECT_OPT_MSG4" + "3" + "SELECT_OPT_MSG5".
                sumTip = "SELECT_OPT_MSG4" + SelectedDC.Count() + "SELECT_OPT_MSG5";
                var result = ETRIMP_MessageBoxWPF.Show(null, sumTip, ETRIMP_MessageBoxCaption.Question, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                // Cancelling, or a dialog that returns null, ends the operation without deleting
                // anything.
                if (result == null || (bool)result == false) return;
                // This check runs after the confirmation, so the user confirms first. Any selected
                // record whose "operationType" is "1" then blocks the entire delete.
                if (SelectedDC.Values.Where(s => s.Extension("operationType").Equals("1")).Count() > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "SELECT_OPT_MSG8");
                    return;
                }
                DeleteData();
            }
            catch (Exception ex)
            {
                DCExceptionLog(ex, currtTitle);
            }

        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="b"></param>
        private void OperateAdd(object b)
        {
            try
            {
                ShowAddView(b);
            }
            catch (Exception ex)
            {
                DCExceptionLog(ex, currtTitle);
            }
        }

        /// <summary>
        /// 导入按钮
        /// </summary>
        /// <param name="b"></param>
        private void AddImport(object b)
        {
            try
            {
                ImportData(b);
            }
            catch (Exception ex)
            {
                DCExceptionLog(ex, currtTitle);
            }
        }

        private void OperateAddSelf(Window b)
        {
            AddSelf(b);
        }

        private void Query()
        {
            QueryData();
        }

        private void SelectAll()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        #region 选择项目
        /// <summary>
        /// 选择项目
        /// </summary>
        private void ChooseItem()
        {
            UserChip.RemoveClick += ItemDateOnRemoveClick;
            NsrdjChip.RemoveClick += ItemDateOnRemoveClick;
            UserChip.Head = "批量修改布控状态";
            // The Contains check keeps repeated calls from adding the chip to the list twice.
            if (!ListBoxItems.Contains(UserChip))
                ListBoxItems.Add(UserChip);
            // UserChip is always in the list at this point, so this expression yields Visible.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            QueryData();
        }

        #endregion

        private void OperateCheck(ExCommandParameter b)
        {
            var lb = b.EventArgs as DataTransferEventArgs;
            // The test passes when the source's type is CheckBox or a type that CheckBox derives
            // from. Events from any other source leave the selection unchanged.
            if (lb.OriginalSource.GetType().IsAssignableFrom(typeof(CheckBox)))
            {
                var item = ((CheckBox)lb.OriginalSource).DataContext as ParentClass;
                if (item.IsChecked)
                {
                    // The selection is keyed by GetKey(), so ticking an already selected
                    // record adds no duplicate and unticking a missing one is ignored.
                    if (!SelectedDC.ContainsKey(item.GetKey()))
                        SelectedDC.Add(item.GetKey(), item);
                }
                else
                {
                    if (SelectedDC.ContainsKey(item.GetKey()))
                    {
                        SelectedDC.Remove(item.GetKey());
                    }
                }
            }

            // The UI is refreshed for every event, including events that did not come from a
            // checkbox.
            ModifyUiComponent();
        }

        /// <summary>
        /// 获取选中DataGrid关联信息
        /// </summary>
        /// <param name="b"></param>
        private void SelectRowDetail(ExCommandParameter b)
        {
            try
            {
                var mouseArgs = b.EventArgs as MouseButtonEventArgs;
                // Only left-button clicks load row details.
                if (mouseArgs.ChangedButton != MouseButton.Left) return;
                var selectRow = mouseArgs.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element. Reaching a CheckBox first
                // returns, so ticking a row does not load its details. Reaching a DataGridRow
                // stops the walk, and reaching the tree's root leaves selectRow null.
                while (selectRow != null)
                {
                    if (selectRow is CheckBox) return;
                    if (selectRow is DataGridRow) break;
                    selectRow = (DependencyObject)VisualTreeHelper.GetParent(selectRow);
                }

                if (selectRow != null)
                {
                    // Details load only when the grid has a current column.
                    if ((b.Sender as System.Windows.Controls.DataGrid).CurrentColumn != null)
                    {
                        DataChangeForbindDetailUi(b.ItemsControlSelectItem());
                    }
                }
            }
            catch (Exception ex)
            {
                DCExceptionLog(ex, currtTitle);
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void RefreshData()
        {
            try
            {
                // The collection is cleared before QueryData runs. An exception from either step
                // is logged rather than thrown.
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                DCExceptionLog(ex, currtTitle);
            }
        }

        private void ExtractData()
        {
            // IsExtract blocks a second extraction from starting while one is still in progress.
            if (IsExtract)
            {
                return;
            }
            IsExtract = true;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = true;
                    }));

                    // This 80 ms pause runs on the background thread, after the wait image is
                    // shown and before extraction begins.
                    Thread.Sleep(80);
                    // The extraction itself runs inside a dispatcher call, so it executes on the
                    // UI thread and the background task only waits for it. The flag, set in
                    // ExtractData, is cleared after it on that same thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        GetDataFromWtdbAndRdxxToZfdb();
                        IsExtract = false;
                    }));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    // Dispatcher.Invoke rethrows exceptions raised inside the extraction, so they
                    // land here. The wait image is hidden on the UI thread, while the flag is
                    // reset from the worker thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                    IsExtract = false;
                    DCExceptionLog(ex, currtTitle);
                }


            });

        }
    }
}
