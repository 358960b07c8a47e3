/*
 * Loads one page of declarations from InputCollection through CallGetPageCollection, copies it
 * into the bound DeclarationsCollection, selects the first row and publishes the out count as
 * NMax. SearchClick runs the same paging inside a busy indicator (WaitImg), then sets every shown
 * row's Selected flag and rebuilds SelectedDC before calling ModifyViewData and
 * CallRefreshSelectedItems. Collection and property updates go through
 * Application.Current.Dispatcher, while the page query runs on the calling thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using ETRIMP_Common;
using Entities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 通知书新增
    /// </summary>
    public partial class InvoiceNotificationCreateViewModel : ElraDor.Helper.ObservableObject
    {
        #region 分页方法
        /// <summary>
        /// 默认分页 
        /// </summary>
        public void GetDeclarationsCollection()
        {
            int nMax = 0;
            ObservableCollection<ParentClass> tempCollection = CallGetPageCollection(InputCollection(), PageSize, PageCurrent, out nMax);
            // DeclarationsCollection is updated in place rather than replaced, so views bound to
            // it keep the same instance.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
                // An empty page leaves SelectItem unchanged.
                if (DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection.First();
                }
                NMax = nMax;
            }));
        }
        #endregion

        #region 一次查询按钮
        /// <summary>
        /// 一次查询
        /// </summary>
        public void SearchClick(bool isSelected)
        {
            try
            {
                var m_Object = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.WaitImg = true;

                }));
                // Blocks until the dispatcher has applied WaitImg = true, so the indicator is set
                // before the query begins.
                m_Object.Wait();
                Thread.Sleep(80);

                #region 分页
                int count = 0;
                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                tempCollection = CallGetPageCollection(InputCollection(), PageSize, PageCurrent, out count);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
                    if (DeclarationsCollection.Count > 0)
                    {
                        SelectItem = DeclarationsCollection.First();
                    }
                    NMax = count;
                }));
                #endregion

                // Applies the checkbox state to every row on the current page only.
                DeclarationsCollection.ToList().ForEach(p => p.Selected = isSelected);
                if (isSelected)
                {
                    // Only the rows of the fetched page go into SelectedDC, each keyed by its
                    // primary key cast to string.
                    SelectedDC.Clear();
                    foreach (ParentClass p in tempCollection)
                    {
                        SelectedDC.Add((string)p.GetPrimaryKeyValue(), p);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }

                #region 界面数据变化
                ModifyViewData();
                #endregion

                CallRefreshSelectedItems();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                // The busy indicator is also cleared on failure, so the view does not stay in the
                // waiting state.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
                CommonFunctions.WriteExceptionLog(ex, "查询全部数据");
            }
        }
        #endregion
    }
}
