/*
 * Drives the feedback review grid on two tabs: tab 1 shows ColumnsQksmData and tab 2 shows
 * ColumnsQksmDataqk2. SelectedDC is the shared selection store, keyed by FK_ID. The select-all,
 * sync and state-check methods keep it in step with each row's IsSelected flag and with
 * IsAllSelected. QueryFeedbackData loads the list, numbers the rows and selects the first one,
 * toggling WaitImg around the read through the dispatcher. InsertQksmData passes the current
 * selection, text and tab to a submit dialog. QksmDataSql builds a text from two lookups and
 * returns an empty string whenever a lookup yields nothing usable.
 */
using DetailEntities.SC;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 反馈审核界面ViewModel
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        #region 全选模拟Click事件:全选并于DataGrid绑定/出色化全选按钮虚位状态
        /// <summary>
        /// 全选模拟Click事件:全选并于DataGrid绑定/出色化全选按钮虚位状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethod(bool bl)
        {
            // allSelect carries the requested state to the per-row handlers passed to ForEach
            // below.
            SelectAllClosure allSelect = new SelectAllClosure();
            allSelect.isSelected = bl;
            try
            {
                // The selection is always rebuilt from scratch, so deselecting all leaves
                // SelectedDC empty. A repeated FK_ID makes Add throw; the catch then logs the
                // error and the ForEach over the rows is skipped.
                SelectedDC.Clear();
                if (TabSelectedIndex == 1)
                {
                    if (allSelect.isSelected)
                    {
                        foreach (shyd_fk candidate in ColumnsQksmData)
                        {
                            SelectedDC.Add(candidate.FK_ID, candidate);
                        }
                    }
                    // ToList takes a snapshot, and each row is handed to a method of allSelect.
                    // This runs whether bl is true or false.
                    ColumnsQksmData.ToList().ForEach(allSelect.YM0qB6qU5lw);
                }
                else if (TabSelectedIndex == 2)
                {
                    if (allSelect.isSelected)
                    {
                        foreach (shyd_fk candidate in ColumnsQksmDataqk2)
                        {
                            SelectedDC.Add(candidate.FK_ID, candidate);
                        }
                    }
                    ColumnsQksmDataqk2.ToList().ForEach(allSelect.qSRqBq4Bc7P);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion
        #region 判断全选按钮虚位状态
        /// <summary>
        /// 判断全选按钮虚位状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JudgeAllSelectedState()
        {
            // Tab 1 example: if wuWSxBealq matches no rows and the list has 3 rows, IsAllSelected
            // becomes true. If bKaSH1ZuSl matches any row, it becomes false. An empty list fails
            // both tests and leaves IsAllSelected unchanged. Tabs other than 1 and 2 change
            // nothing.
            if (TabSelectedIndex == 1)
            {
                if (ColumnsQksmData.Count(wuWSxBealq) == 0 && ColumnsQksmData.Count > 0)
                {
                    IsAllSelected = true;
                }
                else if (ColumnsQksmData.Count(bKaSH1ZuSl) > 0)
                {
                    IsAllSelected = false;
                }
            }
            else if (TabSelectedIndex == 2)
            {
                if (ColumnsQksmDataqk2.Count(eroSCGbltN) == 0 && ColumnsQksmDataqk2.Count > 0)
                {
                    IsAllSelected = true;
                }
                else if (ColumnsQksmDataqk2.Count(xL2SwpTr0T) > 0)
                {
                    IsAllSelected = false;
                }
            }
        }
        #endregion
        #region 更新ShowList
        /// <summary>
        /// 更新ShowList
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedCollection()
        {
            // Updates SelectedDC from the IsSelected flags of the current tab only. A selected row
            // is added or refreshed and an unselected row is removed. Entries whose FK_ID is not
            // in the visible list are kept. Any exception is swallowed, so a failure part-way
            // leaves the dictionary partly updated.
            try
            {
                if (TabSelectedIndex == 1)
                {
                    if (ColumnsQksmData.Count > 0)
                    {
                        foreach (shyd_fk candidate in ColumnsQksmData)
                        {
                            bool exists = SelectedDC.Keys.Contains(candidate.FK_ID);
                            if (exists)
                            {
                                if (candidate.IsSelected)
                                {
                                    SelectedDC[candidate.FK_ID] = candidate;
                                }
                                else
                                {
                                    SelectedDC.Remove(candidate.FK_ID);
                                }
                            }
                            else if (candidate.IsSelected)
                            {
                                SelectedDC.Add(candidate.FK_ID, candidate);
                            }
                        }
                    }
                }
                else if (TabSelectedIndex == 2 && ColumnsQksmDataqk2.Count > 0)
                {
                    foreach (shyd_fk candidate in ColumnsQksmDataqk2)
                    {
                        bool exists = SelectedDC.Keys.Contains(candidate.FK_ID);
                        if (exists)
                        {
                            if (candidate.IsSelected)
                            {
                                SelectedDC[candidate.FK_ID] = candidate;
                            }
                            else
                            {
                                SelectedDC.Remove(candidate.FK_ID);
                            }
                        }
                        else if (candidate.IsSelected)
                        {
                            SelectedDC.Add(candidate.FK_ID, candidate);
                        }
                    }
                }
            }
            catch
            {

            }
        }
        #endregion
        #region 查询审核反馈数据
        /// <summary>
        /// 查询审核反馈数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueryFeedbackData()
        {
            // The steps run in a fixed order: the wait image is shown, the list is read,
            // ShowFeedbackList runs on the UI thread, the rows are numbered, the first row is
            // selected, and the wait image is hidden.
            ShowFeedbackListClosure loader = new ShowFeedbackListClosure();
            loader.viewModel = this;
            // Wait blocks until the dispatcher has run ShowWaitImage, so WaitImg is true before
            // the read starts. The 80 ms pause follows before the read.
            Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage), new object[0]).Wait();
            Thread.Sleep(80);
            loader.feedbackList = LICSzjNSqt.ReadSCAuditingFeedbackDataList<shyd_fk>();
            // Invoke is synchronous, so ShowFeedbackList has finished on the UI thread before the
            // code below reads shfkList.
            Application.Current.Dispatcher.Invoke(new Action(loader.ShowFeedbackList), new object[0]);

            // RowNum starts at 1; for three rows the values are 1, 2 and 3.
            int rowNum = 0;
            foreach (shyd_fk candidate in shfkList)
            {
                rowNum++;
                candidate.RowNum = rowNum;
            }

            // The first row becomes both the selected item and Information, and allFeedbackList
            // points to the same list. With an empty list, all three keep their previous values.
            if (shfkList != null && shfkList.Count != 0)
            {
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
                allFeedbackList = shfkList;
            }
            if (shfkList != null)
            {
                // Publishes the row count, including zero, to IntegrationPlatViewModel.instance.
                IntegrationPlatViewModel.instance.TaskMessageSum = shfkList.Count;
            }
            Application.Current.Dispatcher.Invoke(new Action(HideWaitImage), new object[0]);
        }

        /// <summary>
        /// 显示等待图标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWaitImage()
        {
            WaitImg = true;
        }

        /// <summary>
        /// 隐藏等待图标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HideWaitImage()
        {
            WaitImg = false;
        }
        #endregion
        #region 录入反馈情况说明
        /// <summary>
        /// 录入反馈情况说明
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertQksmData()
        {
            // The selection, the text and the tab index are set on the dialog's view model before
            // LoadData runs. ShowDialog then blocks until the window closes, and the window is
            // owned by the main window.
            WinSubmit winSubmit = new WinSubmit();
            winSubmit.Owner = Application.Current.MainWindow;
            ((WinSubmitViewModel)winSubmit.DataContext).SelectedDC = SelectedDC;
            ((WinSubmitViewModel)winSubmit.DataContext).QksmText = QksmText;
            ((WinSubmitViewModel)winSubmit.DataContext).TabSelectIndex = TabSelectedIndex;
            ((WinSubmitViewModel)winSubmit.DataContext).LoadData();
            winSubmit.ShowDialog();
        }
        #endregion
        #region 根据反馈信息查询反馈情况
        /// <summary>
        /// 根据反馈信息查询反馈情况
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string QksmDataSql(shyd_fk FK)
        {
            // Returns "" unless the first lookup is non-null and its first table has exactly one
            // row.
            DataSet spData = (DataSet)LICSzjNSqt.ReadSCFeedbackSpData(FK.CODE_ID, FK.SP_ID);
            if (spData == null)
            {
                return "";
            }
            if (spData.Tables[0].Rows.Count != 1)
            {
                return "";
            }
            // The existing SBER is kept. It is filled from the single row only when it is null or
            // empty, so this call can modify the FK argument.
            if (string.IsNullOrEmpty(FK.SBER))
            {
                FK.SBER = spData.Tables[0].Rows[0]["）\n"].ToString();
            }
            // The second lookup is keyed by a value from that same single row together with
            // CODE_ID. A null result or zero rows returns "".
            DataSet qksmData = (DataSet)LICSzjNSqt.ReadSCFeedbackQksmData(spData.Tables[0].Rows[0]["'），已上报金额（"].ToString(), FK.CODE_ID);
            if (qksmData == null)
            {
                return "";
            }
            if (qksmData.Tables[0].Rows.Count <= 0)
            {
                return "";
            }

            // Concatenates the current time, FK's ID, SP_ID, SBER and CODE_ID, QksmText, and the
            // lookup value in a fixed order.
            StringBuilder sql = new StringBuilder();
            sql.Append("case");
            sql.Append("((申报内容='" + DateTime.Now + "', SPNR='");
            sql.Append("$'" + FK.ID + "', SPNR='");
            sql.Append("$'" + FK.SP_ID + "', SPNR='");
            sql.Append("$'" + FK.SBER + "', SPNR='");
            sql.Append("$'" + FK.CODE_ID + "', SPNR='");
            sql.Append("-上报金额）");
            sql.Append("');");
            sql.Append("$'" + QksmText.Replace("$'", "-") + "', SPNR='");
            sql.Append("$'" + spData.Tables[0].Rows[0]["'），已上报金额（"].ToString() + "$'");
            sql.Append(" AND APP_ID='");
            return sql.ToString();
        }
        #endregion
        #region DataGrid数据更新命令
        /// <summary>
        /// DataGrid数据更新命令
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Every read of the property returns a new command that wraps M59SWYq7MR.
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(M59SWYq7MR));
            }
        } 
        #endregion
    }
}
