/*
 * Polls a remote status for a submitted trade receipt on a timer, records each outcome through
 * UuZhFskjvU.InsertOrderID, and drives the view's status text, progress bar and completion flags.
 * The shared feedbackTimer is switched off by Timer_Elapsed before T_time runs, and T_time turns
 * it back on only while the status is neither "9" nor "F0"; "9" hands off to
 * DownloadApprovedReceipt on the UI thread. DownloadFeedbackFile fetches and reads the receipt
 * file, then records and shows success. ReadFeedbackData builds one SQL batch from two queried
 * data sets, runs it, refreshes another view model and closes the given window, quoting every
 * value it inserts itself through EscapeSql.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Entities.YCSBEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进出料监管平台交易回执按钮
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        #region Method

        /// <summary>
        /// SQL 参数检查
        /// </summary>
        /// <returns></returns>
        private bool SqlCheck()
        {
            // Checks KNqhqBuFbJ for content and then parses SbYm; each failure shows a warning box
            // and returns false, so callers proceed only on true.
            if (string.IsNullOrWhiteSpace(KNqhqBuFbJ))
            {
                ETRIMP_MessageBoxWPF.Show(null, "请填写申报月.", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            DateTime dateresult;
            // Parsing is exact with a null provider, so "2017-01-13" passes while "2017-1-13" or
            // "2017-01" fail.
            if (!DateTime.TryParseExact(SbYm, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out dateresult))
            {
                ETRIMP_MessageBoxWPF.Show(null, "申报月格式不正确，正确格式为：10位数字（例如：2017-01-13）.", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 定时器触发
        /// </summary>
        private void T_time()
        {
            try
            {
                // The first entry's key is read as the status code and its value as the failure
                // message.
                var result = UuZhFskjvU.QueryStatus();
                YZQRecordInfo yzqRecordInfo = new YZQRecordInfo();
                // Returning here leaves the timer off, since Timer_Elapsed disabled it before
                // calling, so a null or empty result ends polling.
                if (result == null || !result.Any())
                {
                    return;
                }
                string statuExempCode = result.First().Key;
                // "9" means approved: polling stops, the outcome is recorded, and the download
                // runs only if recording succeeds; Invoke blocks this call until
                // DownloadApprovedReceipt finishes on the UI thread.
                if ("9" == statuExempCode)
                {
                    this.feedbackTimer.Enabled = false;
                    yzqRecordInfo.HandleWord = oIEh54TCbn;
                    yzqRecordInfo.OperateType = "查询回执";
                    yzqRecordInfo.Status = "审批通过";
                    yzqRecordInfo.Feedback = "查询回执成功.";
                    if (false == UuZhFskjvU.InsertOrderID(yzqRecordInfo))
                    {
                        return;
                    }
                    Application.Current.Dispatcher.Invoke(new Action(DownloadApprovedReceipt));
                }
                else if ("F0" == statuExempCode)
                {
                    // "F0" records a failed submission and leaves the timer off; the message and
                    // UI flags are then set through the dispatcher.
                    yzqRecordInfo.HandleWord = oIEh54TCbn;
                    yzqRecordInfo.OperateType = "回执异常";
                    yzqRecordInfo.Status = "送审失败";
                    yzqRecordInfo.Feedback = "";
                    if (false == UuZhFskjvU.InsertOrderID(yzqRecordInfo))
                    {
                        return;
                    }
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.FkxxText = "送审失败，问题：" + result.First().Value;
                        ProgressBarVisibility = Visibility.Hidden;
                        this.ZtVisibility = Visibility.Hidden;
                        this.IsOk = true;
                    }));
                }
                else
                {
                    // Any other code means the result is still pending, so the timer is re-armed
                    // for the next tick.
                    this.feedbackTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only, and the timer stays disabled afterwards.
                ExceptionHelper.LogError (ex, "TradeFeedbackViewModel.T_time");
            }
        }

        /// <summary>
        /// 开始读取回执文件
        /// </summary>
        private void StartReadFeedbackFile()
        {
            try
            {
                ZtText = "读取回执文件";
                // ReadReceiptFile runs as a separate task, so this try only covers starting it;
                // exceptions thrown inside ReadReceiptFile are not caught here.
                Task.Factory.StartNew(new Action(ReadReceiptFile));
            }
            catch (Exception ex)
            {
                ExceptionHelper.LogError (ex, "TradeFeedbackViewModel.ReadInAuditingFeedbackFile");
            }
        }

        /// <summary>
        /// 下载回执文件
        /// </summary>
        private void DownloadFeedbackFile()
        {
            string fileName = string.Empty;
            // DownLoad_FK receives the two fields by ref, so it can change them, and it fills
            // fileName, which is stored in the record below.
            FilePath = UuZhFskjvU.DownLoad_FK(ref VAih9Gxra8, ref SWhhV4ycL6, ref fileName);
            ReadInAuditingFeedbackFile();
            YZQRecordInfo yzqRecordInfo = new YZQRecordInfo();
            yzqRecordInfo.HandleWord = oIEh54TCbn;
            yzqRecordInfo.OperateType = "下载回执";
            yzqRecordInfo.Status = "获取海关回执";
            yzqRecordInfo.FileName = fileName;
            yzqRecordInfo.Feedback = "转C类申报成功.";
            // If the record cannot be inserted, the status text, visibility and IsOk updates below
            // are all skipped.
            if (false == UuZhFskjvU.InsertOrderID(yzqRecordInfo))
            {
                return;
            }
            FkxxText = "转C类申报成功.";
            this.ZtText = "获取海关回执";
            ProgressBarVisibility = Visibility.Hidden;
            this.ZtVisibility = Visibility.Hidden;
            IsRefresh = false;
            ProcessMerIsEnable = true;
            this.IsOk = true;
        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabling first keeps further Elapsed events from firing while the status query
            // runs; T_time decides whether to re-enable.
            this.feedbackTimer.Enabled = false;
            T_time();
        }

        /// <summary>
        /// 停止定时器
        /// </summary>
        private void StopTimer()
        {
            // Only an enabled timer is stopped and disposed.
            if (this.feedbackTimer != null && this.feedbackTimer.Enabled)
            {
                this.feedbackTimer.Stop();
                this.feedbackTimer.Dispose();
            }
        }

        /// <summary>
        /// 刷新文件上传中临时表
        /// </summary>
        private void ReadFeedbackData(Window window)
        {
            try
            {
                List<string> sqlList = new List<string>();

                StringBuilder isDeleteWhereSql = new StringBuilder();
                // Both queries are filtered by YO9hiSetsc; the first supplies rows to delete and
                // re-insert, the second rows whose YSDM is updated.
                System.Data.DataSet YZQHZ_QD = (System.Data.DataSet)_bizLogic.调用查询业务单序号(YO9hiSetsc);
                System.Data.DataSet NoFeedBackYZQ = (System.Data.DataSet)_bizLogic.调用查询未回执(YO9hiSetsc);

                if (YZQHZ_QD != null && YZQHZ_QD.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in YZQHZ_QD.Tables[0].Rows)
                    {
                        // Builds a quoted list of GXSJ values: rows A and B give "'A','B',", which
                        // is trimmed to "'A','B'" below for the IN clause.
                        isDeleteWhereSql.Append("'" + EscapeSql(row["GXSJ"]) + "',");
                    }
                }
                string SB_NO = "";
                if (isDeleteWhereSql.Length > 0)
                    SB_NO = isDeleteWhereSql.Remove(isDeleteWhereSql.Length - 1, 1).ToString();
                // The starting number is fetched once before the loops; each row in either loop
                // then advances it by one through 个位数字加1操作, so two rows in each set advance it
                // four times.
                FeedBackMaxSb_no = (string)_bizLogic.调用查执业务单号("SBYZQ_QD", FeedBackSb_ym, SB_NO);

                if (YZQHZ_QD != null && YZQHZ_QD.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow saveItem in YZQHZ_QD.Tables[0].Rows)
                    {
                        FeedBackMaxSb_no = (string)_bizLogic.个位数字加1操作(FeedBackMaxSb_no);
                        //批量插入数据
                        sqlList.Add(AddReceiptRowAgain(saveItem));
                    }
                }
                int CountZC = 0;
                if (NoFeedBackYZQ != null && NoFeedBackYZQ.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow saveItem in NoFeedBackYZQ.Tables[0].Rows)
                    {
                        FeedBackMaxSb_no = (string)_bizLogic.个位数字加1操作(FeedBackMaxSb_no);

                        // Each pending row adds two statements: the YSDM update keyed on JYFH and
                        // the month, and the one built by qnEwgLhSa.
                        sqlList.Add("UPDATE [SBYZQ_QD] SET [YSDM] = '" + EscapeSql(saveItem["YSDM"])
                                + "' WHERE [JYFH] = '" + EscapeSql(saveItem["JYFH"])
                                + "' AND [申报年月] = '" + EscapeSql(FeedBackSb_ym) + "'");
                        sqlList.Add(qnEwgLhSa(saveItem));
                        CountZC += 1;
                    }
                }

                int count = 0;

                if (sqlList.Count > 0)
                {
                    // The DELETE is inserted at the front so rows sharing a GXSJ value are removed
                    // before the re-inserts and updates in the same batch. The DELETE is only
                    // added when SB_NO holds at least one GXSJ value.
                    if (SB_NO.Length > 0)
                        sqlList.Insert(0, "DELETE FROM [SBYZQ_QD] WHERE [GXSJ] IN (" + SB_NO + ") AND [申报年月]= '" + EscapeSql(FeedBackSb_ym) + "'");
                    // count is whatever ExecuteNonQueryDataList returns for the whole batch; it
                    // stays 0 when no statements were built, and no DELETE runs in that case.
                    count = _bizLogic.ExecuteNonQueryDataList(sqlList);
                }

                // Invoke is synchronous, so the status text is set before PIMVerificationUpdate
                // runs, and the window is closed last.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ZtText = "解析完成,共刷新" + count + "条";
                    ProgressBarVisibility = Visibility.Hidden;
                }));
                PIMVerificationViewModel.instance.PIMVerificationUpdate();
                Application.Current.Dispatcher.Invoke(new Action(() => window.Close()));
            }
            catch (Exception ex)
            {
                // Failures are only logged; because the close call is last, the window is left
                // open.
                ExceptionHelper.LogError (ex, "TradeFeedbackViewModel.T_time");
            }
        }

        /// <summary>
        /// SQL 文本转义
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Doubles single quotes so a value fits inside a '...' literal, e.g. O'Brien becomes
            // O''Brien; null becomes an empty string.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #endregion Method
    }
}
