/*
 * Loads the last six months of ghs records on a background task, merges duplicates, lets the user
 * pick records in a modal RCInitializationNew dialog, then writes the picked records back after a
 * web risk query, while a 200 ms DispatcherTimer moves the Jindu progress value. QueryHistoryData
 * is the entry point; it calls ProcessHistoryData only when the dialog leaves records selected,
 * and that calls CheckJalbetroEnterprises in isWZF mode when it has rows for it. Normal paths end
 * by setting Jindu to 0.94 and attaching a second tick handler that closes thisWin through
 * DialogResult once the climb reaches 1; an exception sets Jindu to 1 and DialogResult to false
 * directly. Background work sends UI and progress changes through
 * Application.Current.Dispatcher.Invoke.
 */
using JALBETROBizLogic = DradaZo.WZFBizLogic;
using MoJingNewRetStatus = ETRIMP_Common.YcsbSHStatusEnum;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    using ETRIMP_Common;
    using ElraDor.WPFWindow;
    using DradaZo;
    using ETRIMP_IntegrationPlatWPF.RiskControl.View;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class RCInitializationViewModel : AddUpdBaseVM
    {
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();
        /// <summary>
        /// _jalbetroBizLogic is used only by CheckJalbetroEnterprises.
        /// </summary>
        protected readonly JALBETROBizLogic _jalbetroBizLogic = new JALBETROBizLogic();
        /// <summary>
        /// Shared by the constructor's t_Tick and by timer_Tick or processTimer_Tick, which are
        /// added later; stopping it ends both the progress climb and the window-closing checks.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Progress fraction from 0 to 1; 0.9 is a hold point for t_Tick and 1 means finished.
        /// </summary>
        private double _jindu;

        public double Jindu
        {
            // Rounding to two decimals on get and set keeps each 0.01 step on values such as 0.9
            // and 1, so the exact == checks in the tick handlers can match; for example 0.93 +
            // 0.01 is stored as 0.94.
            get { return Math.Round(_jindu,2); }
            set { _jindu = Math.Round(value, 2); RaisePropertyChanged("Jindu"); }
        }

        /// <summary>
        /// Column list passed to GetDataDic in ProcessHistoryData to build the field dictionary for
        /// each insert or update.
        /// </summary>
        protected List<string> listColNames;
        private System.Windows.Visibility _initVisibility;

        /// <summary>
        /// Collapsed while the selection dialog is open and made visible again after it closes.
        /// </summary>
        public System.Windows.Visibility InitVisibility
        {
            get { return _initVisibility; }
            set { _initVisibility = value; RaisePropertyChanged("InitVisibility"); }
        }


        private System.Collections.ObjectModel.ObservableCollection<Entities.WM.RiskControlEntities.ghs> _declarationsCollection = new System.Collections.ObjectModel.ObservableCollection<Entities.WM.RiskControlEntities.ghs>();

        public System.Collections.ObjectModel.ObservableCollection<Entities.WM.RiskControlEntities.ghs> DeclarationsCollection
        {
            get { return _declarationsCollection; }
            set { _declarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }

        private Entities.WM.RiskControlEntities.ghs _selectItem;

        public Entities.WM.RiskControlEntities.ghs SelectItem
        {
            get { return _selectItem; }
            set { _selectItem = value; RaisePropertyChanged("SelectItem"); }
        }
        private bool _isAllSelected;

        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        private bool _waitImg = false;

        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }


        private int _buyTotalCount = 0;

        public int BuyTotalCount
        {
            get { return _buyTotalCount; }
            set { _buyTotalCount = value; RaisePropertyChanged("BuyTotalCount"); }
        }

        private int _remainCount = 0;

        public int RemainCount
        {
            get { return _remainCount; }
            set { _remainCount = value; RaisePropertyChanged("RemainCount"); }
        }

        private int _usedCount = 0;

        public int UsedCount
        {
            get { return _usedCount; }
            set { _usedCount = value; RaisePropertyChanged("UsedCount"); }
        }

        /// <summary>
        /// Set on the UI thread to the merged record count just before the selection dialog opens.
        /// </summary>
        private int _historyGhsCount = 0;

        public int HistoryGhsCount
        {
            get { return _historyGhsCount; }
            set { _historyGhsCount = value; RaisePropertyChanged("HistoryGhsCount"); }
        }

        private int _selectedGhsCount = 0;

        public int SelectedGhsCount
        {
            get { return _selectedGhsCount; }
            set { _selectedGhsCount = value; RaisePropertyChanged("SelectedGhsCount"); }
        }
        protected Dictionary<string, Entities.WM.RiskControlEntities.ghs> SelectedDC = new Dictionary<string, Entities.WM.RiskControlEntities.ghs>();

        private System.Windows.Visibility _buyVisibility = Visibility.Collapsed;

        public System.Windows.Visibility BuyVisibility
        {
            get { return _buyVisibility; }
            set { _buyVisibility = value; RaisePropertyChanged("BuyVisibility"); }
        }

        /// <summary>
        /// Cleared once the selection dialog closes.
        /// </summary>
        private string _initShowMsg = "正在初始化企业风控信息，可能需要几分钟，请耐心等待...";

        public string InitShowMsg
        {
            get { return _initShowMsg; }
            set { _initShowMsg = value; RaisePropertyChanged("InitShowMsg"); }
        }

        // 查询图标显示
        private System.Windows.Visibility _searchImgVisibility = Visibility.Collapsed;

        public System.Windows.Visibility SearchImgVisibility
        {
            get { return _searchImgVisibility; }
            set { _searchImgVisibility = value; RaisePropertyChanged("SearchImgVisibility"); }
        }
        /// <summary>
        /// The timer starts here, so the progress value begins climbing from 0 as soon as the view
        /// model exists, before QueryHistoryData runs.
        /// </summary>
        public RCInitializationViewModel() : base()
        {
            timer.Tick += t_Tick;
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer.Start();
            SetColValueDic();
        }


        /// <summary>
        /// 取消
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            // Each get builds a new command whose only effect is stopping the shared timer; that
            // freezes Jindu and keeps timer_Tick and processTimer_Tick from closing the window,
            // while any running background task is left to finish.
            get
            {
                return new ElraDor.Helper.RelayCommand<object>((Action<object>)delegate (object value)
                {
                    if (timer != null)
                    {
                        // 完成时关闭计时器
                        timer.Stop();
                    }
                });
            }
        }

        /// <summary>
        /// Starts the initial load on a background task and returns at once; the dialog and the
        /// hand-off to ProcessHistoryData are chained from inside that task.
        /// </summary>
        public void QueryHistoryData()
        {
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // Waits three seconds before any database work, while the timer keeps moving
                    // the progress value.
                    System.Threading.Thread.Sleep(3000);
                    // In isWZF mode a fixed insert statement runs before the queries below.
                    if (RiskControlViewModel.Instence.isWZF)
                    {
                        _bizLogic.ExecuteSql(CommonSqls.GetInsertGhsFromKhxx);
                    }
                    // Builds a SQL list of the six previous months, each formatted with
                    // _Format_date and single-quoted, like 'm1','m2',...,'m6', with a trailing
                    // comma that Trim(',') removes wherever the list is formatted into a query.
                    string months = string.Empty;
                    DateTime now = DateTime.Now;
                    List<string> monthList = new List<string>();
                    monthList.Add(now.AddMonths(-1).ToString(CommonConstDefine._Format_date));
                    monthList.Add(now.AddMonths(-2).ToString(CommonConstDefine._Format_date));
                    monthList.Add(now.AddMonths(-3).ToString(CommonConstDefine._Format_date));
                    monthList.Add(now.AddMonths(-4).ToString(CommonConstDefine._Format_date));
                    monthList.Add(now.AddMonths(-5).ToString(CommonConstDefine._Format_date));
                    monthList.Add(now.AddMonths(-6).ToString(CommonConstDefine._Format_date));
                    monthList.ForEach(month => { months = months + "'" + month + "',"; });

                    // Records from the main query for those months; the other queries below reuse
                    // the same month list.
                    List<Entities.WM.RiskControlEntities.ghs> ghsList = new List<Entities.WM.RiskControlEntities.ghs>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.ghs>(string.Format(CommonSqls.GetNotDetectGnGhsInfo, months.Trim(','))));
                    if (RiskControlViewModel.Instence.isWZF)
                    {
                        // Second record set in isWZF mode, keyed by nsrdj_no; a duplicate nsrdj_no
                        // makes ToDictionary throw, which ends in the catch below with Jindu 1 and
                        // DialogResult false.
                        Dictionary<string, Entities.WM.RiskControlEntities.ghs> dbtsDic = new List<Entities.WM.RiskControlEntities.ghs>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.ghs>(string.Format(CommonSqls.GetNotDetectDBTSGhsInfo, months.Trim(',')))).ToDictionary(p => p.nsrdj_no, p => p);
                        // Folds each matching second-set row into the main row: amounts add,
                        // kpdate_start keeps the earlier date and kpdate_end the later. Matched
                        // entries leave dbtsDic, so only unmatched ones are appended afterwards.
                        // Every main-query row gets an empty ywlx either way, while appended rows
                        // keep their own ywlx; ProcessHistoryData later tests for that empty
                        // value.
                        ghsList.ForEach(item =>
                        {
                            if (dbtsDic.ContainsKey(item.nsrdj_no))
                            {
                                Entities.WM.RiskControlEntities.ghs dbtsItem = dbtsDic[item.nsrdj_no];
                                item.ywlx = "";
                                item.je = item.je + dbtsItem.je;
                                if (CommonFunctions.ToDateTime(item.kpdate_start, CommonConstDefine._Format_date) > CommonFunctions.ToDateTime(dbtsItem.kpdate_start, CommonConstDefine._Format_date))
                                {
                                    item.kpdate_start = dbtsItem.kpdate_start;
                                }
                                if (CommonFunctions.ToDateTime(item.kpdate_end, CommonConstDefine._Format_date) < CommonFunctions.ToDateTime(dbtsItem.kpdate_end, CommonConstDefine._Format_date))
                                {
                                    item.kpdate_end = dbtsItem.kpdate_end;
                                }
                                dbtsDic.Remove(item.nsrdj_no);
                            }
                            else
                            {
                                item.ywlx = "";
                            }
                        });
                        ghsList = ghsList.Concat(dbtsDic.Values).ToList();
                    }

                    // A 15-character code matches an 18-character code whose characters at index 2
                    // through 16 equal it, so the key drops the first two and the last character.
                    // Matched pairs keep the 15-character row with summed je and widened dates;
                    // codes of any other length are left out of ghsList at the Concat below, and
                    // duplicate 18-character keys throw into the catch.
                    List<Entities.WM.RiskControlEntities.ghs> shortCodeList = ghsList.Where(p => p.nsrdj_no.Length == 15).ToList();
                    Dictionary<string, Entities.WM.RiskControlEntities.ghs> longCodeDic = ghsList.Where(p => p.nsrdj_no.Length == 18).ToDictionary(p => p.nsrdj_no.Substring(2, 15), p => p);
                    List<Entities.WM.RiskControlEntities.ghs> mergedList = new List<Entities.WM.RiskControlEntities.ghs>();
                    shortCodeList.ForEach(item =>
                    {
                        if (longCodeDic.ContainsKey(item.nsrdj_no))
                        {
                            Entities.WM.RiskControlEntities.ghs longItem = longCodeDic[item.nsrdj_no];
                            item.je = item.je + longItem.je;
                            if (CommonFunctions.ToDateTime(item.kpdate_start, CommonConstDefine._Format_date) > CommonFunctions.ToDateTime(longItem.kpdate_start, CommonConstDefine._Format_date))
                            {
                                item.kpdate_start = longItem.kpdate_start;
                            }
                            if (CommonFunctions.ToDateTime(item.kpdate_end, CommonConstDefine._Format_date) < CommonFunctions.ToDateTime(longItem.kpdate_end, CommonConstDefine._Format_date))
                            {
                                item.kpdate_end = longItem.kpdate_end;
                            }
                            mergedList.Add(item);
                            longCodeDic.Remove(item.nsrdj_no);
                        }
                        else
                        {
                            mergedList.Add(item);
                        }
                    });
                    // All 15-character rows, merged or not, followed by unmatched 18-character
                    // rows.
                    ghsList = mergedList.Concat(longCodeDic.Values).ToList();

                    // Main-goods rows for the same months, matched to records by nsrdj_no below.
                    List<Entities.WM.RiskControlEntities.ghs> zyhwList = new List<Entities.WM.RiskControlEntities.ghs>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.ghs>(string.Format(CommonSqls.GetGhsZyhwInfo, months.Trim(','))));
                    ghsList.ForEach(item =>
                    {
                        // Converts je into units of ten thousand at two decimals, e.g. 123456
                        // becomes 12.35.
                        item.je = Math.Round(item.je / 10000m, 2);
                        // One area lookup call per record; when none is found areacode and
                        // areacodeName stay as they were.
                        Entities.ColumnTemp areaInfo = _bizLogic.GetAreaCodeByNsrdj(item.nsrdj_no);
                        if (areaInfo != null)
                        {
                            item.areacode = areaInfo.ColumnT;
                            item.areacodeName = areaInfo.ColumnState;
                        }
                        // zyhwmc becomes up to three main-goods names joined by commas, taken in
                        // query order; records with no match keep their zyhwmc.
                        IEnumerable<Entities.WM.RiskControlEntities.ghs> zyhwItems = zyhwList.Where(p => p.nsrdj_no == item.nsrdj_no).Take(3);
                        if (zyhwItems != null && zyhwItems.Count() > 0)
                        {
                            string hwmc = string.Empty;
                            zyhwItems.ToList().ForEach(p => { hwmc = hwmc + p.zyhwmc + ","; });
                            item.zyhwmc = hwmc.TrimEnd(',');
                        }
                    });

                    // An empty result skips the dialog and goes straight to the finishing climb.
                    if (ghsList.Count > 0)
                    {
                        // Invoke blocks this background task until the whole delegate, including
                        // the modal ShowDialog, has returned on the UI thread.
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            InitVisibility = Visibility.Collapsed;
                            HistoryGhsCount = ghsList.Count;
                            RCInitializationNew initWin = new RCInitializationNew();
                            // Owner is whichever window is active at that moment, or null when
                            // none is.
                            initWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            RCInitializationNewViewModel initVm = (RCInitializationNewViewModel)initWin.DataContext;
                            initVm.ThisWin = initWin;
                            initVm.InitData(ghsList);
                            initWin.ShowDialog();
                            InitShowMsg = "";
                            InitVisibility = Visibility.Visible;
                            SearchImgVisibility = Visibility.Visible;
                            // Records left in the dialog's DeclarationsRightCollection are the
                            // ones processed; ProcessHistoryData only starts its own task, so
                            // GetUpdFxdj runs right away on the UI thread without waiting for it.
                            // Jindu drops to 0.5 so the climb restarts and holds again at 0.9
                            // until processing sets 0.94.
                            if (initVm.DeclarationsRightCollection != null && initVm.DeclarationsRightCollection.Count > 0)
                            {
                                Jindu = 0.5;
                                ProcessHistoryData(initVm.DeclarationsRightCollection.ToList());
                                _bizLogic.ExecuteSql(CommonSqls.GetUpdFxdj);
                            }
                            else
                            {
                                _bizLogic.ExecuteSql(CommonSqls.GetUpdFxdj);
                                // Setting 0.94 moves past the 0.9 hold, so t_Tick adds 0.01 per
                                // 200 ms tick and reaches 1 after six ticks, about 1.2 seconds;
                                // timer_Tick, added after t_Tick, runs in that same tick and
                                // closes the window with DialogResult true.
                                Jindu = 0.94;
                                timer.Tick += timer_Tick;
                            }
                        }), new object[0]);
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            // Same finish as an empty selection, without the update statement.
                            Jindu = 0.94;
                            timer.Tick += timer_Tick;
                        }), new object[0]);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the load ends the window with DialogResult false; Jindu 1
                    // also makes t_Tick stop the timer on its next tick.
                    CommonFunctions.WriteExceptionLog(ex, "手工/mojing上一日历史风控企业状态初始化:");
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Jindu = 1;
                        thisWin.DialogResult = false;
                    }), new object[0]);
                }
            });
        }

        /// <summary>
        /// Sends the selected records to the web risk query on a background task, turns each
        /// returned record into an insert or update statement, writes them in one batch, then
        /// starts the finishing climb. When the result carries OutMSG, no statements are built, yet
        /// the climb still runs and the window closes with DialogResult true.
        /// </summary>
        public void ProcessHistoryData(List<Entities.WM.RiskControlEntities.ghs> list)
        {
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // Works on a copy of the list for the web call, while list itself is searched
                    // by nsrdj_no below.
                    List<Entities.WM.RiskControlEntities.ghs> queryList = new List<Entities.WM.RiskControlEntities.ghs>();
                    list.ForEach(p => queryList.Add(p));
                    Dictionary<string, object> result = _bizLogic.QueryWebRiskQyInfo(queryList, CommonEnum.GhsType.Gn);
                    if (!result.ContainsKey(CommonConstDefine.OutMSG))
                    {
                        List<string> sqlList = new List<string>();
                        // Returned records keyed by nsrdj_no, matched against the selected rows by
                        // that key.
                        Dictionary<string, Entities.WM.RiskControlEntities.ghs> riskDic = (Dictionary<string, Entities.WM.RiskControlEntities.ghs>)result[CommonConstDefine.OutData];
                        List<Entities.WM.RiskControlEntities.ghs> jalbetroList = new List<Entities.WM.RiskControlEntities.ghs>();
                        foreach (KeyValuePair<string, Entities.WM.RiskControlEntities.ghs> riskItem in riskDic)
                        {
                            Entities.WM.RiskControlEntities.ghs item = riskItem.Value;
                            // Entries with an empty or whitespace ghs_id are skipped.
                            if (string.IsNullOrEmpty(item.ghs_id.Trim()))
                            {
                                continue;
                            }
                            IEnumerable<Entities.WM.RiskControlEntities.ghs> sameItems = list.Where(p => p.nsrdj_no == riskItem.Key);
                            if (sameItems == null)
                            {
                                continue;
                            }
                            if (RiskControlViewModel.Instence.isWZF)
                            {
                                // The area code is the AreaCodeDictionary key whose value equals
                                // ds_mc, falling back to sj_mc; FirstOrDefault yields a null key
                                // when neither name matches, and areacode then keeps whatever
                                // value the item already had.
                                string areaCode = GlobalSystemParam.AreaCodeDictionary.FirstOrDefault(p => p.Value == item.ds_mc).Key;
                                if (string.IsNullOrEmpty(areaCode))
                                {
                                    areaCode = GlobalSystemParam.AreaCodeDictionary.FirstOrDefault(p => p.Value == item.sj_mc).Key;
                                    if (!string.IsNullOrEmpty(areaCode))
                                    {
                                        item.areacode = areaCode;
                                    }
                                }
                                else
                                {
                                    item.areacode = areaCode;
                                }
                                // ywlx is taken from the selected row, so it is empty for rows
                                // that came from the main query.
                                item.ywlx = sameItems.FirstOrDefault().ywlx;
                                item.bljd = MoJingNewRetStatus.审核未通过.ToString();
                                item.bljdStates = "";
                                // Only rows from the first query (empty ywlx) that have an area
                                // code go on to the JALBETRO checks. The other rows are marked as
                                // non-unified with an invalid-enterprise state.
                                if ("".Equals(item.ywlx))
                                {
                                    if (!string.IsNullOrEmpty(item.areacode))
                                    {
                                        jalbetroList.Add(item);
                                    }
                                }
                                else
                                {
                                    item.tmsba_flag = "非统一企业";
                                    item.wtdb_flag = "非统一企业";
                                    item.zfdb_flag = "非统一企业";
                                    item.bljd = "";
                                    item.bljdStates = "有无效企业";
                                }
                            }

                            // A selected row without ghs_id becomes an insert under a fresh
                            // 32-character GUID key, flagged as history with the 审核未通过 status and
                            // creation and operation times of now. A row with ghs_id becomes an
                            // update that sets the key field to that id.
                            Entities.WM.RiskControlEntities.ghs historyItem = sameItems.FirstOrDefault();
                            if (string.IsNullOrEmpty(historyItem.ghs_id))
                            {
                                // KeyValue is a shared property, overwritten for each inserted
                                // row.
                                KeyValue = Guid.NewGuid().ToString("N");
                                Dictionary<string, object> ddic = GetDataDic(item, listColNames);
                                ddic.Add(KeyFiled, KeyValue);
                                ddic.Add(CommonConstDefine.bljd, MoJingNewRetStatus.审核未通过.ToString());
                                ddic["created_at"] = DateTime.Now;
                                ddic[CommonConstDefine._History] = "Y";
                                ddic.Add("Create_date", DateTime.Now.ToString(CommonConstDefine._Format_datetime));
                                ddic.Add(CommonConstDefine._Operation_date, DateTime.Now.ToString(CommonConstDefine._Format_datetime));
                                sqlList.Add(_bizLogic.GetInsSql(ddic, TableName));
                            }
                            else
                            {
                                string ghsId = historyItem.ghs_id;
                                Dictionary<string, object> ddic = GetDataDic(item, listColNames);
                                ddic[KeyFiled] = ghsId;
                                ddic.Add(CommonConstDefine._Operation_date, DateTime.Now.ToString(CommonConstDefine._Format_datetime));
                                sqlList.Add(_bizLogic.GetUpdSql(ddic, TableName, KeyFiled));
                            }
                        }
                        //写入DB
                        _bizLogic.UserDefineExecute(sqlList);
                        // The JALBETRO checks run only after the main records are written, because
                        // they issue updates by ghs_id.
                        if (RiskControlViewModel.Instence.isWZF && jalbetroList.Count > 0)
                        {
                            CheckJalbetroEnterprises(jalbetroList);
                        }
                        if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Zz)
                        {
                            _bizLogic.CreateTzInfo();
                        }
                    }
                    // Reached whether or not the web query succeeded; processTimer_Tick then
                    // closes the window when the climb hits 1.
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Jindu = 0.94;
                        timer.Tick += processTimer_Tick;
                    }), new object[0]);
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "手工/mojing上一日历史风控企业状态初始化:");
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Jindu = 1;
                        thisWin.DialogResult = false;
                    }), new object[0]);
                }
            });
        }

        /// <summary>
        /// Adds 0.01 per 200 ms tick, five hundredths per second, so from 0 it takes 90 ticks,
        /// about 18 seconds, to reach the 0.9 hold, where it waits until other code sets a value
        /// past it; from 0.5 it takes 40 ticks. At exactly 1 it stops the timer.
        /// </summary>
        private void t_Tick(object sender, EventArgs e)
        {
            if (Jindu == 1)
            {
                if (timer.IsEnabled)
                {
                    // 完成时关闭计时器
                    timer.Stop();
                }
                return;
            }
            if (Jindu == 0.9)
            {
                return;
            }
            Jindu = Jindu + 0.01;
        }

        /// <summary>
        /// Attached after t_Tick, so on the tick where t_Tick reaches 1 this handler sees 1 and
        /// closes the window with DialogResult true.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (Jindu == 1)
            {
                if (timer.IsEnabled)
                {
                    // 完成时关闭计时器
                    timer.Stop();
                }
                thisWin.DialogResult = true;
            }
        }

        /// <summary>
        /// Same close as timer_Tick, used after ProcessHistoryData, but only when thisWin is set.
        /// </summary>
        private void processTimer_Tick(object sender, EventArgs e)
        {
            if (Jindu == 1)
            {
                if (timer.IsEnabled)
                {
                    // 完成时关闭计时器
                    timer.Stop();
                }
                if (thisWin != null)
                {
                    thisWin.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// 循环企业数据查询
        /// </summary>
        /// <param name="list"></param>
        private bool CheckJalbetroEnterprises(List<Entities.WM.RiskControlEntities.ghs> list)
        {
            bool bFlag = false;
            try
            {
                List<string> sqlList = new List<string>();
                if (list.Count > 0)
                {
                    List<string> ghsIds = new List<string>();
                    list.ForEach(p => ghsIds.Add(p.ghs_id));
                    // Refreshes nsrdj_no by ghs_id, so the later queries and dictionary lookups
                    // use the number the service returns when it differs.
                    Dictionary<string, string> nsrdjDic = _jalbetroBizLogic.QueryWebNsrdjInfo(ghsIds);
                    list.ForEach(p =>
                    {
                        if (nsrdjDic.ContainsKey(p.ghs_id) && p.nsrdj_no != nsrdjDic[p.ghs_id])
                        {
                            p.nsrdj_no = nsrdjDic[p.ghs_id];
                        }
                    });
                    // Comma-joined numbers for a single batch query; removing the last character
                    // drops the trailing comma and relies on the list being non-empty, which the
                    // check above ensures.
                    StringBuilder stringBuilder = new StringBuilder();
                    list.ForEach(p => stringBuilder.Append(p.nsrdj_no + ","));
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                    string nsrdjNos = stringBuilder.ToString();
                    Dictionary<string, object> result = _jalbetroBizLogic.QueryWzfWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, nsrdjNos);
                    if (result.ContainsKey(CommonConstDefine.OutMSG))
                    {
                        return false;
                    }
                    Dictionary<string, Entities.WM.WZFEntities.wtdb_info> wtdbDic = (Dictionary<string, Entities.WM.WZFEntities.wtdb_info>)result[CommonConstDefine.OutData];
                    List<Entities.WM.RiskControlEntities.ghs> b1 = new List<Entities.WM.RiskControlEntities.ghs>();
                    // First check: a hit sets all three flags to 非统一企业 and queues a status update
                    // plus a delete and re-insert of the wtdb row. Rows already carrying that
                    // wtdb_flag are dropped from later checks; the rest go to b1.
                    list.ForEach(p =>
                    {
                        if (wtdbDic.ContainsKey(p.nsrdj_no))
                        {
                            p.zfdb_flag = "非统一企业";
                            p.wtdb_flag = "非统一企业";
                            p.tmsba_flag = "非统一企业";
                            sqlList.Add(_jalbetroBizLogic.GetUpdBljdSql(p));
                            sqlList.Add(_jalbetroBizLogic.GetDelWtdbSql(wtdbDic[p.nsrdj_no]));
                            sqlList.Add(_jalbetroBizLogic.GetInsertWtdbSql(p.ghs_id, wtdbDic[p.nsrdj_no]));
                        }
                        else if (p.wtdb_flag != "非统一企业")
                        {
                            b1.Add(p);
                        }
                    });
                    if (b1.Count > 0)
                    {
                        result.Clear();
                        stringBuilder.Clear();
                        b1.ForEach(p => stringBuilder.Append(p.nsrdj_no + ","));
                        stringBuilder.Remove(stringBuilder.Length - 1, 1);
                        nsrdjNos = stringBuilder.ToString();
                        result = _jalbetroBizLogic.QueryScWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, nsrdjNos);
                        if (result.ContainsKey(CommonConstDefine.OutMSG))
                        {
                            return false;
                        }
                        Dictionary<string, Entities.WM.WZFEntities.scdb_info> nsrxxDict = (Dictionary<string, Entities.WM.WZFEntities.scdb_info>)result[CommonConstDefine.OutData];
                        List<Entities.WM.RiskControlEntities.ghs> listWM = new List<Entities.WM.RiskControlEntities.ghs>();
                        // Second check on b1: a hit sets zfdb_flag to N and the other two flags,
                        // queues a status update, and replaces both the sc wtdb and rdxx rows for
                        // the ghs_id. Misses whose tmsba_flag is not already set go to listWM.
                        b1.ForEach(p =>
                        {
                            if (nsrxxDict.ContainsKey(p.nsrdj_no))
                            {
                                p.zfdb_flag = "N";
                                p.tmsba_flag = "非统一企业";
                                p.wtdb_flag = "非统一企业";
                                sqlList.Add(_jalbetroBizLogic.GetUpdBljdSql(p));
                                sqlList.Add(_jalbetroBizLogic.GetDelScWtdbSql(p.ghs_id));
                                sqlList.Add(_jalbetroBizLogic.GetInsertScWtdbSql(p.ghs_id, nsrxxDict[p.nsrdj_no]));
                                sqlList.Add(_jalbetroBizLogic.GetDelRdxxbSql(p.ghs_id));
                                sqlList.Add(_jalbetroBizLogic.GetInsertRdxxSql(p.ghs_id, nsrxxDict[p.nsrdj_no]));
                            }
                            else if (p.tmsba_flag != "非统一企业")
                            {
                                listWM.Add(p);
                            }
                        });

                        if (listWM.Count > 0)
                        {
                            // Third check, one remote call per record and only for area codes in
                            // OnlineAreaCodeList; nsrdj_no falls back to cpcode when empty.
                            foreach (var ghsEntity in listWM)
                            {
                                result.Clear();
                                if (GlobalSystemParam.OnlineAreaCodeList.Contains(ghsEntity.areacode))
                                {
                                    string nsrdjNo = ghsEntity.nsrdj_no;
                                    if (string.IsNullOrEmpty(nsrdjNo))
                                    {
                                        nsrdjNo = ghsEntity.cpcode;
                                    }
                                    result = _jalbetroBizLogic.QueryYcRdxxInfo(ghsEntity.areacode, nsrdjNo);
                                    if (!result.ContainsKey(CommonConstDefine.OutMSG))
                                    {
                                        ghsEntity.tmsba_flag = "非统一企业";
                                        sqlList.Add(_jalbetroBizLogic.GetUpdBljdSql(ghsEntity));
                                        // Deletes any existing TMSBA_INFO row for this ghs_id
                                        // before the insert below; doubling single quotes keeps
                                        // the id inside the SQL string literal.
                                        sqlList.Add("DELETE from TMSBA_INFO  where ghs_id='" + (ghsEntity.ghs_id ?? string.Empty).Replace("'", "''") + "'");
                                        // OutData is read as a JSON array and only its first
                                        // object is used; an empty array or a missing key other
                                        // than YGDS throws, which lands in the catch and returns
                                        // false with none of the collected statements run.
                                        JArray jarry1 = (JArray)JsonConvert.DeserializeObject(result[CommonConstDefine.OutData].ToString());
                                        Dictionary<string, string> aa1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(jarry1[0].ToString());
                                        Dictionary<string, string> aa = new Dictionary<string, string>();
                                        aa.Add("tmsba_id", Guid.NewGuid().ToString("N"));
                                        aa.Add("ghs_id", ghsEntity.ghs_id);
                                        // The three registration numbers are upper-cased; the rest
                                        // are copied as returned.
                                        aa.Add("nsrdjzh", aa1["nsrdjzh"].ToUpper());
                                        aa.Add("nsrsbh", aa1["nsrsbh"].ToUpper());
                                        aa.Add("gshzch", aa1["gshzch"].ToUpper());
                                        aa.Add("nsrmc", aa1["nsrmc"]); aa.Add("nsrhcty", aa1["nsrhcty"]); aa.Add("nsr_st", aa1["nsr_st"]); aa.Add("tmccd", aa1["tmccd"]); aa.Add("jydz", aa1["jydz"]); aa.Add("bgdz", aa1["bgdz"]); aa.Add("nsrcls", aa1["nsrcls"]); aa.Add("zczb", aa1["zczb"]); aa.Add("zcdz", aa1["zcdz"]);
                                        aa.Add("jydzdm", aa1["jydzdm"]); aa.Add("jyfwdm", aa1["jyfwdm"]); aa.Add("zcdzdm", aa1["zcdzdm"]);
                                        aa.Add("tyxydm", aa1["tyxydm"]); aa.Add("kjzd", aa1["kjzd"]); aa.Add("sshy", aa1["sshy"]); aa.Add("jyfw", aa1["jyfw"]); aa.Add("jylx", aa1["jylx"]); aa.Add("yxqq", aa1["yxqq"]); aa.Add("yxqz", aa1["yxqz"]);
                                        aa.Add("QYXZ", aa1["QYXZ"]);
                                        aa.Add("QYFR", aa1["QYFR"]);
                                        aa.Add("QYFRSFZLX", aa1["QYFRSFZLX"]);
                                        aa.Add("QYFRSFZHM", aa1["QYFRSFZHM"]);
                                        aa.Add("YYQXQSRQSFYTS", aa1["YYQXQSRQSFYTS"]);
                                        aa.Add("YYQXJZRQSFYCQ", aa1["YYQXJZRQSFYCQ"]);
                                        // YGDS defaults to empty when absent, and cysRen and
                                        // zfdb_flag are always written empty.
                                        aa.Add("YGDS", aa1.ContainsKey("YGDS") ? aa1["YGDS"] : string.Empty);
                                        aa.Add("cysRen", string.Empty);
                                        aa.Add("zfdb_flag", string.Empty);
                                        sqlList.Add(_bizLogic.InsertSql("TMSBA_INFO", aa));
                                    }
                                }
                            }
                        }
                    }
                    // All statements from every check run in one call, and its result becomes the
                    // return value.
                    bFlag = _bizLogic.UserDefineExecute(sqlList);
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves the collected statements unexecuted.
                CommonFunctions.WriteExceptionLog(ex, "手工循环企业数据查询:");
                bFlag = false;
            }
            return bFlag;
        }
    }
}
