/*
 * Loads pending feedback records, works out each one's ratio and amount adjustments, and lets the
 * user confirm them before the results are written back as SQL updates. The constructor starts
 * SelectData on a background task. SelectData queries through BizLogic, joins the results and adds
 * one FeedBackFlagEntity per record to FeedBackEntity on the UI dispatcher. ConfirmCommand runs
 * ReplyBalance, which shows the progress bar and hands CalFplData to another task. CalFplData
 * sends one UPDATE per entity, chosen by its XfFlag, in two batches, shows a lower-right message
 * and refreshes the shared PIMVerificationViewModel instance. CancelCommand will not close the
 * window while that progress bar is visible.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using TalviFen;
using DalraRex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DalraRex.ViewModel
{
    public class ConfirmFlagViewModel : ObservableObject
    {
        /// <summary>
        /// Every query and update in this view model goes through this one BizLogic, created in the
        /// constructor.
        /// </summary>
        BizLogic bizLogic = null;
        private ObservableCollection<FeedBackFlagEntity> feedBackEntity;
        private Visibility progressBarVisibility;
        private bool waitImg;
        /// <summary>
        /// Set from outside; it chooses the summary CalFplData shows. With 1 the message gives
        /// processed and wrong counts, and with 2 it gives total, fed back and not fed back. Any
        /// other value shows no message and does not close the window.
        /// </summary>
        public int FeedBackint = 0;
        private int fkCountCh;
        private string sb_ymCh;

        /// <summary>
        /// 余货平衡询问反馈字段
        /// </summary>
        public ObservableCollection<FeedBackFlagEntity> FeedBackEntity
        {
            get { return feedBackEntity; }
            set { feedBackEntity = value; this.RaisePropertyChanged("FeedBackEntity"); }
        }
        /// <summary>
        /// 等待动画显示
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 用于标记按钮中动画的对勾的显示，如果为false，则显示，表示结束
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set { waitImg = value; this.RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// Read only by the FeedBackint 2 message, as the total count of records.
        /// </summary>
        public int fkCount
        {
            get { return fkCountCh; }
            set { fkCountCh = value; this.RaisePropertyChanged("fkCount"); }
        }
        public string sb_ym
        {
            get { return sb_ymCh; }
            set { sb_ymCh = value; this.RaisePropertyChanged("sb_ym"); }
        }

        /// <summary>The feedback file the confirmation is for (set by the read-in).</summary>
        public string FileName { get; set; }

        private Visibility fkTextVisibility;

        public Visibility FkTextVisibility
        {
            get { return fkTextVisibility; }
            set { fkTextVisibility = value; this.RaisePropertyChanged("FkTextVisibility"); }
        }


        public ConfirmFlagViewModel()
        {
            bizLogic = new BizLogic();
            FeedBackEntity = new ObservableCollection<FeedBackFlagEntity>();

            ProgressBarVisibility = Visibility.Collapsed;
            sb_ymCh = string.Empty;
            FkTextVisibility = Visibility.Collapsed;

            // SelectData runs off the UI thread, so the constructor returns with an empty list and
            // rows appear as the dispatcher adds them.
            Task.Factory.StartNew(() => { SelectData(); });
        }


        public void CalFplData(Window window)
        {
            try
            {
                List<string> Sqllist = new List<string>();
                List<string> Sqllist1 = new List<string>();

                //成功失败行
                int XfCount = 0;
                int BfCount = 0;


                // Entities with XfFlag set get a status update on wlyj that also increments fh_cs.
                // The rest write their edited counts, with ssfpl as bfyy, into wlyj_ckwhz. Both
                // are keyed by hgdjc_no, and text values pass through SqlText first.
                foreach (var fz in FeedBackEntity)
                {
                    if (fz.XfFlag)
                    {
                        string str = "UPDATE wlyj SET cl_zt = '1', fh_zt = '1', fh_cs = fh_cs + 1, wlyj_type = '1' WHERE hgdjc_no='" + SqlText(fz.hgdjc_no) + "'";
                        Sqllist.Add(str);
                    }
                    else
                    {
                        string str1 = "UPDATE wlyj_ckwhz SET i_cnt = " + fz.i_cnt + ", fz = " + fz.fz + ", e_cnt = " + fz.e_cnt + ", fm = " + fz.fm + ", bfyy = '" + SqlText(fz.ssfpl) + "' WHERE hgdjc_no='" + SqlText(fz.hgdjc_no) + "'";
                        Sqllist1.Add(str1);
                    }
                }

                // Each batch is sent only when it has statements, so an empty batch leaves its
                // count at 0 for the message.
                if (Sqllist.Count > 0)
                {
                    XfCount = bizLogic.ExecuteNonQueryDataList(Sqllist);
                }
                if (Sqllist1.Count > 0)
                {
                    BfCount = bizLogic.ExecuteNonQueryDataList(Sqllist1);
                }

                /////反馈消息提示
                if (FeedBackint == 1)
                {
                    // CalFplData runs on a background task, so closing the window and showing the
                    // message must be marshalled to the UI thread with Invoke.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //执行完毕关闭窗口
                        window.Close();
                        WinLowerRightMsg WinLowerRight = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                        vm.Text = "余货平衡询问反馈";
                        vm.Title = "反馈成功";
                        vm.ExplainText = string.Format("成功处理 {0} 条余货平衡询问，有 {1} 条反馈的平衡余货数量有误。", XfCount, BfCount);
                        vm.ShowState = ShowState.任务执行成功;
                        vm.IsEnableClick = false;
                        WinLowerRight.DataContext = vm;
                        WinLowerRight.Show();
                        PIMVerificationViewModel.instance.ClearCheckBox();
                        PIMVerificationViewModel.instance.IfAllJlfkSelectMethod(false);
                    }));
                }
                else if (FeedBackint == 2)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //执行完毕关闭窗口  
                        window.Close();
                        WinLowerRightMsg WinLowerRight = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                        vm.Text = "余货平衡询问反馈";
                        vm.Title = "反馈成功";
                        vm.ExplainText = string.Format("共 {0} 条余货平衡询问，反馈 {1} 条，不反馈 {2} 条", fkCount, XfCount, BfCount);
                        vm.ShowState = ShowState.任务执行成功;
                        vm.IsEnableClick = false;
                        WinLowerRight.DataContext = vm;
                        WinLowerRight.Show();
                        PIMVerificationViewModel.instance.ClearCheckBox();
                        PIMVerificationViewModel.instance.IfAllJlfkSelectMethod(false);
                    }));
                }
                //刷新列表
                PIMVerificationViewModel.instance.GetTableData();
            }
            catch (Exception ex)
            {
                // Only the failure path hides the progress bar. On success the window is closed
                // instead.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Collapsed;
                }));
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "余货反馈余货平衡询问");
            }
        }



        /// <summary>
        /// 获取数据
        /// </summary>
        public void SelectData()
        {
            try
            {
                // Waiting on the BeginInvoke operation blocks until the UI thread has set WaitImg,
                // so the busy indicator is on before the queries start.
                Application.Current.Dispatcher.BeginInvoke((Action)(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);

                decimal ytmdt = 0.00m;
                decimal ytbdmdt = 0.00m;

                // TryCalculate returns a format string, whose two placeholders are filled with
                // empty strings when it is run below.
                string sql = bizLogic.TryCalculate();

                DataSet fplData = bizLogic.SelectFplDataMax("");

                // When the filtered query returns nothing, the unfiltered maximum is used instead.
                // If that also has no row, Rows[0] throws, and the catch ends the load with an
                // empty list.
                if (fplData == null || fplData.Tables[0].Rows.Count == 0)
                {
                    fplData = bizLogic.SelectMaxFplData();
                }

                decimal sjfpl = CommonFunctions.ToDecimal(fplData.Tables[0].Rows[0]["sjfpl"].ToString());

                DataSet aallow_qty = bizLogic.ExcuteData(string.Format(sql, "", ""));

                //核销单表体
                DataSet aDataSet = bizLogic.SelectJlfk_FkData();

                // The group join followed by "from item2 in tt" acts as an inner join. Feedback
                // rows with no match in aallow_qty are dropped, and a row with two matches yields
                // two entries.
                var data = (from dt1 in aDataSet.Tables[0].AsEnumerable()
                            join b in aallow_qty.Tables[0].AsEnumerable()
                            on dt1["hgdjc_no"].ToString() equals b["hgdjc_no"].ToString()
                            into tt
                            from item2 in tt
                            select new
                            {
                                hgdjc_no = dt1["hgdjc_no"].ToString(),
                                sw_sjfpl = dt1["sw_sjfpl"].ToString(),
                                fz = item2["fz"].ToString(),
                                fm = item2["fm"].ToString(),
                                i_cnt = item2["i_cnt"].ToString(),
                                e_cnt = item2["e_cnt"].ToString(),
                                sw_jk_amt = dt1["sw_jk_amt"].ToString(),
                                sw_ck_amt = dt1["sw_ck_amt"].ToString()
                            }).ToList();

                if (data.Count > 0)
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    foreach (var item in data)
                    {
                        // Each escaped number is followed by a comma, and the Remove call in the
                        // query trims the last one.
                        stringBuilder.Append(string.Format("{0},", SqlText(item.hgdjc_no)));
                    }

                    DataSet dt1 = new DataSet();

                    if (stringBuilder.Length > 0)
                    {
                        dt1 = bizLogic.ExcuteData("SELECT DISTINCT a.register_no AS hgdjc_no,third_rptqty,third_qty,rptitem,rptqty,rate,b.g_code2,allow_qty,bu_yhz FROM rptitem_yg a" + "" +
                            " INNER JOIN mts_cus_cbec_entrydt b ON a.register_no = b.master_no WHERE a.ietype = 'I' AND a.register_no = '#'" + stringBuilder.Remove(stringBuilder.Length - 1, 1).ToString() + "'" +
                            " AND a.print_code1 = b.gcode ORDER BY rate DESC");
                    }

                    for (int i = 0; i < data.Count; i++)
                    {
                        var item = data[i];

                        string ssfpl = "";
                        // ToDecimal is compared numerically, so any zero text for fm counts as
                        // zero here.
                        if (CommonFunctions.ToDecimal(item.fm) == 0)
                        {
                            ssfpl = "0";
                        }
                        else
                        {
                            // The ratio is fz/fm as a percentage with two decimals, so fz 3 and fm
                            // 4 give "75.00". A zero fm in any written form, such as "0" or
                            // "0.00", is caught above to avoid division by zero.
                            ssfpl = (CommonFunctions.ToDecimal(item.fz) / CommonFunctions.ToDecimal(item.fm) * 100).ToString("0.00");
                        }

                        // Caps the ratio, so fz 5 and fm 4 give 125.00, which becomes 100.00.
                        if (Convert.ToDecimal(ssfpl) > 100)
                        {
                            ssfpl = "100.00";
                        }

                        bool qryj = false;
                        // The check compares text, so a stored sw_sjfpl of "75.00" matches a
                        // computed "75.00" but "75" does not. The result becomes the entity's
                        // initial XfFlag.
                        if (item.sw_sjfpl == ssfpl)
                        {
                            qryj = true;
                        }

                        if (dt1 != null && dt1.Tables[0] != null && dt1.Tables[0].Rows.Count > 0)
                        {
                            // Each row with the same hgdjc_no overwrites both amounts, so the last
                            // matching row wins. For example, sw_sjfpl 80, sjfpl 75 and bu_yhz
                            // 20000 give (80 − 75) × 20000 / 10000 = 10.00 for ytmdt.
                            foreach (DataRow row in dt1.Tables[0].Rows)
                            {
                                if (row["hgdjc_no"].ToString() != item.hgdjc_no)
                                {
                                    continue;
                                }

                                ytmdt = CommonFunctions.RoundDecimal((CommonFunctions.ToDecimal(item.sw_sjfpl) - sjfpl) * CommonFunctions.ToDecimal(row["bu_yhz"].ToString()) / 10000.00m, 2);
                                ytbdmdt = CommonFunctions.RoundDecimal((CommonFunctions.ToDecimal(item.sw_sjfpl) - sjfpl) * CommonFunctions.ToDecimal(row["allow_qty"].ToString()) / 10000.00m, 2);
                            }
                        }

                        // The lambda captures the shared ytmdt and ytbdmdt variables. Invoke is
                        // synchronous, so their values are read before they are reset further
                        // down.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            FeedBackEntity.Add(new FeedBackFlagEntity()
                            {
                                hgdjc_no = item.hgdjc_no,
                                sw_sjfpl = item.sw_sjfpl,
                                ssfpl = ssfpl,
                                XfFlag = qryj,
                                fz = CommonFunctions.ToDecimal(item.fz),
                                fm = CommonFunctions.ToDecimal(item.fm),
                                i_cnt = CommonFunctions.ToInt(item.i_cnt),
                                e_cnt = CommonFunctions.ToInt(item.e_cnt),
                                sw_jk_amt = CommonFunctions.ToDecimal(item.sw_jk_amt),
                                sw_ck_amt = CommonFunctions.ToDecimal(item.sw_ck_amt),
                                tzmdtdje = ytmdt,
                                tzbmzdkdje = ytbdmdt
                            });
                        }));

                        // Resetting here gives a record with no matching row zero adjustments
                        // instead of the previous record's values.
                        ytmdt = 0.00m;
                        ytbdmdt = 0.00m;
                    }
                }

                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception ex)
            {
                // Clears the indicator on failure too. Entities added before the error stay in the
                // list.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                CommonFunctions.WriteExceptionLog(ex, "JXFinishedProductsApp-添加单耗表身失败");
            }

        }



        /// <summary>
        /// 确认
        /// </summary>
        public ICommand ConfirmCommand
        {
            // A new RelayCommand is built on every read, bound to ReplyBalance with the window
            // passed as the command parameter.
            get { return new RelayCommand<Window>(ReplyBalance); }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(Close); }
        }


        /// <summary>
        /// 处理余货平衡询问反馈
        /// </summary>
        private void ReplyBalance(Window thiswin)
        {
            //等待显示
            ProgressBarVisibility = Visibility.Visible;

            // With no entities the window closes at once and nothing is written.
            if (FeedBackEntity.Count <= 0)
            {
                thiswin.Close();
                return;
            }

            // CalFplData runs off the UI thread, and the progress bar stays visible until it
            // closes the window or fails.
            Task.Factory.StartNew(() =>
            {
                CalFplData(thiswin);
            });
        }


        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="thiswin"></param>
        private void Close(Window thiswin)
        {
            // While the update is in progress, cancel does nothing, so the window cannot be closed
            // in the middle of writing.
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }
            thiswin.Close();
        }

        /// <summary>
        /// Doubling single quotes lets the value sit inside a quoted SQL literal. A null value
        /// returns null, which string concatenation renders as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
