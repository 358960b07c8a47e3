/*
 * Selects or deselects every row of the red-letter invoice notification list and rebuilds the
 * SelectedDC map to match. The work is queued to the WPF dispatcher as one action. It shows the
 * wait image, then sets each row's Selected flag to bl. When bl is true it re-runs the first-page
 * query and records each result by primary key; otherwise it empties SelectedDC. The wait image is
 * hidden on both the normal path and the exception path.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Entities;
using System.Windows.Controls;
using ElraDor;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Windows;
using CylaVio;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票通知单查询（到处红字发票通知单）
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="type"></param>
        /// <param name="bl"></param>
        public void WindowFocus_AppBizLogic(string type, bool bl)
        {
            // Built as a delegate so the whole sequence is queued through the dispatcher at the
            // end, not run inline by the caller.
            System.Action cc = () =>
            {
                try
                {
                    // Waits on the operation so WaitImg is raised before the selection and query
                    // work starts.
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            this.WaitImg = true;
                        })).Wait();
                    System.Threading.Thread.Sleep(80);
                    // Iterates a snapshot list, so Selected is set on each row present at this
                    // moment.
                    var cols = DeclarationsCollection.ToList();//修正第二次查询都为选中时，新增的第一条未选中的问题
                    cols.ForEach(p => { p.Selected = bl; });
                    //更改查询model
                    ObservableCollection<Entities.ParentClass> coll = new ObservableCollection<Entities.ParentClass>();
                    if (bl)
                    {
                        int NCount;
                        // Queries page 1 with NMax rows using the current input filters; NCount
                        // receives a value but is not used here.
                        coll = QueryPageCollection(InputCollection(), NMax, 1, out NCount);
                        // Cleared first so SelectedDC ends up holding exactly the rows returned by
                        // this query.
                        SelectedDC.Clear();
                        //加上这行代码的原因是为了第二次新增时，把之前选中的保存到SelectedDC而不会被这里的方法影响。
                        //列表有选中项的情况下，查询后，表头回到第一页，取消选中项指的是当前页的选中项，把之前选中的要重新保存。
                        foreach (var item in coll)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        this.WaitImg = false;
                    }));

                }
                catch (Exception ex)
                {
                    // Resets WaitImg so the wait image does not stay on after a failure; the
                    // exception is logged and not rethrown.
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                    CommonFunctions.WriteExceptionLog(ex, "方法InvoiceNotificationHZQueryViewModel.WindowFocus_AppBizLogic()->");
                }
            };
            //因为方法中的MessageBox.Show方法会卡住线程，导致等待图片死机，所以在这里处理
            Application.Current.Dispatcher.BeginInvoke(cc);
        }
    }
}
