/*
 * Loads one page of invoice notification records into the bound collection in one of two ways.
 * QueryData runs the whole load on the UI dispatcher, while DataPagerButtonEvent runs it on a new
 * background thread and marshals only the collection copy and the wait-indicator changes back.
 * Both paths show WaitImg and call QueryExecutePage with InputCollection, PageSize and
 * PageCurrent. Both then copy the results into DeclarationsCollection, rebuild SelectedDC from
 * isChecked, and call ModifyViewData and then RefreshSelectAll. Two text handlers strip listed
 * characters from filter text, wrap it in ^ and $, and store it in static fields of
 * InvoiceDataFact.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Entities;
using ETRIMP_BusinessLogic;
using LannoRel.ViewModel;
using SeldaLix;
using ElraDor.Model;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using System.Text;
using ETRIMP_Common;
using Entities.WM;
using ElraDor.Helper;



namespace LannoRel.ViewModel
{
    /// <summary>
    /// 风险管控-》通知书-》暂存-》查询
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {

        #region 查询方式

        /// <summary>
        /// 加载数据
        /// </summary>
        public void QueryData()
        {
            try
            {
 
                // Invoke is synchronous, so WaitImg is set before the query delegate below is
                // queued.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                        new Action(delegate
                        {
                            WaitImg = true;
                        }));

            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                 new Action(delegate
                 {

                     // Everything in this delegate, including this sleep and the query, runs on
                     // the dispatcher thread.
                     Thread.Sleep(80);


                     int nMax = 0;
                     ObservableCollection<Entities.ParentClass> tempCollection = new ObservableCollection<Entities.ParentClass>();
                     // The empty collection created above is replaced by the query result, and
                     // nMax receives the count reported through the out parameter.
                     tempCollection = this.QueryExecutePage(this.InputCollection(), this.PageSize, this.PageCurrent, out nMax);


                     Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                         new Action(delegate
                         {
                             // NMax and SelectItem are updated only in this path, not in the
                             // paging path.
                             NMax = nMax;
                             DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, tempCollection);
                             if (DeclarationsCollection.Count > 0)
                             {
                                 // An empty page leaves SelectItem as it was.
                                 SelectItem = DeclarationsCollection.First();
                             }
                             
                         }));

                     List<Entities.ParentClass> real_data = DeclarationsCollection.ToList();
                     // Every displayed row is unmarked here regardless of isChecked, while
                     // SelectedDC below may still be filled with every row of the page.
                     real_data.ForEach(p => p.Selected = false);
                     if (isChecked)
                     {
                         // SelectedDC is cleared first, so afterwards it holds only the current
                         // page's rows, keyed by their primary key values.
                         SelectedDC.Clear();

                         foreach (ParentClass item in tempCollection)
                         {
                             SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                         }
                     }
                     else
                     {
                         SelectedDC.Clear();
                     }





                     // Both calls run after SelectedDC has been rebuilt, so they see the new
                     // page's selection state.
                     this.ModifyViewData();

                     this.RefreshSelectAll();


                     Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                         new Action(delegate
                         {
                             WaitImg = false;
                         }));
                 }));
 
            }
            catch (Exception ex)
            {
                // A failure anywhere in the load still hides the wait indicator before the
                // exception is logged under the 0201 title.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                         new Action(delegate
                         {
                             WaitImg = false;
                         }));
               
                CommonFunctions.WriteExceptionLog(ex, CommonFunctions.GetResourceString("Error.AlertTitle.0201") + ":" + ex.Message);
            }
            

        }
        #endregion



        /// <summary>
        /// 选择回调委托方法
        /// </summary>
        /// <param name="p"></param>
        private void ModifyData(ParentClass p)
        {
            // Sets the row's Selected flag from the shared isChecked flag.
            p.Selected = isChecked;
        }




        #region 分页事件查询

        private void DataPagerButtonEvent()
        {

                // The worker thread keeps the UI responsive while the page query runs.
                Thread executeThread = new Thread(() =>
                {
                    try
                    {
                        // Wait blocks the worker until the dispatcher has actually shown the
                        // indicator.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(delegate
                            {
                                WaitImg = true;
                            })).Wait();

                        Thread.Sleep(80);
                        int nMax = 0;
                        ObservableCollection<Entities.ParentClass> tempCollection = new ObservableCollection<Entities.ParentClass>();
                        // The query itself runs on the worker thread, reading PageSize and
                        // PageCurrent from there.
                        tempCollection = this.QueryExecutePage(this.InputCollection(), this.PageSize, this.PageCurrent, out nMax);

                        Application.Current.Dispatcher.Invoke(
                            new Action(delegate
                            {
                                // Only the collection copy is marshalled to the UI thread.
                                DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, tempCollection);
                            }));


                        List<Entities.ParentClass> real_data = DeclarationsCollection.ToList();
                        // Unlike QueryData, rows here take isChecked, so the row flags match
                        // SelectedDC.
                        real_data.ForEach(p => p.Selected = isChecked);
                        if (isChecked)
                        {
                            SelectedDC.Clear();
                   
                            foreach (ParentClass item in tempCollection)
                            {
                                SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                            }
                        }
                        else
                        {
                            SelectedDC.Clear();
                        }




                        this.ModifyViewData();
                        this.RefreshSelectAll();
                        Application.Current.Dispatcher.Invoke(
                             new Action(delegate
                             {
                                 WaitImg = false;
                             }));
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Dispatcher.Invoke(
                                 new Action(delegate
                                 {
                                     WaitImg = false;
                                 }));
                        // Errors are logged under the 0204 title, which separates paging failures
                        // from QueryData failures.
                        CommonFunctions.WriteExceptionLog(ex, CommonFunctions.GetResourceString("Error.AlertTitle.0204") + ":" + ex.Message);

                    }
                });
                executeThread.Start();

        }

        #endregion



        #region CheckBox选择的数据




        //查询条件-对方公司名称
        private void DuifangCompanyTextChanging(object obj)
        {
            // The cast throws for a non-string argument, and a null string throws when the loop
            // below enumerates it.
            string str = (string)obj;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"^");
            // Each character found in InvalidChars.ListInvalidChars is dropped. For example, "AB"
            // with no listed characters becomes "^AB$", and empty input becomes "^$".
            foreach (char c in str)
            {
                if (!InvalidChars.ListInvalidChars.Contains(c))
                    sb.Append(c.ToString());
            }
            sb.Append(@"$");

            // The result goes into a static field of InvoiceDataFact rather than onto this view
            // model, so it is shared state used by the query logic.
            BiogLogic.InvoiceDataLogic.InvoiceDataFact.curr_duifang_name_like = sb.ToString();


        }

        //查询条件-购货人区域
        private void KhqyTextChanging(object obj)
        {
            string str = (string)obj;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"^");
            foreach (char c in str)
            {
                if (!InvalidChars.ListInvalidChars.Contains(c))
                    sb.Append(c.ToString());
            }
            sb.Append(@"$");

            // Same anchoring and filtering as the company-name handler, stored in the shared
            // region field.
            BiogLogic.InvoiceDataLogic.InvoiceDataFact.curr_khqy_like = sb.ToString();


        }


        #endregion

    }
}
