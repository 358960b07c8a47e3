/*
 * Runs a background check over customs-declaration records (ghs) whose three status flags are not
 * all "1", looking each one up in up to three remote sources in turn and queuing SQL statements
 * that record what was found. The public DetectData sizes the time estimate, filters the records
 * and starts a worker task that calls the private DetectData. That method fills the shared
 * executeSqls and resultMsg and runs the whole batch at the end. The public method then reads
 * resultMsg to choose a success or failure popup and signals the window to close, while a
 * dispatcher action advances DetectCount and RemainTime after each settled record.
 */
using ElraDor.Helper;
using DradaZo;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 事前智能预审新界面之信息检测界面
    /// </summary>
    public class InformationDetectionNewViewModel : ObservableObject
    {
        /// <summary>
        /// Source of every remote query and SQL-building call below; created once in the
        /// constructor.
        /// </summary>
        protected readonly WZFBizLogic _bizLogic = null;

        /// <summary>
        /// Only the records still needing detection, assigned on the worker task and then read and
        /// mutated by the private DetectData.
        /// </summary>
        private List<ghs> _dataCollection = null;
        private int totalCount;
        private int detectCount;
        private Visibility progressBarVisible;
        private bool isCloseWindow = false;
        /// <summary>
        /// Remaining milliseconds shown to the user; RemainTimeStr formats this value.
        /// </summary>
        private long _remainTime;
        /// <summary>
        /// Initial estimate in milliseconds, 10000 from the constructor; DetectData only raises it,
        /// so it never shrinks across calls on the same instance.
        /// </summary>
        private long detectionBeginTime;
        /// <summary>
        /// Estimated milliseconds per record, used only to size the initial estimate.
        /// </summary>
        private long singleTimeSpend;
        private string _remainTimeStr;

        /// <summary>
        /// Statements queued by the private DetectData and run together in one UserDefineExecute
        /// call; cleared at the start of each public DetectData.
        /// </summary>
        List<string> executeSqls = null;

        /// <summary>
        /// Empty means success; the private DetectData sets it on any failure, and the public
        /// DetectData chooses the popup text from it.
        /// </summary>
        private string resultMsg;

        public List<ghs> DataCollection
        {
            get 
            { 
                return _dataCollection; 
            }
            set
            {
                _dataCollection = value;
                RaisePropertyChanged("DataCollection");
            }
        }

        public int TotalCount
        {
            get 
            { 
                return totalCount; 
            }
            set
            {
                totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        public int DetectCount
        {
            get 
            { 
                return detectCount; 
            }
            set
            {
                detectCount = value;
                RaisePropertyChanged("DetectCount");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get
            {
                return progressBarVisible;
            }
            set
            {
                progressBarVisible = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public bool IsCloseWindow 
        { 
            get 
            {
                return isCloseWindow;
            }
            set
            {
                isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        public long RemainTime 
        { 
            get 
            { 
                return _remainTime; 
            }
            set
            {
                _remainTime = value;
                RaisePropertyChanged("RemainTime");
            }
        }

        /// <summary>
        /// The getter always formats _remainTime, so it does not return what the setter stored.
        /// </summary>
        public string RemainTimeStr
        {
            get
            {
                // For example, with _remainTime 15000 this returns "15秒".
                return formatLongToTimeStr(_remainTime);
            }
            set
            {
                _remainTimeStr = value;
                RaisePropertyChanged("RemainTime");
            }
        }

        /// <summary>
        /// The two timing constants give a floor of 10 seconds and 300 ms per record for the first
        /// time estimate.
        /// </summary>
        public InformationDetectionNewViewModel()
        {
            _bizLogic = new WZFBizLogic();
            DataCollection = new List<ghs>();
            detectionBeginTime = 10000;
            singleTimeSpend = 300;
            executeSqls = new List<string>();
            resultMsg = string.Empty;
        }

        /// <summary>
        /// 取消该界面
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // Builds a new command on every read; the bound Window is passed as the parameter.
                return new RelayCommand<Window>((b) =>
                {
                    if (b != null)
                    {
                        // Setting DialogResult closes a window shown with ShowDialog and returns
                        // true to the caller; a null parameter does nothing.
                        b.DialogResult = true;
                    }
                });
            }
        }

        /// <summary>
        /// 检测页面数据
        /// </summary>
        /// <param name="customsDeclaration"></param>
        public void DetectData(ObservableCollection<ghs> customsDeclaration)
        {
            // Statements left from an earlier run must not be executed again.
            executeSqls.Clear();
            TotalCount = customsDeclaration.Count;
            // For example, 50 records give 50 * 300 = 15000, which exceeds 10000, so the estimate
            // becomes 15000 ms; 20 records give 6000, so it stays at 10000.
            if (TotalCount * singleTimeSpend > detectionBeginTime)
            {
                detectionBeginTime = TotalCount * singleTimeSpend;
            }
            RemainTime = detectionBeginTime;
            // The lookups and SQL execution run off the UI thread, and every UI change below is
            // marshalled back through the dispatcher.
            Task.Factory.StartNew(() => 
            {
                try
                {
                    // Keeps a record if any one of its three flags is not "1"; records with all
                    // three set are treated as already detected.
                    DataCollection = new List<ghs>(customsDeclaration.Where((b) => b.tmsba_flag != "1" || b.wtdb_flag != "1" || b.zfdb_flag != "1"));
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
                    {
                        // Counts the already-detected records as done, so the progress bar starts
                        // partway through.
                        DetectCount = TotalCount - DataCollection.Count;
                    }));
                    // Its return value is ignored; the outcome is read from resultMsg instead.
                    DetectData();
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
                    {
                        WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel lowerRightMsgViewModel = new LowerRightMsgViewModel();
                        // An empty resultMsg means success, which also covers the case where no
                        // record needed detection.
                        if (string.IsNullOrEmpty(resultMsg))
                        {
                            lowerRightMsgViewModel.Text = "餐饮食品类报关单信息查询成功！";
                            lowerRightMsgViewModel.Title = "提示";
                            lowerRightMsgViewModel.ShowState = ElraDor.ViewModel.ShowState.ShowProp;
                            lowerRightMsgViewModel.IsEnableClick = false;
                        }
                        else
                        {
                            lowerRightMsgViewModel.Text = "餐饮食品类报关单信息查询失败！";
                            lowerRightMsgViewModel.Title = "餐饮食品类报关单信息查询失败！";
                            lowerRightMsgViewModel.ShowState = ElraDor.ViewModel.ShowState.ShowTitle;
                            lowerRightMsgViewModel.ExplainText = resultMsg;
                            lowerRightMsgViewModel.IsEnableClick = false;
                        }
                        winLowerRightMsg.DataContext = lowerRightMsgViewModel;
                        winLowerRightMsg.Show();
                        ProgressBarVisibility = Visibility.Collapsed;
                        // Setting IsCloseWindow lets the bound view close once the popup is shown.
                        IsCloseWindow = true;
                    }));
                }
                catch (Exception ex)
                {
                    // An exception here is only logged, so the popup, progress-bar hiding and
                    // close signal are all skipped.
                    CommonFunctions.WriteExceptionLog(ex, "检测数据异常！");
                }
            });
        }

        /// <summary>
        /// 判断是否检测通过
        /// </summary>
        /// <returns></returns>
        private bool DetectData()
        {
            // Stays false when DataCollection is empty, since nothing is queried or executed in
            // that case.
            bool result = false;
            string detectMsg = string.Empty;
            
            JArray detailCheck = null;
            Dictionary<string, string> temp = null;
            Dictionary<string, string> updateTemp = null;
            Stopwatch tempStopWatch = new Stopwatch();
            tempStopWatch.Start();
            // Runs on the UI thread after each record is settled. The remaining time is the
            // records still left times the average elapsed milliseconds per counted record, plus
            // 1000. For example, with totalCount 20, DetectCount 5 after the increment and 2000 ms
            // elapsed: 2000 / 5 = 400 by long division, then 15 * 400 + 1000 = 7000. DetectCount
            // is at least 1 after the increment, so the division is defined.
            Action handle = new Action(() =>
            {
                DetectCount += 1;
                RemainTime = (long)(((totalCount - DetectCount) * (tempStopWatch.ElapsedMilliseconds / DetectCount)) + 1000);
            });
            try
            {
                // Stage one looks records up by registration number in the wtdb source; unmatched
                // ones fall through to the sc source, then to the per-area rdxx query.
                if (DataCollection.Count > 0)
                {
                    // 将客户代码转换为登记号
                    List<string> customerNos = new List<string>();
                    DataCollection.ForEach((b) => { customerNos.Add(b.ghs_id); });
                    // Refreshes each record's nsrdj_no from the customer-code map; records missing
                    // from the map keep their current value.
                    var map = _bizLogic.QueryWebNsrdjInfo(customerNos);
                    DataCollection.ForEach((b) =>
                    {
                        if (map.ContainsKey(b.ghs_id))
                        {
                            if (b.nsrdj_no != map[b.ghs_id])
                            {
                                b.nsrdj_no = map[b.ghs_id];
                            }
                        }
                    });

                    // Joins the registration numbers with the separator. For example, A and B
                    // become "A or ghs_id = B or ghs_id = ", and removing the trailing separator
                    // leaves "A or ghs_id = B". The list is non-empty here, so the Remove is in
                    // range; a null nsrdj_no contributes an empty entry.
                    StringBuilder everyContent = new System.Text.StringBuilder();
                    DataCollection.ForEach((b) => { everyContent.Append(b.nsrdj_no + " or ghs_id = "); });
                    everyContent.Remove(everyContent.Length - " or ghs_id = ".Length, " or ghs_id = ".Length);
                    string value = everyContent.ToString();
                    var searchResult = _bizLogic.QueryWzfWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, value);
                    // A failReason key ends detection at once, so none of the queued statements
                    // are executed.
                    if (searchResult.ContainsKey("failReason"))
                    {
                        resultMsg = searchResult["failReason"].ToString();
                        result = false;
                        return result;
                    }

                    // Results are keyed by registration number and matched against each record's
                    // nsrdj_no below.
                    Dictionary<string, wtdb_info> result1 = (Dictionary<string, wtdb_info>)searchResult["data"];

                    List<ghs> detectData = new List<ghs>();
                    DataCollection.ForEach((b) =>
                    {
                        // A wtdb match settles all three flags and queues an update of the record,
                        // a delete of the old entrustment row and an insert of the new one.
                        if (b.nsrdj_no != null && result1.ContainsKey(b.nsrdj_no))
                        {
                            b.zfdb_flag = "1";
                            b.wtdb_flag = "1";
                            b.tmsba_flag = "1";
                            // 更新报关单的信息
                            executeSqls.Add(_bizLogic.GetUpdBljdSql(b));
                            // 删除原有委托书信息
                            executeSqls.Add(_bizLogic.GetDelWtdbSql(result1[b.nsrdj_no]));
                            // 插入新的委托书信息
                            executeSqls.Add(_bizLogic.GetInsertWtdbSql(b.ghs_id, result1[b.nsrdj_no]));
                            Application.Current.Dispatcher.Invoke(handle);
                        }
                        else if (b.wtdb_flag != "1")
                        {
                            // Only records whose wtdb_flag is not yet "1" go on to the sc lookup.
                            detectData.Add(b);
                        }
                        else
                        {
                            // The record is unmatched but already has wtdb_flag "1", so it is
                            // counted as done without further lookups.
                            Application.Current.Dispatcher.Invoke(handle);
                        }
                    });

                    // Stage two repeats the joined-key query against the sc source for the
                    // stage-one leftovers.
                    if (detectData.Count > 0)
                    {
                        searchResult.Clear();
                        everyContent.Clear();
                        detectData.ForEach((b) => { everyContent.Append(b.nsrdj_no + " or ghs_id = "); });
                        everyContent.Remove(everyContent.Length - " or ghs_id = ".Length, " or ghs_id = ".Length);
                        value = everyContent.ToString();
                        searchResult = _bizLogic.QueryScWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, value);
                        // Returning here also drops the statements queued in stage one, because
                        // the batch is never executed.
                        if (searchResult.ContainsKey("failReason"))
                        {
                            resultMsg = searchResult["failReason"].ToString();
                            result = false;
                            return result;
                        }
                        Dictionary<string, scdb_info> scResult = (Dictionary<string, scdb_info>)searchResult["data"];
                        List<ghs> rdxxData = new List<ghs>();
                        detectData.ForEach((b) => 
                        {
                            // An sc match sets zfdb_flag to "N" rather than "1", and queues the
                            // record update, an sc entrustment delete and insert, and an rdxx
                            // delete and insert.
                            if (b.nsrdj_no != null && scResult.ContainsKey(b.nsrdj_no))
                            {
                                b.zfdb_flag = "N";
                                b.tmsba_flag = "1";
                                b.wtdb_flag = "1";
                                // 更新报关单的信息
                                executeSqls.Add(_bizLogic.GetUpdBljdSql(b));
                                // 删除原有委托书信息
                                executeSqls.Add(_bizLogic.GetDelScWtdbSql(b.ghs_id));
                                // 插入新的委托书信息
                                executeSqls.Add(_bizLogic.GetInsertScWtdbSql(b.ghs_id, scResult[b.nsrdj_no]));
                                executeSqls.Add(_bizLogic.GetDelRdxxbSql(b.ghs_id));
                                executeSqls.Add(_bizLogic.GetInsertRdxxSql(b.ghs_id, scResult[b.nsrdj_no]));
                                Application.Current.Dispatcher.Invoke(handle);
                            }
                            else if (b.tmsba_flag != "1")
                            {
                                // Only records whose tmsba_flag is not yet "1" get the per-area
                                // rdxx query.
                                rdxxData.Add(b);
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(handle);
                            }
                        });

                        if (rdxxData.Count > 0)
                        {
                            // Maps each target column to its source field; these three values are
                            // upper-cased on copy.
                            string[,] upperColumns = new string[,]
                            {
                                { "column03", "field03" },
                                { "column04", "field04" },
                                { "column05", "field05" }
                            };
                            // These columns are copied from their fields unchanged.
                            string[,] plainColumns = new string[,]
                            {
                                { "column06", "field06" },
                                { "column07", "field07" },
                                { "column08", "field08" },
                                { "column09", "field09" },
                                { "column10", "field10" },
                                { "column11", "field11" },
                                { "column12", "field12" },
                                { "column13", "field13" },
                                { "column14", "field14" },
                                { "column15", "field15" },
                                { "column16", "field16" },
                                { "column17", "field17" },
                                { "column18", "field18" },
                                { "column19", "field19" },
                                { "column20", "field20" },
                                { "column21", "field21" },
                                { "column22", "field22" },
                                { "column23", "field23" },
                                { "column24", "field24" },
                                { "column25", "field25" },
                                { "column26", "field26" },
                                { "column27", "field27" },
                                { "column28", "field28" },
                                { "column29", "field29" },
                                { "column30", "field30" },
                                { "column31", "field31" },
                                { "column32", "field32" },
                                { "column33", "field33" },
                                { "column34", "field34" },
                                { "column35", "field35" },
                                { "column36", "field36" },
                                { "column37", "field37" },
                                { "column38", "field38" },
                                { "column39", "field39" },
                                { "column40", "field40" },
                                { "column41", "field41" },
                                { "column42", "field42" },
                                { "column43", "field43" },
                                { "column44", "field44" },
                                { "column45", "field45" },
                                { "column46", "field46" },
                                { "column47", "field47" },
                                { "column48", "field48" }
                            };
                            foreach (ghs item in rdxxData)
                            {
                                searchResult.Clear();
                                // Only records whose area code is in OnlineAreaCodeList are
                                // queried; the others are still counted by the tick at the end of
                                // the loop.
                                if (ETRIMP_Common.GlobalSystemParam.OnlineAreaCodeList.Contains(item.areacode))
                                {
                                    // Uses the registration number as the query key and falls back
                                    // to cpcode when it is null or empty.
                                    detectMsg = item.nsrdj_no;
                                    if (string.IsNullOrEmpty(detectMsg))
                                    {
                                        detectMsg = item.cpcode;
                                    }
                                    searchResult = _bizLogic.QueryYcRdxxInfo(item.areacode, detectMsg);
                                    // A failure for one record is skipped silently; nothing is
                                    // queued for it and resultMsg is not set.
                                    if (!searchResult.ContainsKey("failReason"))
                                    {
                                        item.tmsba_flag = "1";
                                        executeSqls.Add(_bizLogic.GetUpdBljdSql(item));
                                        // Single quotes in ghs_id are doubled so the value stays
                                        // inside the SQL string literal, and a null ghs_id becomes
                                        // empty.
                                        executeSqls.Add("delete from rdxx_table where ghs_id = '" + (item.ghs_id ?? string.Empty).Replace("'", "''") + "'");
                                        // The data is read as a JSON array and only its first
                                        // element is used. An empty array, a missing field03 to
                                        // field48 key, or a null among the upper-cased values
                                        // throws, which lands in the outer catch.
                                        detailCheck = (JArray)JsonConvert.DeserializeObject(searchResult["data"].ToString());
                                        temp = JsonConvert.DeserializeObject<Dictionary<string, string>>(detailCheck[0].ToString());
                                        updateTemp = new Dictionary<string, string>();
                                        // Format "N" gives 32 hex digits without hyphens, a new
                                        // row key for every insert.
                                        updateTemp.Add("column01", Guid.NewGuid().ToString("N"));
                                        updateTemp.Add("column02", item.ghs_id);
                                        for (int i = 0; i < upperColumns.GetLength(0); i++)
                                        {
                                            updateTemp.Add(upperColumns[i, 0], temp[upperColumns[i, 1]].ToUpper());
                                        }
                                        for (int i = 0; i < plainColumns.GetLength(0); i++)
                                        {
                                            updateTemp.Add(plainColumns[i, 0], temp[plainColumns[i, 1]]);
                                        }
                                        // Field49 is optional and defaults to empty, unlike fields
                                        // 03 to 48, which must all be present.
                                        updateTemp.Add("column49", temp.ContainsKey("field49") ? temp["field49"] : string.Empty);
                                        updateTemp.Add("column50", "value01");
                                        updateTemp.Add("column51", "value01");
                                        executeSqls.Add(_bizLogic.InsertSql("rdxx_table", updateTemp));
                                    }
                                }
                                // Every rdxx candidate advances progress whether or not it was
                                // queried or found.
                                Application.Current.Dispatcher.Invoke(handle);
                            }
                        }
                    }

                    // Runs every queued statement from all three stages in one call; a false
                    // return sets the failure text.
                    result = _bizLogic.UserDefineExecute(executeSqls);
                    if (!result)
                    {
                        resultMsg = "委托书信息保存失败";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or JSON handling ends here, so nothing queued is
                // executed and the result is false.
                CommonFunctions.WriteExceptionLog(ex, "执行委托书检测异常！");
                resultMsg = "委托书检测异常";
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 把long类型转换成时分秒
        /// </summary>
        /// <returns></returns>
        public string formatLongToTimeStr(long ms)
        {
            String strtime = "";
            int hour = 0;
            int minute = 0;
            int second = 0;

            // The cast applies to ms before the division, so the milliseconds are truncated to
            // whole seconds.
            second = (int)ms / 1000;
            // The tests use "> 60", so exactly 60 seconds stays "60秒" and 3600 seconds gives "60分
            // 0秒". For example, 125000 ms gives "2分 5秒", and 3725000 ms gives 62 minutes, which
            // then becomes "1时 2分 5秒".
            if (second > 60)
            {
                minute = second / 60;
                second = second % 60;
            }
            if (minute > 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }

            if (hour > 0)
            {
                strtime = strtime + hour + "时 ";
            }
            // Minutes are shown whenever hours are, even at zero, as in "1时 0分 5秒".
            if (minute > 0 || strtime.Length > 0)
            {
                strtime = strtime + minute + "分 ";
            }
            // Seconds always appear, so zero gives "0秒".
            strtime = strtime + second + "秒";
            return strtime;
        }

    }
}
