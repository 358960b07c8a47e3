/*
 * Both methods take the entries in SelectedDC and build a quoted, comma-separated key list from
 * them. They pass that list to _bizDataLogic.DeleteData for a header table and its _glxx table,
 * then run both returned statements together through one UserDefineExecute call on a new
 * background thread. All UI work (the wait mask WaitImg, message boxes, the success toast, the
 * refresh) is marshalled back through App.Current.Dispatcher because the worker thread cannot
 * touch WPF objects. doCreate validates inside the worker and targets the kp_yktdzd tables by
 * kp_yktdzd_id. doCreateByPage validates on the calling thread before any thread starts and
 * targets the kp_tzd tables by kp_tzd_no.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票通知单  创建视图模型
    /// </summary>
    public partial class InvoiceNotificationCreateViewModel : ObservableObject
    {
        /// <summary>
        /// 校验并生成发票通知单
        /// </summary>
        public void doCreate()
        {
            try
            {
                // Captured by the worker lambda; it collects the DeleteData statements so they can
                // be executed together in one UserDefineExecute call.
                List<string> list = new List<string>();
                StringBuilder str = new StringBuilder();//数据库

                // Validation, deletion and refresh all run on this thread, so the caller returns
                // as soon as Start is called.
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        StringBuilder strError = new StringBuilder();//错误信息

                        foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
                        {
                            // Single quotes in a key are doubled before the key is wrapped in
                            // quotes, e.g. keys A1 and O'B give 'A1','O''B', with a trailing comma
                            // that is removed further down.
                            str.Append($"'{item.Key.Replace("'", "''")}',");

                            // Only a ticked notice (kp_tzd) carries a state; the tab's own rows are
                            // detail rows (kp_tzd_glxx) of no notice yet, and pass.
                            var notice = item.Value as kp_tzd;
                            if (notice != null && notice.kp_state != "待开票")
                            {
                                strError.Append($"发票通知单{notice.kp_tzd_no}状态应为待开票\r\n");
                            }
                        }

                        //错误提示数量超过
                        if (strError.Length > 0)
                        {
                            // Invoke blocks the worker until the warning box is closed; in this
                            // branch nothing is deleted and the mask is never shown.
                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, strError.ToString(),
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Tip,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                            }));
                        }
                        else
                        {
                            // Waiting on the BeginInvoke operation makes this synchronous, so the
                            // mask is set before the blocking database work starts.
                            App.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                WaitImg = true;
                            })).Wait();

                            // The short pause gives the dispatcher a chance to render the mask
                            // before the database calls begin.
                            System.Threading.Thread.Sleep(80);

                            //删除旧的
                            list.Add(_bizDataLogic.DeleteData("kp_yktdzd", "kp_yktdzd_id", str.Remove(str.Length - 1, 1).ToString()));
                            list.Add(_bizDataLogic.DeleteData("kp_yktdzd_glxx", "kp_yktdzd_id", str.ToString()));

                            //执行删除
                            bool res = _bizDataLogic.UserDefineExecute(list);

                            if (res)
                            {
                                // The selection is emptied only on success; on failure SelectedDC
                                // keeps its entries, though the checkboxes and data are still
                                // refreshed below.
                                SelectedDC.Clear();
                                // A lower-right toast built and shown on the UI thread;
                                // IsEnableClick is false on it.
                                Action act = () =>
                                {
                                    ElraDor.WPFWindow.WinLowerRightMsg win = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                                    ElraDor.ViewModel.LowerRightMsgViewModel msgViewModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
                                    msgViewModel.Text = "操作成功";
                                    msgViewModel.Title = "提示";
                                    msgViewModel.ShowState = ElraDor.ViewModel.ShowState.Success;
                                    msgViewModel.IsEnableClick = false;
                                    win.DataContext = msgViewModel;
                                    win.Show();
                                };
                                App.Current.Dispatcher.Invoke(act);
                            }

                            // Runs whatever res was, so the mask is always removed once the
                            // execute returns without throwing.
                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = false;
                                this.ClearCheckBox();
                                this.QueryData();
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception anywhere in the worker only clears the mask and is logged;
                        // the user gets no message, and the selection and list stay as they were.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.WaitImg = false;
                        }));

                        CommonFunctions.WriteExceptionLog(ex, "InvoiceNotificationCreateViewModel-doCreate报错");
                    }
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                // This catch only covers creating and starting the thread, because the lambda body
                // runs later on the worker and has its own handler.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
            }
        }
        /// <summary>
        /// 生成发票通知单  仅根据已选择列表来生成
        /// </summary>
        public void doCreateByPage()
        {
            try
            {
                StringBuilder str = new StringBuilder();//数据库
                StringBuilder strError = new StringBuilder();//错误信息


                // Runs synchronously on the calling thread, so an invalid selection is rejected
                // before the mask appears or any thread starts.
                foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
                {
                    if ((item.Value as kp_tzd).kp_state != "待开票")
                    {
                        // The message names the dictionary key rather than a notice field, unlike
                        // the check in doCreate.
                        strError.Append($"发票通知单{item.Key}状态应为待开票\r\n");
                    }

                    
                }

                //错误提示数量超过
                if (strError.Length > 0)
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Invoke on the UI thread's own dispatcher runs the box directly; this
                        // overload passes only the text.
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, strError.ToString());
                    }));

                    // Returning here means no thread is created and nothing is deleted.
                    return;
                }




                // Both locals are captured by the lambda below and filled only on the worker
                // thread.
                List<string> list = new List<string>();
                string whereSql = string.Empty;
                Thread thread = new Thread(() =>
                {

                    try
                    {


                        App.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            WaitImg = true;
                        })).Wait();

                        System.Threading.Thread.Sleep(80);//让出主线程资源让遮罩生效

                        //格式化字符串A
                        foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
                        {
                            // Builds the same quoted list as doCreate, e.g. keys N1 and N2 give
                            // 'N1','N2', before trimming.
                            str.Append($"'{item.Key.Replace("'", "''")}',");
                        }

                        //去掉最后一个，
                        whereSql = str.ToString().TrimEnd(',');

                        //删除旧的
                        list.Add(_bizDataLogic.DeleteData("kp_tzd", "kp_tzd_no", whereSql));
                        // Both statements use the same whereSql and key column, so the notices and
                        // their _glxx rows are matched by the same kp_tzd_no values.
                        list.Add(_bizDataLogic.DeleteData("kp_tzd_glxx", "kp_tzd_no", whereSql));

                        // The success message is shown only when the execute reports success.
                        bool res = _bizDataLogic.UserDefineExecute(list);

                        // The action is always built but is dispatched only when res is true.
                        Action act = () =>
                        {
                            ElraDor.WPFWindow.WinLowerRightMsg win = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                            ElraDor.ViewModel.LowerRightMsgViewModel msgViewModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
                            msgViewModel.Text = "操作成功";
                            msgViewModel.Title = "提示";
                            msgViewModel.ShowState = ElraDor.ViewModel.ShowState.Success;
                            msgViewModel.IsEnableClick = false;
                            win.DataContext = msgViewModel;
                            win.Show();
                        };
                        if (res)
                        {
                            App.Current.Dispatcher.Invoke(act);
                        }

                        // Unlike doCreate, this path never calls SelectedDC.Clear itself; it
                        // relies on ClearCheckBox and QueryData, which run whatever res was.
                        Action act2 = () =>
                        {                         
                            //取消遮罩
                            this.WaitImg = false;
                            this.ClearCheckBox();
                            this.QueryData();
                        };
                        App.Current.Dispatcher.Invoke(act2);
                    }
                    catch (Exception ex)
                    {

                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.WaitImg = false;
                        }));

                        // The log tag is the same as the one in doCreate, so entries from the two
                        // methods are not told apart by their text.
                        CommonFunctions.WriteExceptionLog(ex, "InvoiceNotificationCreateViewModel-doCreate报错");
                    }
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                // A throw from the synchronous validation loop above also lands here, so it clears
                // the mask without logging or showing a message.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));

            }
        }
    }
}
