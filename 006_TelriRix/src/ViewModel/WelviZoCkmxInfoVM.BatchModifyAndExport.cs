/*
 * Handles the declaration list's batch actions: the batch-edit dialog, row checkbox tracking, a
 * confirmed delete of the checked rows, and button visibility per tab. SelectedDC is the shared
 * selection map, filled by checkbox events and read by the edit and delete paths, which clear it
 * and re-query afterwards. Work that may take time runs on a Task, and the WaitImg busy flag and
 * query inputs are touched through the dispatcher. The query condition sWhere is rebuilt after a
 * delete, and the summary refresh reads it.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using TelriRix;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM: ScreenViewModel
    {
        //明细批量修改
        private void OpenBatchModifyDialog()
        {
            WPF_BatchModifying batchModifying = new WPF_BatchModifying();
            // The owner is whichever window is active, or null if none is.
            batchModifying.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            if (null == SelectedDC || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请您先点击行，选中记录后再执行该操作！");
                return;
            }
            //将数据放置到批量修改框
            ((BatchModifyingVM)batchModifying.DataContext).WPF_BatchModifying(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct);
            // ShowDialog blocks until the dialog closes, so the selection is cleared and the list
            // re-queried only after any edits have been made.
            batchModifying.ShowDialog();
            ClearSelection();
            CargoOrProductQuery();
        }

        /// <summary>
        /// 切换页签时更新按钮显示
        /// </summary>
        /// <param name="e"></param>
        private void UpdateVisibilities(ExCommandParameter e)
        {
            // SelectionChanged bubbles up from child controls such as grids and combo boxes, so
            // only a change raised by the TabControl itself resets the buttons.
            if (((SelectionChangedEventArgs)GetCommandEventArgs(e)).OriginalSource.GetType() != typeof(TabControl))
            {
                return;
            }
            this.InvoiceVisibility = Visibility.Visible;
            this.DetailVisibily = Visibility.Collapsed;
            // Tag "1A2A" shows declaration editing, and shows the AI customs button only when the
            // system feature is enabled; every other tag hides both.
            if (SelectTag.ToString() == "1A2A")//四次以外
            {
                this.BgdEditVisibily = Visibility.Visible;//报关单编辑
                if (IsSystemFeatureEnabled())
                {
                    this.AICustomsDLVisibility = Visibility.Visible;//安检机
                }
                else
                {
                    this.AICustomsDLVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                this.AICustomsDLVisibility = Visibility.Collapsed;//安检机
                this.BgdEditVisibily = Visibility.Collapsed;//报关单编辑
            }
            if (SelectTag.ToString() == "1A2R")
            {
                this.BgdDownVisibily = Visibility.Collapsed;
            }
            else
            {
                this.BgdDownVisibily = Visibility.Visible;//报关单下载和打印意向
            }
            // This check runs last, so it overrides earlier settings: for "1B2A" under the
            // AICustoms system, download is hidden even though the previous branch made it
            // visible, the invoice button is swapped for detail, and the receive button appears.
            if (SelectTag.ToString() == "1B2A" && ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.AICustoms)
            {
                this.InvoiceVisibility = Visibility.Collapsed;
                this.ExportBSBtnVisibility = Visibility.Visible;//接收备案申报
                this.BgdDownVisibily = Visibility.Collapsed;
                this.DetailVisibily = Visibility.Visible;
            }
            else
            {
                this.ExportBSBtnVisibility = Visibility.Collapsed;//接收备案申报
            }
        }

        /// <summary>
        /// 执行异步查询动作
        /// </summary>
        private void RunWithWaitIndicator()
        {
            try
            {
                // Runs on a worker thread: Wait blocks until the dispatcher has set the busy flag,
                // and the 80 ms pause lets the UI show the indicator before the summary work
                // starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                Thread.Sleep(80);
                UpdateSummary(sWhere);
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception ex)
            {
                LogException(ex, "查询失败");
                // The busy flag is cleared on the failure path as well, so the indicator does not
                // stay up after an error.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        private void ConfirmAndExportSelected()
        {
            string message;
            bool? result;
            try
            {
                if (null != SelectedDC)
                {
                    if (SelectedDC.Count() == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请您先点击行，选中记录后再执行该操作！");
                        return;
                    }

                    // For example, with 3 rows checked the prompt asks whether to delete these 3
                    // records.
                    message = "确定要删除这" + SelectedDC.Count().ToString() + "条数据吗？";
                    result = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, message, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Question, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Yes_No);
                    // Show returns a nullable result; only an explicit Yes (true) starts the
                    // delete, and a No or a closed dialog does nothing.
                    if (result == true)
                    {
                        Task.Factory.StartNew(PostExportRefresh);
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请您先点击行，选中记录后再执行该操作！");
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "删除失败");
            }
        }

        /// <summary>
        /// 删除后重新查询
        /// </summary>
        private void PostExportRefresh()
        {
            // Runs as a Task, so every UI-bound change is marshalled through the dispatcher, while
            // the delete itself runs on the worker thread.
            Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
            Thread.Sleep(80);
            DeleteSelectedDeclarations();
            ClearSelection();
            // The query condition is rebuilt after the delete and before the re-query, so the
            // refreshed list uses the current inputs.
            Application.Current.Dispatcher.Invoke(new Action(() => sWhere = InputCollection()));
            Application.Current.Dispatcher.Invoke(new Action(EnsurePlatformReady));
            ExecuteQueryInBackground();
        }

        //全选
        private void ApplyAllSelection()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 计划项目全选
        /// </summary>
        /// <param name="e"></param>
        private void OnDeclarationCheckedChanged(ExCommandParameter e)
        {
            DataTransferEventArgs parameterEx = GetCommandEventArgs(e) as DataTransferEventArgs;
            if (parameterEx.OriginalSource.GetType() == typeof(CheckBox))
            {
                //获取选中的报关单实体
                CustomsDeclarationForExport DataInfoModel = ((CheckBox)parameterEx.OriginalSource).DataContext as CustomsDeclarationForExport;

                if (CargoOrProduct == Inquire.Product)
                {
                    // In Product mode rows are keyed by GetBgdNo, otherwise by GetCkbgdId; the
                    // ContainsKey checks keep Add from throwing on a duplicate key and Remove from
                    // acting on a row that was never added.
                    if (DataInfoModel.Selected && !SelectedDC.ContainsKey((string)GetBgdNo(DataInfoModel)))
                    {
                        SelectedDC.Add((string)GetBgdNo(DataInfoModel), DataInfoModel);
                    }
                    else if (!DataInfoModel.Selected && SelectedDC.ContainsKey((string)GetBgdNo(DataInfoModel)))
                    {
                        SelectedDC.Remove((string)GetBgdNo(DataInfoModel));
                    }
                }
                else
                {
                    if (DataInfoModel.Selected && !SelectedDC.ContainsKey((string)GetCkbgdId(DataInfoModel)))
                    {
                        SelectedDC.Add((string)GetCkbgdId(DataInfoModel), DataInfoModel);
                    }
                    else if (!DataInfoModel.Selected && SelectedDC.ContainsKey((string)GetCkbgdId(DataInfoModel)))
                    {
                        SelectedDC.Remove((string)GetCkbgdId(DataInfoModel));
                    }
                }
            }
            // With every row checked and at least one row present, the select-all box is set; any
            // unchecked row clears it; an empty list leaves it as it was.
            if (CustomsDeclarationsCollection.Count(o => !o.Selected) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                this.IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(o => !o.Selected) > 0)
            {
                this.IsAllSelected = false;
            }
            // The summary for the current sWhere is recalculated in the background behind the wait
            // indicator.
            Task.Factory.StartNew(RunWithWaitIndicator);
        }

        /// <summary>
        /// The matching-documents view is refreshed only when a window titled "批量查看海关编码" is open
        /// and the new-edition option check passes; otherwise nothing happens.
        /// </summary>
        private static void EnsurePlatformReady()
        {
            if (Application.Current.Windows.Cast<Window>().Count(w => w.Title == "批量查看海关编码") > 0
                && IsMatchingDocumentsNewEdition(new ElraDor.Model.OptionXmlCommon()))
            {
                RefreshMatchingDocuments(new PlatformProcessing(), true);
            }
        }
    }
}
