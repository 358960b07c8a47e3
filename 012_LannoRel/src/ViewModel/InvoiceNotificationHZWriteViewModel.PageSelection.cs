/*
 * Loads one page of declarations on a background task and shows it in the view. Each routine shows
 * a wait indicator and gets a page from GetPageCollection using InputCollection, PageSize and
 * PageCurrent. It copies that page into DeclarationsCollection on the UI thread, selects the first
 * row, stores the returned count in NMax and then hides the indicator. The second routine also
 * sets every row's Selected flag, rebuilds SelectedDC and then calls ModifyViewData and
 * LoadSelectItem. On any exception the indicator is hidden and the error is logged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using Entities;
using ETRIMP_BusinessLogic;
using SeldaLix;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        #region 页面加载
       
        /// <summary>
        /// Has an empty body, so calling it does nothing.
        /// </summary>
        private void BeforeAddDeclarations()
        {
        }
        #endregion

        #region 暂无使用


             /// <summary>
        /// 分页并异步载入数据
        /// </summary>
        private void GetPageCollectionChecked()
        {
            // The load runs on a thread-pool task, and UI-bound properties are changed only
            // through the dispatcher.
            Task.Factory.StartNew(() =>
            {
                // BeginInvoke queues the change without waiting, so loading can start before the
                // indicator is shown.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                }));
                // The 80 ms pause gives the dispatcher time to render the indicator before the
                // blocking load.
                Thread.Sleep(80);
                try
                {
                int nMax = 0;
                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                // This result replaces the empty collection created on the line above.
                tempCollection = GetPageCollection(InputCollection(), PageSize, PageCurrent, out nMax);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Invoke blocks until the bound collection has been updated on the UI thread.
                    DataGridQuickUpdate.CopyCollection(this.DeclarationsCollection, tempCollection);
                    // On an empty page, SelectItem keeps its previous value.
                    if (DeclarationsCollection.Count > 0)
                    {
                        SelectItem = DeclarationsCollection.First();
                    }
                    this.NMax = nMax;
                }));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
                }
                catch (Exception ex)
                {
                    // Hides the indicator on failure so the view is not left waiting.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "InvoiceNotificationHZWriteViewModel.GetPageCollectionChecked-InvoiceNotificationHZ");
                }
            });
        }


           /// <summary>
        /// 分页并异步载入数据
        /// </summary>
        private void GetPageCollectionCheckedDC(bool blnSelectAll)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Unlike the first routine, Wait blocks until the indicator has been set.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    int nMax = 0;
                    ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                    tempCollection = GetPageCollection(InputCollection(), PageSize, PageCurrent, out nMax);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection(this.DeclarationsCollection, tempCollection);
                        if (DeclarationsCollection.Count > 0)
                        {
                            SelectItem = DeclarationsCollection.First();
                        }
                        this.NMax = nMax;
                    }));
                    // ToList takes a snapshot, and the Selected flags are then set from the
                    // background thread.
                    DeclarationsCollection.ToList().ForEach(p => p.Selected = blnSelectAll);
                    if (blnSelectAll)
                    {
                        // Keys are primary keys cast to string, and a duplicate key makes Add
                        // throw into the catch below. For example, a page of 20 rows with
                        // blnSelectAll true gives 20 entries.
                        SelectedDC.Clear();
                        foreach (var item in tempCollection)
                        {
                            SelectedDC.Add((string)item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    // Runs only after SelectedDC has been rebuilt.
                    ModifyViewData();

                    //设定主键值
                    LoadSelectItem();
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                    // Uses the same log tag as the first routine.
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "InvoiceNotificationHZWriteViewModel.GetPageCollectionChecked-InvoiceNotificationHZ");
                }
            });



            #endregion
        }
    }
}
