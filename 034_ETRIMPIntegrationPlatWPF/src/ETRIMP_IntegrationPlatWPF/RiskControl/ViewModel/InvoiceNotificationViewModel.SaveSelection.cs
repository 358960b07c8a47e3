/*
 * Runs three batch actions on the rows held in SelectedDC: Save, SaveSelected and CancelSelected.
 * Each starts a background task that joins the selected keys into a quoted, comma-separated list,
 * builds two SQL statements from named .sql templates and runs them in one _bizLogic call. UI
 * state is only touched through Application.Current.Dispatcher: WaitImg is raised before the
 * database work and lowered afterwards or in the catch, and the page collection is resplit by
 * SelectedDC on the UI thread. Save first refuses the whole batch when any selected kp_tzd carries
 * the status literal, and lists those numbers instead.
 */
using ElraDor.Interactivity;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using Entities.WM.RiskControlEntities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 提示单任务保存ViewModel
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            // The task's closure captures these, and they are built and read only on the worker
            // thread.
            List<string> sqllist = new List<string>();
            StringBuilder keys = new StringBuilder();
            Task T = new Task(() =>
            {
                try
                {
                    StringBuilder matched = new StringBuilder();
                    // Each key becomes a quoted item followed by a comma, so keys A and B give
                    // "A","B", before the trailing comma is removed. Every value is cast to
                    // kp_tzd, so every entry of SelectedDC must hold one.
                    foreach (var dc in SelectedDC)
                    {
                        keys.Append(string.Format("\"{0}\",", dc.Key));
                        if (((kp_tzd)dc.Value).status == "STATUS_VALUE")
                        {
                            matched.Append(string.Format("{0},", ((kp_tzd)dc.Value).kp_tzd_no));
                        }
                    }

                    // One matching row blocks the whole batch: the numbers are shown and no SQL
                    // runs.
                    if (matched.Length > 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => { MessageBox.Show(matched.ToString()); }));
                    }
                    else
                    {
                        // Waiting on the BeginInvoke operation blocks the worker until WaitImg is
                        // set on the UI thread. The worker then pauses 80 ms before the database
                        // work.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                        Thread.Sleep(80);
                        // 将最后的“,”去除
                        sqllist.Add(this._bizLogic.UserDefineSql("[check_task_notification_invoice.sql]", "bgd_no", keys.Remove(keys.Length - 1, 1).ToString()));
                        // Remove on the previous line changed keys in place, so this ToString gets
                        // the same trimmed list.
                        sqllist.Add(this._bizLogic.UserDefineSql("[check_task_notification_invoice2.sql]", "bgd_no", keys.ToString()));
                        // Both statements go in one call. Selection flags are cleared and the page
                        // resplit only on success, but WaitImg is lowered either way.
                        bool isSuccess = _bizLogic.UserDefineExecute(sqllist);
                        if (isSuccess)
                        {
                            ClearIsSelected(SelectedDC);
                            Application.Current.Dispatcher.Invoke(new Action(() => { ExoditedPageCollection.PageModelSplit(SelectedDC); }));
                        }

                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    }
                }
                catch (Exception ex)
                {
                    // Lowers the wait indicator so a failed batch does not leave the page busy.
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    ExceptionDeal(ex, "InvoiceNotificationViewModel.Save");
                }
            });
            T.Start();
        }

        private void SaveSelected()
        {
            List<string> sqllist = new List<string>();
            StringBuilder keys = new StringBuilder();
            string ids = "";
            Task T = new Task(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    foreach (var dc in SelectedDC)
                    {
                        keys.Append(string.Format("\"{0}\",", dc.Key));
                    }
                    // TrimEnd drops the trailing comma. Each item ends in a quote, so nothing else
                    // is cut.
                    ids = keys.ToString().TrimEnd(',');
                    sqllist.Add(this._bizLogic.UserDefineSql("[invoice_notification_a1.sql]", "ids", ids));
                    sqllist.Add(this._bizLogic.UserDefineSql("[invoice_notification_a2.sql]", "ids", ids));
                    // The returned flag is not read here, so the page is resplit whenever
                    // execution returns without an exception.
                    _bizLogic.UserDefineExecute(sqllist);
                    Application.Current.Dispatcher.Invoke(new Action(() => { ExoditedPageCollection.PageModelSplit(SelectedDC); }));
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    ExceptionDeal(ex, "InvoiceNotificationViewModel.Update");
                }
            });
            T.Start();
        }

        private void CancelSelected()
        {
            List<string> sqllist = new List<string>();
            StringBuilder keys = new StringBuilder();
            string ids = "";
            Task T = new Task(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    foreach (var dc in SelectedDC)
                    {
                        keys.Append(string.Format("\"{0}\",", dc.Key));
                    }
                    // Same key list as SaveSelected; only the two templates differ.
                    ids = keys.ToString().TrimEnd(',');
                    sqllist.Add(this._bizLogic.UserDefineSql("[invoice_notification_b1.sql]", "ids", ids));
                    sqllist.Add(this._bizLogic.UserDefineSql("[invoice_notification_b2.sql]", "ids", ids));
                    _bizLogic.UserDefineExecute(sqllist);
                    Application.Current.Dispatcher.Invoke(new Action(() => { ExoditedPageCollection.PageModelSplit(SelectedDC); }));
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    ExceptionDeal(ex, "InvoiceNotificationViewModel.Update");
                }
            });
            T.Start();
        }
    }
}
