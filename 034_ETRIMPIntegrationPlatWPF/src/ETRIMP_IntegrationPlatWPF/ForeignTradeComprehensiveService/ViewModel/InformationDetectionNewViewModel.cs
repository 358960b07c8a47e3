/*
 * Checks client records against remote registration sources in the background, updates their flags
 * and saves the results as one batch. DetectData drops records whose three flags are all "1" and
 * starts a task that calls CheckWebNsrdjInfo. When that returns, it shows a lower-right message
 * and asks the window to close. CheckWebNsrdjInfo passes the remaining records through up to three
 * lookups in turn, and each stage hands on only the records the previous stage did not resolve.
 * SQL text builds up in sqlList and runs once at the end, while mShowMsg carries any failure text
 * to the final message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Data;
using ETRIMP_Common;
using DradaZo;
using Newtonsoft.Json;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Newtonsoft.Json.Linq;
using DetailEntities;
using Entities.WM.WZFEntities;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class InformationDetectionNewViewModel : ObservableObject
    {
        /// <summary>
        /// Created in the constructor. It does every query, builds every SQL statement and runs the
        /// final batch.
        /// </summary>
        protected readonly WZFBizLogic _bizLogic;
        /// <summary>
        /// Holds only the records still needing detection after DetectData's filter.
        /// CheckWebNsrdjInfo changes their flags and nsrdj_no as it goes.
        /// </summary>
        private List<khxx_info> mDataCollection;
        private int mTotalCount;
        /// <summary>
        /// Starts at the number of records that were already fully flagged, then rises by one for
        /// each record the detection finishes.
        /// </summary>
        private int mDetectCount;
        private Visibility mProgressBarVisibility;
        private bool mIsCloseWindow;
        /// <summary>
        /// Expected cost per record in milliseconds, used only to size the first remaining-time
        /// estimate.
        /// </summary>
        private long TimeWait;
        /// <summary>
        /// Lower bound in milliseconds for the first estimate. DetectData raises it to TotalCount *
        /// TimeWait when that is larger.
        /// </summary>
        private long mTimeOut;
        /// <summary>
        /// Milliseconds, which RemainTimeStr turns into text.
        /// </summary>
        private long mRemainTime;

        public List<khxx_info> DataCollection
        {
            get { return mDataCollection; }
            set { mDataCollection = value; RaisePropertyChanged("DataCollection"); }
        }
        public int TotalCount
        {
            get { return mTotalCount; }
            set { mTotalCount = value; RaisePropertyChanged("TotalCount"); }
        }
        public int DetectCount
        {
            get { return mDetectCount; }
            set { mDetectCount = value; RaisePropertyChanged("DetectCount"); }
        }
        public Visibility ProgressBarVisibility
        {
            get { return mProgressBarVisibility; }
            set { mProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        public bool IsCloseWindow
        {
            get { return mIsCloseWindow; }
            set { mIsCloseWindow = value; RaisePropertyChanged("IsCloseWindow"); }
        }
        public long RemainTime
        {
            get { return mRemainTime; }
            set { mRemainTime = value; RaisePropertyChanged("RemainTime"); }
        }
        /// <summary>
        /// The getter reformats RemainTime on every read. The setter stores into mRemainTimeStr and
        /// raises the notification for "RemainTime", not for "RemainTimeStr".
        /// </summary>
        public string RemainTimeStr { get { return formatLongToTimeStr(RemainTime); } set { mRemainTimeStr = value; RaisePropertyChanged("RemainTime"); } }
        private string mRemainTimeStr { get; set; }
        /// <summary>
        /// SQL statements queued during one detection run and run together by UserDefineExecute at
        /// the end. DetectData clears the list before each run.
        /// </summary>
        private List<string> sqlList { get; set; }
        /// <summary>
        /// Failure text. If it is still empty when the run ends, DetectData reports "探测完成！",
        /// otherwise it shows this text under "探测未完成！".
        /// </summary>
        private string mShowMsg { get; set; }

        public InformationDetectionNewViewModel()
        {
            _bizLogic = new WZFBizLogic();
            mDataCollection = new List<khxx_info>();
            mShowMsg = string.Empty;
            sqlList = new List<string>();
            // 300 ms per record with a 10000 ms floor. With 20 records, 20 * 300 = 6000 stays
            // under the floor, so the first estimate is 10000 ms.
            TimeWait = 300;
            mTimeOut = 10000;
        }

        /// <summary>
        /// Sets the totals and the first time estimate on the calling thread, then runs filtering,
        /// detection and the result popup on a background task.
        /// </summary>
        public void DetectData(ObservableCollection<khxx_info> customsDeclaration)
        {
            sqlList.Clear();
            TotalCount = customsDeclaration.Count;
            // Example: 50 records give 50 * 300 = 15000 > 10000, so mTimeOut becomes 15000 and
            // RemainTime starts at 15000 ms.
            if (TotalCount * TimeWait > mTimeOut)
            {
                mTimeOut = TotalCount * TimeWait;
            }
            RemainTime = mTimeOut;
            // Work here runs off the UI thread. Anything that creates windows or changes the
            // counters goes through Application.Current.Dispatcher.Invoke.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // A record needs detection when any one of its three flags is not "1".
                    // Example: of 10 records, 4 are fully flagged, so DataCollection holds 6 and
                    // DetectCount starts at 4.
                    DataCollection = new List<khxx_info>(customsDeclaration.Where(x => x.wtdb_flag != "1" || x.tmsba_flag != "1" || x.zfdb_flag != "1"));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DetectCount = TotalCount - DataCollection.Count;
                    }));
                    // Its bool result is ignored. Whether the run succeeded is read from mShowMsg
                    // below.
                    CheckWebNsrdjInfo();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WinLowerRightMsg _lmmw = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel lmsg;
                        // The success popup uses DELAYSHOW. The failure popup uses ALWAYSSHOW and
                        // shows the reason as ExplainText.
                        if (String.IsNullOrEmpty(mShowMsg))
                        {
                            lmsg = new LowerRightMsgViewModel();
                            lmsg.Title = "数据探测";
                            lmsg.Text = "探测完成！";
                            lmsg.ShowState = ShowState.DELAYSHOW;
                            lmsg.IsEnableClick = false;
                        }
                        else
                        {
                            lmsg = new LowerRightMsgViewModel();
                            lmsg.Title = "数据探测";
                            lmsg.Text = "探测未完成！";
                            lmsg.ShowState = ShowState.ALWAYSSHOW;
                            lmsg.ExplainText = mShowMsg;
                            lmsg.IsEnableClick = false;
                        }
                        _lmmw.DataContext = lmsg;
                        _lmmw.Show();
                        // The progress bar is hidden and the close flag is raised only after the
                        // popup is shown, on the UI thread.
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsCloseWindow = true;
                    }));
                }
                catch (Exception ex)
                {
                    // An exception anywhere in the task is only logged. No popup appears, and
                    // IsCloseWindow is left unchanged.
                    CommonFunctions.WriteExceptionLog(ex, "数据探测异常");
                }
            });
        }
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // A new command is built on every read. Setting DialogResult to true closes a
                // window opened with ShowDialog.
                return new RelayCommand<Window>((Window x) =>
                {
                    if (x != null)
                    {
                        x.DialogResult = true;
                    }
                });
            }
        }

        /// <summary>
        /// Resolves records in three stages: a stage-one lookup by nsrdj_no, a stage-two lookup for
        /// the records stage one did not resolve, and then a per-record query by area code. It
        /// queues SQL for each record it resolves and runs the batch once at the end. It returns
        /// false, and usually sets mShowMsg, when a lookup fails, the save fails or an exception
        /// occurs.
        /// </summary>
        private bool CheckWebNsrdjInfo()
        {
            bool result = false;
            string webNo = string.Empty;
            JArray emsModelss;
            Dictionary<string, string> dicNsrInfoResult;
            Dictionary<string, string> dnsrInfo;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Runs on the UI thread. The estimate is remaining records times the average
            // milliseconds per counted record, plus 1000. Example: TotalCount 10, DetectCount
            // becomes 5 after 2000 ms, giving (10-5) * (2000/5) + 1000 = 3000 ms. The average
            // includes the records counted before the stopwatch started.
            Action updateProgress = () =>
            {
                DetectCount += 1;
                RemainTime = (TotalCount - DetectCount) *
                (stopwatch.ElapsedMilliseconds / DetectCount) + 1000;
            };
            try
            {
                // With nothing to detect, the method returns false without setting mShowMsg and
                // without running any SQL, so DetectData still reports completion.
                if (DataCollection.Count > 0)
                {
                    List<string> nsrdjNos = new List<string>();
                    DataCollection.ForEach(x => nsrdjNos.Add(x.khxx_ID));
                    // Maps khxx_ID to a locally stored nsrdj_no. Where a value exists and differs,
                    // it replaces the record's value before any remote lookup.
                    Dictionary<string, string> localNsrInfo = _bizLogic.QueryWebNsrdjInfo(nsrdjNos);
                    DataCollection.ForEach(x =>
                        {
                            if (localNsrInfo.ContainsKey(x.khxx_ID) && x.nsrdj_no != localNsrInfo[x.khxx_ID])
                            {
                                x.nsrdj_no = localNsrInfo[x.khxx_ID];
                            }
                        });
                    StringBuilder sbWebNsrdj = new StringBuilder("");
                    DataCollection.ForEach(x =>
                        {
                            // A null nsrdj_no adds just "," and so leaves an empty entry in the
                            // list.
                            sbWebNsrdj.Append(x.nsrdj_no + ",");
                        });
                    // Drops the trailing comma. At least one comma is there because DataCollection
                    // is not empty at this point.
                    sbWebNsrdj.Remove(sbWebNsrdj.Length - 1, 1);

                    webNo = sbWebNsrdj.ToString();
                    var dicWebCheckResult = _bizLogic.QueryWzfWtdbInfo(GlobalSystemParam.Cpcode, webNo);
                    // A failure reported by the service stops the whole run. The queued SQL is
                    // never run, and the reason becomes the popup text.
                    if (dicWebCheckResult.ContainsKey("FailureReason"))
                    {
                        mShowMsg = dicWebCheckResult["FailureReason"].ToString();
                        result = false;
                        return result;
                    }
                    // Keyed by nsrdj_no. Only records found here are resolved in stage one.
                    var dicErrorNsrdjInfo = (Dictionary<string, wtdb_info>)dicWebCheckResult["Data"];
                    List<khxx_info> dataCollectionNew = new List<khxx_info>();
                    DataCollection.ForEach(x =>
                    {
                        // Stage one match: all three flags become "1". The record's progress row
                        // is updated and its stage-one row is deleted and then inserted again, in
                        // that order within the batch.
                        if (x.nsrdj_no != null && dicErrorNsrdjInfo.ContainsKey(x.nsrdj_no))
                        {
                            x.zfdb_flag = "1";
                            x.wtdb_flag = "1";
                            x.tmsba_flag = "1";
                            sqlList.Add(_bizLogic.GetUpdBljdSql(x));
                            sqlList.Add(_bizLogic.GetDelWtdbSql(dicErrorNsrdjInfo[x.nsrdj_no]));
                            sqlList.Add(_bizLogic.GetInsertWtdbSql(x, dicErrorNsrdjInfo[x.nsrdj_no]));
                            Application.Current.Dispatcher.Invoke(updateProgress);
                        }
                        else if (x.wtdb_flag != "1")
                        {
                            dataCollectionNew.Add(x);
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(updateProgress);
                        }
                    });
                    // Stage two runs only when stage one left records over. Its comma list is
                    // built the same way from the leftover records alone.
                    if (dataCollectionNew.Count > 0)
                    {
                        dicWebCheckResult.Clear();
                        sbWebNsrdj.Clear();
                        dataCollectionNew.ForEach(x =>
                        {
                            sbWebNsrdj.Append(x.nsrdj_no + ",");
                        });
                        sbWebNsrdj.Remove(sbWebNsrdj.Length - 1, 1);

                        webNo = sbWebNsrdj.ToString();
                        var dicScCheckResult = _bizLogic.QueryScWtdbInfo(GlobalSystemParam.Cpcode, webNo);
                        // Same abort as stage one: SQL queued so far is dropped and the reason is
                        // shown.
                        if (dicScCheckResult.ContainsKey("FailureReason"))
                        {
                            mShowMsg = dicScCheckResult["FailureReason"].ToString();
                            result = false;
                            return result;
                        }
                        var dicScNsrdjInfo = (Dictionary<string, scdb_info>)dicScCheckResult["Data"];
                        var dataCollectionSc = new List<khxx_info>();
                        dataCollectionNew.ForEach(x =>
                            {
                                // Stage two match: zfdb_flag is set to "N" rather than "1". Five
                                // statements are queued: progress update, then delete and insert
                                // for two tables.
                                if (x.nsrdj_no != null && dicScNsrdjInfo.ContainsKey(x.nsrdj_no))
                                {
                                    x.zfdb_flag = "N";
                                    x.tmsba_flag = "1";
                                    x.wtdb_flag = "1";
                                    sqlList.Add(_bizLogic.GetUpdBljdSql(x));
                                    sqlList.Add(_bizLogic.GetDelScWtdbSql(x));
                                    sqlList.Add(_bizLogic.GetInsertScWtdbSql(x, dicScNsrdjInfo[x.nsrdj_no]));
                                    sqlList.Add(_bizLogic.GetDelRdxxbSql(x));
                                    sqlList.Add(_bizLogic.GetInsertRdxxSql(x, dicScNsrdjInfo[x.nsrdj_no]));
                                    Application.Current.Dispatcher.Invoke(updateProgress);
                                }
                                else if (x.tmsba_flag != "1")
                                {
                                    dataCollectionSc.Add(x);
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(updateProgress);
                                }
                            });
                        if (dataCollectionSc.Count > 0)
                        {
                            // rdxxResult starts as the same dictionary object as dicScCheckResult,
                            // so the Clear on each pass also empties the stage-two result.
                            // dicScNsrdjInfo was already taken from it.
                            Dictionary<string, object> rdxxResult = dicScCheckResult;
                            foreach (khxx_info x in dataCollectionSc)
                            {
                                rdxxResult.Clear();
                                // Only records whose areacode is in OnlineAreaCodeList are
                                // queried. The others are counted as done with no change.
                                if (GlobalSystemParam.OnlineAreaCodeList.Contains(x.areacode))
                                {
                                    string nsrdjNo = x.nsrdj_no;
                                    if (string.IsNullOrEmpty(nsrdjNo))
                                    {
                                        // When the record has no nsrdj_no, its cpcode is sent
                                        // instead.
                                        nsrdjNo = x.cpcode;
                                    }
                                    rdxxResult = _bizLogic.QueryYcRdxxInfo(x.areacode, nsrdjNo);
                                    // If one record's query fails, that record is skipped without
                                    // setting mShowMsg, and the rest of the batch is still saved.
                                    if (!rdxxResult.ContainsKey("FailureReason"))
                                    {
                                        x.tmsba_flag = "1";
                                        sqlList.Add(_bizLogic.GetUpdBljdSql(x));
                                        // The KHXX_DB row is deleted before the new one is
                                        // inserted. Single quotes in the id are doubled so the
                                        // literal stays well formed.
                                        sqlList.Add("DELETE FROM KHXX_DB WHERE KHXX_ID = '" + (x.khxx_ID ?? string.Empty).Replace("'", "''") + "'");
                                        // Data is parsed as a JSON array, and only its first
                                        // element is used.
                                        emsModelss = (JArray)JsonConvert.DeserializeObject(rdxxResult["Data"].ToString());
                                        dicNsrInfoResult = JsonConvert.DeserializeObject<Dictionary<string, string>>(emsModelss[0].ToString());
                                        dnsrInfo = new Dictionary<string, string>();
                                        // The "N" format gives 32 hex digits with no hyphens.
                                        dnsrInfo.Add("ID", Guid.NewGuid().ToString("N"));
                                        dnsrInfo.Add("KHXX_ID", x.khxx_ID);
                                        // Each of these indexers throws KeyNotFoundException if
                                        // the response lacks the field. The outer catch then ends
                                        // the whole run with no SQL saved.
                                        dnsrInfo.Add("NSRDJ_NO", dicNsrInfoResult["DECLAREENTID"].ToUpper());
                                        dnsrInfo.Add("FIELD_04", dicNsrInfoResult["SOURCE_FIELD_04"].ToUpper());
                                        dnsrInfo.Add("FDDBR_CODE", dicNsrInfoResult["LEGALIDNUM"].ToUpper());
                                        dnsrInfo.Add("NSRMC", dicNsrInfoResult["ENTERPRISECNAME"]);
                                        dnsrInfo.Add("BWXX_XM", dicNsrInfoResult["ENTTYPEST"]);
                                        dnsrInfo.Add("BWXX_BH", dicNsrInfoResult["EVERSIONNO"]);
                                        dnsrInfo.Add("CK_QY", dicNsrInfoResult["CUSTOMSAREACODE"]);
                                        dnsrInfo.Add("SCQY_QH", dicNsrInfoResult["REGIONCODE"]);
                                        dnsrInfo.Add("CY_RS", dicNsrInfoResult["EMPLOYEENUM"]);
                                        dnsrInfo.Add("DJZCLX_DM", dicNsrInfoResult["ENTCATECODE"]);
                                        dnsrInfo.Add("KY_FLAG", dicNsrInfoResult["CEX"]);
                                        dnsrInfo.Add("FDDBR", dicNsrInfoResult["LEGALPERSON"]);
                                        dnsrInfo.Add("FDDBR_TELEPHONE", dicNsrInfoResult["LLINKMANTEL"]);
                                        dnsrInfo.Add("QYJYDZ", dicNsrInfoResult["ENTERPRISEADDR"]);
                                        dnsrInfo.Add("LXR", dicNsrInfoResult["LINKMAN"]);
                                        dnsrInfo.Add("FIELD_18", dicNsrInfoResult["SOURCE_FIELD_18"]);
                                        dnsrInfo.Add("FIELD_19", dicNsrInfoResult["SOURCE_FIELD_19"]);
                                        dnsrInfo.Add("FIELD_20", dicNsrInfoResult["SOURCE_FIELD_20"]);
                                        dnsrInfo.Add("FIELD_21", dicNsrInfoResult["SOURCE_FIELD_21"]);
                                        dnsrInfo.Add("FIELD_22", dicNsrInfoResult["SOURCE_FIELD_22"]);
                                        dnsrInfo.Add("FIELD_23", dicNsrInfoResult["SOURCE_FIELD_23"]);
                                        dnsrInfo.Add("FIELD_24", dicNsrInfoResult["SOURCE_FIELD_24"]);
                                        dnsrInfo.Add("FIELD_25", dicNsrInfoResult["SOURCE_FIELD_25"]);
                                        dnsrInfo.Add("FIELD_26", dicNsrInfoResult["SOURCE_FIELD_26"]);
                                        dnsrInfo.Add("FIELD_27", dicNsrInfoResult["SOURCE_FIELD_27"]);
                                        dnsrInfo.Add("FIELD_28", dicNsrInfoResult["SOURCE_FIELD_28"]);
                                        dnsrInfo.Add("FIELD_29", dicNsrInfoResult["SOURCE_FIELD_29"]);
                                        dnsrInfo.Add("FIELD_30", dicNsrInfoResult["SOURCE_FIELD_30"]);
                                        dnsrInfo.Add("FIELD_31", dicNsrInfoResult["SOURCE_FIELD_31"]);
                                        dnsrInfo.Add("FIELD_32", dicNsrInfoResult["SOURCE_FIELD_32"]);
                                        dnsrInfo.Add("FIELD_33", dicNsrInfoResult["SOURCE_FIELD_33"]);
                                        dnsrInfo.Add("FIELD_34", dicNsrInfoResult["SOURCE_FIELD_34"]);
                                        dnsrInfo.Add("FIELD_35", dicNsrInfoResult["SOURCE_FIELD_35"]);
                                        dnsrInfo.Add("FIELD_36", dicNsrInfoResult["SOURCE_FIELD_36"]);
                                        dnsrInfo.Add("FIELD_37", dicNsrInfoResult["SOURCE_FIELD_37"]);
                                        dnsrInfo.Add("FIELD_38", dicNsrInfoResult["SOURCE_FIELD_38"]);
                                        dnsrInfo.Add("FIELD_39", dicNsrInfoResult["SOURCE_FIELD_39"]);
                                        dnsrInfo.Add("FIELD_40", dicNsrInfoResult["SOURCE_FIELD_40"]);
                                        dnsrInfo.Add("FIELD_41", dicNsrInfoResult["SOURCE_FIELD_41"]);
                                        dnsrInfo.Add("FIELD_42", dicNsrInfoResult["SOURCE_FIELD_42"]);
                                        dnsrInfo.Add("FIELD_43", dicNsrInfoResult["SOURCE_FIELD_43"]);
                                        dnsrInfo.Add("FIELD_44", dicNsrInfoResult["SOURCE_FIELD_44"]);
                                        dnsrInfo.Add("FIELD_45", dicNsrInfoResult["SOURCE_FIELD_45"]);
                                        dnsrInfo.Add("FIELD_46", dicNsrInfoResult["SOURCE_FIELD_46"]);
                                        dnsrInfo.Add("FIELD_47", dicNsrInfoResult["SOURCE_FIELD_47"]);
                                        dnsrInfo.Add("FIELD_48", dicNsrInfoResult["SOURCE_FIELD_48"]);
                                        // FIELD_49 is the only source field allowed to be missing.
                                        // It falls back to an empty string.
                                        dnsrInfo.Add("FIELD_49", dicNsrInfoResult.ContainsKey("SOURCE_FIELD_49") ? dicNsrInfoResult["SOURCE_FIELD_49"] : string.Empty);
                                        dnsrInfo.Add("FIELD_50", "0");
                                        dnsrInfo.Add("FIELD_51", "0");
                                        sqlList.Add(_bizLogic.InsertSql("KHXX_DB", dnsrInfo));
                                    }
                                }
                                // Every record in this stage advances the progress once, whether
                                // it was queried, found or skipped.
                                Application.Current.Dispatcher.Invoke(updateProgress);
                            }
                        }
                    }
                    // The statements run in the order they were queued, so each delete comes
                    // before its matching insert.
                    result = _bizLogic.UserDefineExecute(sqlList);
                    if (!result)
                    {
                        mShowMsg = "数据探测结果保存失败";
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "数据探测 发生异常");
                // Any exception, including a failed cast or JSON parse, discards the queued SQL
                // and shows this message.
                mShowMsg = "数据探测已被强制中断";
                result = false;
            }
            return result;
        }


        //ms单位 毫秒
        public string formatLongToTimeStr(Int64 ms)
        {
            // Turns milliseconds into h:m:s text without zero padding. Example: 3725000 ms is 3725
            // s, which becomes 62 min 5 s, then 1 h 2 min 5 s, giving "1:2:5".
            String str = string.Empty;
            int hour = 0, minute = 0, second = 0;
            // Integer division drops leftover milliseconds, so 1999 ms shows as "1".
            second = (int)ms / 1000;
            if (second >= 60)
            {
                minute = second / 60; //单位分钟              
                second = second % 60; //单位秒
            }

            if (minute >= 60)
            {
                hour = minute / 60;//单位小时             
                minute = minute % 60;//单位分钟
            }
            if (hour > 0)
            {
                str += hour + ":";
            }
            // Minutes are written whenever hours were, so 3605000 ms gives "1:0:5". Under one
            // minute only the seconds appear, for example "59".
            if (minute > 0 || str.Length > 0)
            {
                str += minute + ":";
            }
            str += second;
            return str;
        }
    }
}
