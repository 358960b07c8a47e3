/*
 * Handles two user actions for the detail-collecting view model: tab switches and revoking a
 * selected record. On a tab change, the view model behind the chosen tab is created the first time
 * that tab is shown. Revoke checks the selected row and state, then runs the numbering work on a
 * background task. It reports progress through WaitImg on the UI dispatcher and reloads
 * DeclarationsCollection when done. BadOperation is the shared failure path that clears the busy
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DetailEntities.WM;
using MahApps.Metro.Controls;
using System.Windows;
using DetailEntities;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 切换TabControl刷新界面
        /// </summary>
        /// <param name="e">ExCommandParameter参数</param>
        private void ExCutSelectionChanged(ExCommandParameter e)
        {
            TabControl tc = e.Sender as TabControl;
            var obj = (e.EventArgs as SelectionChangedEventArgs).Source;
            // SelectionChanged is a routed event that also bubbles up from nested selectors such
            // as lists or combo boxes, so only events raised by a TabControl itself are handled.
            if (obj.GetType() == typeof(TabControl))
            {
                if (tc == null)
                {
                    return;
                }
                // The content's ToString() text is matched against full type names, and only these
                // two tabs have lazily built view models.
                switch (tc.SelectedContent.ToString())
                {
                    case "ETRIMP_DetailCollectingApp.TaxableServicesTabControl":
                        // A view model that already exists is kept, so its state survives
                        // switching away and back.
                        if (TaxableServicesViewModel == null)
                        {
                            TaxableServicesViewModel = new TaxableServicesViewModel();
                            return;
                        }
                        break;
                    case "ETRIMP_DetailCollectingApp.DBTSTabControl":
                        if (DBTSViewModel == null)
                        {
                            DBTSViewModel = new DBTSViewModel();
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 撤回明细单号
        /// </summary>
        private void ExCutRevokeBtn()
        {
            try
            {
                // Revoke needs a selected row with a non-empty ColumnDate and at least one loaded
                // declaration.
                if ((ImportanceCommanCollectionItem == null) || string.IsNullOrEmpty(ImportanceCommanCollectionItem.ColumnDate) || (DeclarationsCollection.Count == 0))
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择一条数据", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                    return;
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.普通报关 && "完成" == ImportanceCommanCollectionItem.ColumnState)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "仅有外贸总署可以进行撤回操作", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                    return;
                }
                if ("完成" == ImportanceCommanCollectionItem.ColumnState)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "当前状态已经完成", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                }
                else
                {
                    // The work runs off the UI thread, so every WaitImg or collection change below
                    // goes through the dispatcher. Exceptions thrown inside the task never reach
                    // the outer catch, because the task is not awaited.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = true;
                            }));
                            // The task waits 80 ms after WaitImg is set to true and before the
                            // numbering work starts.
                            Thread.Sleep(80);
                            // The same system-type test used in validation picks which numbering
                            // routine runs.
                            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.普通报关)
                            {
                                SCNOSort();
                            }
                            else
                            {
                                WMNOSort();
                            }
                            ClearCheckBox();

                            // The busy flag is cleared, and the list is emptied and rebuilt with
                            // the current IsDeclare filter.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                DeclarationsCollection.Clear();
                                GetDacalreList(IsDeclare);
                            }));
                        }
                        catch (Exception ex)
                        {
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "撤回明细单号出现异常！");
                            // BadOperation is invoked on the UI thread, so WaitImg is reset there
                            // even after a failure.
                            Application.Current.Dispatcher.Invoke(new Action(BadOperation));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "撤回明细单号出现异常！");
            }
        }

        /// <summary>
        /// 异常情况提示方法
        /// </summary>
        private void BadOperation()
        {
            // WaitImg is cleared first, so the busy state ends whether or not the message box is
            // dismissed.
            WaitImg = false;
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "点击撤单异常，请联系管理员！", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
        }
    }
}
