/*
 * Handles select-all/deselect-all and grid refresh for this view model. IfAllSelectMethod runs on
 * a new thread: it shows the wait indicator through the dispatcher, flags the rows of the active
 * tab, rebuilds selectedRows, then hides the indicator. SelectProNew runs on the UI thread and
 * copies new results into the collection chosen by SelectTag, either FPLBA or FPLBG.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Entities;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进口进料加工账册
    /// </summary>
    public partial class JhfplViewModel : ObservableObject
    {
        /// <summary>
        /// 全选/取消全选
        /// </summary>
        /// <param name="isSelected"></param>
        public void IfAllSelectMethod(bool isSelected)
        {
            Thread thread = new Thread(new ThreadStart(() =>
            {
                Action action = delegate
                {
                    WaitImg = true;
                };
                // The worker blocks on the dispatcher operation, so WaitImg is already true before
                // any row is changed.
                App.Current.Dispatcher.BeginInvoke(action).Wait();
                Thread.Sleep(80);
                try
                {

                // Only the FPLBA and FPLBG tabs have their visible rows flagged; any other tab
                // leaves rows untouched but still rebuilds selectedRows.
                if (SelectTag.ToString() == FplType.FPLBA.ToString())
                {
                    List<ParentClass> list = DeclarationsCollection.ToList();
                    list.ForEach(p => { p.Selected = isSelected; });
                }
                else if (SelectTag.ToString() == FplType.FPLBG.ToString())
                {
                    List<ParentClass> list = RealAllocationFeedBackCollection.ToList();
                    list.ForEach(p => p.Selected = isSelected);
                }

                ObservableCollection<ParentClass> pc = new ObservableCollection<ParentClass>();
                if (isSelected)
                {
                    int recordCount;
                    // Rows come from ToQuery over InputCollection rather than from the visible
                    // grid. Each row is keyed in selectedRows by its primary key value as a
                    // string.
                    pc = ToQuery(InputCollection(), NMax, 1, out recordCount);
                    selectedRows.Clear();
                    foreach (ParentClass item in pc)
                        selectedRows.Add(item.GetPrimaryKeyValue().ToString(), item);
                }
                else
                {
                    selectedRows.Clear();
                }

                }
                catch (Exception e)
                {
                    // Failures are reported through Alert instead of leaving the thread, and the
                    // finally block still hides the indicator.
                    Alert(e, "IfAllSelectMethod");
                }
                finally
                {
                // Invoke waits for the UI thread, so WaitImg is false again before the thread
                // ends, even after an error.
                App.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
            }));
            thread.Start();
        }


        /// <summary>
        /// 刷新表格数据
        /// </summary>
        /// <param name="tempCollection"></param>
        /// <param name="nMax"></param>
        public void SelectProNew(ObservableCollection<ParentClass> tempCollection, int nMax)
        {
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
                    // First() throws on an empty sequence, so the first row is selected only when
                    // rows exist.
                    if (DeclarationsCollection.Count > 0)
                        SelectItem = DeclarationsCollection.First();
                }
                else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                {
                    DataGridQuickUpdate.CopyCollection(RealAllocationFeedBackCollection, tempCollection);
                    if (RealAllocationFeedBackCollection.Count > 0)
                        SelectItemFeedBack = RealAllocationFeedBackCollection.First();
                }
                // NMax is updated whatever the tag, including tags that match neither tab.
                NMax = nMax;
            }));
        }
    }
}
