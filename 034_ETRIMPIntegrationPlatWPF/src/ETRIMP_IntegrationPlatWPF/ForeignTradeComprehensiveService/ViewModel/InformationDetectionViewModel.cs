/*
 * Runs a background check over a set of khxx_info records and reports progress to a WPF window
 * through bound properties. DetectData resets the counters and a time estimate, then on a worker
 * task sorts the records into two lists. Records whose area code is in
 * GlobalSystemParam.OnlineAreaCodeList are checked one at a time by ExecuteDatabase. The rest are
 * sent in batches to a web interface by OnlineMethod. Both paths turn results into SQL strings in
 * the shared _RtnUserDefine list and run them through _bizLogic only after their loop ends, so
 * ExecuteDatabase must finish before OnlineMethod clears that list. Progress properties are
 * updated through the application dispatcher, and a final message window reports whether either
 * path succeeded.
 */
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using DradaZo;
    using Entities.WM.WZFEntities;
    using Entities.WM.WZFEntities.InterfaceEntities;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    ///   检测界面ViewModel
    /// </summary>
    public class InformationDetectionViewModel : ObservableObject
    {
        /// <summary>
        ///   业务逻辑
        /// </summary>
        protected readonly WZFBizLogic _bizLogic;

        #region  属性

        /// <summary>
        /// Holds the copy made in DetectData. The classification step walks it, and the two work
        /// lists hold references to the same khxx_info objects, so flag changes made during
        /// detection also show on these items.
        /// </summary>
        private List<khxx_info> _DataCollection;

        /// <summary>
        ///   数据集合
        /// </summary>
        public List<khxx_info> DataCollection
        {
            get { return _DataCollection; }
            set
            {
                _DataCollection = value;
                // Property names are raised as string literals here and below, so renaming a
                // property means updating its string too.
                RaisePropertyChanged("DataCollection");
            }
        }

        private int _TotalCount;

        /// <summary>
        ///   总的检测数量
        /// </summary>
        public int TotalCount
        {
            get { return _TotalCount; }
            set
            {
                _TotalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        private int _DetectCount;

        /// <summary>
        ///   已检测的数量
        /// </summary>
        public int DetectCount
        {
            get { return _DetectCount; }
            set
            {
                _DetectCount = value;
                RaisePropertyChanged("DetectCount");
            }
        }

        private long _RemainTime;

        /// <summary>
        ///   预计剩余时间
        /// </summary>
        public long RemainTime
        {
            get { return _RemainTime; }
            set
            {
                _RemainTime = value;
                RaisePropertyChanged("RemainTime");
                // RemainTimeStr has no stored value of its own to change, so its binding is
                // refreshed here whenever the milliseconds change.
                RaisePropertyChanged("RemainTimeStr");
            }
        }

        private string _RemainTimeStr;

        /// <summary>
        ///   预计剩余时间
        /// </summary>
        public string RemainTimeStr
        {
            // Formats _RemainTime on every read. For example, 17000 gives 17秒. The _RemainTimeStr
            // field is not read.
            get { return formatLongToTimeStr(_RemainTime); }
            set
            {
                // A value written here is stored but never shown, because the getter always
                // formats _RemainTime. The notification raised is for RemainTime.
                _RemainTimeStr = value;
                RaisePropertyChanged("RemainTime");
            }
        }

        private Visibility _ProgressBarVisibility;

        /// <summary>
        ///   进度条可见性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        private bool _IsCloseWindow;

        /// <summary>
        ///   是否开启关闭按钮
        /// </summary>
        public bool IsCloseWindow
        {
            get { return _IsCloseWindow; }
            set
            {
                _IsCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }
        #endregion

        #region  字段

        /// <summary>
        ///   客户信息是否检测成功
        /// </summary>
        private bool _IsDetectKHXX;

        /// <summary>
        ///   认定信息是否检测成功
        /// </summary>
        private bool _IsDetectRDXX;

        /// <summary>
        ///   预计检测总时间(毫秒)
        /// </summary>
        private long _KhxxDetectTime;

        /// <summary>
        ///   需要联网检测客户信息的数据
        /// </summary>
        private List<khxx_info> _OnlineKhxxCollection;

        /// <summary>
        ///   需要接口查询认定信息的数据
        /// </summary>
        private List<khxx_info> _OnlineRdxxCollection;

        /// <summary>
        ///   检测后需要执行的语句
        /// </summary>
        private readonly List<string> _RtnUserDefine;

        /// <summary>
        ///   每条数据预计检测时间(毫秒)
        /// </summary>
        private long _RdxxDetectTime;
        #endregion

        #region  构造函数

        /// <summary>
        ///   构造函数
        /// </summary>
        public InformationDetectionViewModel()
        {
            _bizLogic = new WZFBizLogic();
            _OnlineKhxxCollection = new List<khxx_info>();
            _RtnUserDefine = new List<string>();
            _DataCollection = new List<khxx_info>();
            _OnlineRdxxCollection = new List<khxx_info>();
            // Floor estimate in milliseconds for a whole run. DetectData raises it to count × 300
            // when that is larger and never lowers it, so it keeps the largest estimate this
            // instance has used.
            _KhxxDetectTime = 10000;
            // Per-record estimate in milliseconds. It is used only to scale the starting estimate,
            // not the live one.
            _RdxxDetectTime = 300;
        }

        #endregion

        #region  命令

        /// <summary>
        ///   关闭窗体按钮
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            // A new command is built on each read. The bound Window arrives as the command
            // parameter and is passed to CloseWindow.
            get { return new RelayCommand<Window>(CloseWindow); }
        }

        #endregion

        #region  方法

        /// <summary>
        ///   启动线程执行
        /// </summary>
        public void DetectData(ObservableCollection<khxx_info> customsDeclaration)
        {
            // Clears the work lists and queued statements left by an earlier run on this instance
            // before the counters are reset.
            _RtnUserDefine.Clear();
            _OnlineKhxxCollection.Clear();
            _OnlineRdxxCollection.Clear();
            DetectCount = 0;
            // Counts every record, including ones already marked complete, which classification
            // counts at once.
            TotalCount = customsDeclaration.Count;
            // Example: 50 records give 50 × 300 = 15000 ms, above the 10000 floor, so the estimate
            // becomes 15000. 20 records give 6000, and the estimate stays 10000.
            if (TotalCount * _RdxxDetectTime > _KhxxDetectTime)
            {
                _KhxxDetectTime = TotalCount * _RdxxDetectTime;
            }

            RemainTime = _KhxxDetectTime;
            // Everything below runs on a thread-pool task, so DetectData returns before any check
            // has run.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Copies the incoming collection's membership into a new list. The items
                    // themselves are shared, not cloned.
                    DataCollection = new List<khxx_info>(customsDeclaration);
                    //先进行分类标记
                    DetectEntinfoFlagMethod();
                    //这里开始执行客户信息检测
                    if (_OnlineKhxxCollection.Count > 0)
                    {
                        // ExecuteDatabase runs first and executes its own statements before
                        // OnlineMethod starts and clears the shared list.
                        ExecuteDatabase();
                    }
                    else
                    {
                        // With nothing to check, this path counts as successful so it does not by
                        // itself produce the error message.
                        _IsDetectKHXX = true;
                    }
                    //这里开始执行接口查询语句
                    if (_OnlineRdxxCollection.Count > 0)
                    {
                        OnlineMethod();
                    }
                    else
                    {
                        // Same rule for the interface path when no record needs a query.
                        _IsDetectRDXX = true;
                    }

                    // The result window and the property changes that end the run are made on the
                    // UI thread. Invoke blocks the task until they finish.
                    Dispatcher dp = Application.Current.Dispatcher;
                    dp.Invoke(new Action(() =>
                    {
                        var view = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel text;
                        // Success is reported when either flag is true. Each flag holds only the
                        // outcome of the last record or batch its path processed, not of all of
                        // them.
                        if (_IsDetectKHXX || _IsDetectRDXX)
                        {
                            text = new LowerRightMsgViewModel
                            {
                                Title = "提示信息",
                                Text = "您可以输入一个新的数据!",
                                ShowState = ShowState.ShowInTime,
                                IsEnableClick = false
                            };
                        }
                        else
                        {
                            // The failure message stays open (ShowForever), unlike the success
                            // message, which uses ShowInTime.
                            text = new LowerRightMsgViewModel
                            {
                                Title = "错误提示",
                                Text = "信息检测失败!",
                                ShowState = ShowState.ShowForever,
                                ExplainText = "正在下载海关数据中请稍等会...",
                                IsEnableClick = false
                            };
                        }

                        view.DataContext = text;
                        view.Show();
                        // These two changes happen only after the message is shown. If the task
                        // throws before this point, the catch only logs, and both properties keep
                        // their values.
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsCloseWindow = true;
                    }));
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "BIZ10001");
                }
            });
        }

        /// <summary>
        ///   将数据分为客户信息检测与认定信息查询两类
        /// </summary>
        private void DetectEntinfoFlagMethod()
        {
            // Each record gets one of three outcomes. If both tmsba_flag and wtdb_flag equal "0",
            // there is nothing to check and it is counted at once. Otherwise its area code chooses
            // between the per-record list and the interface list.
            DataCollection.ForEach(b =>
            {
                if (b.tmsba_flag == "0" && b.wtdb_flag == "0")
                {
                    // This increment runs on the worker task, not through the dispatcher. Later
                    // time averages divide by a count that includes these records.
                    DetectCount += 1;
                    return;
                }

                if (GlobalSystemParam.OnlineAreaCodeList != null)
                {
                    // Area codes in the configured list go to per-record checks in
                    // ExecuteDatabase. All other codes go to the batched interface in
                    // OnlineMethod.
                    if (!GlobalSystemParam.OnlineAreaCodeList.Contains(b.areacode))
                    {
                        _OnlineRdxxCollection.Add(b);
                    }
                    else
                    {
                        _OnlineKhxxCollection.Add(b);
                    }
                }
                else
                {
                    // With no configured area list, every pending record goes to the interface
                    // query.
                    _OnlineRdxxCollection.Add(b);
                }
            });
        }

        /// <summary>
        ///   此方法用作检测客户信息并且进行保存
        /// </summary>
        private void ExecuteDatabase()
        {
            try
            {
                // Measures total time since the loop began. The remaining-time estimate divides it
                // by the detected count to get an average per record.
                var sw = new Stopwatch();
                _RtnUserDefine.Clear();
                sw.Start();
                foreach (khxx_info b in _OnlineKhxxCollection)
                {
                    // Reset before each record so the flag after the calls reflects only this
                    // record. QueryExcuteYcxx sets it true on a usable reply.
                    _IsDetectKHXX = false;
                    // A tmsba_flag other than "0" means the online detail still needs fetching.
                    // QueryExcuteYcxx sets it to "0" on success, which changes what AddUserDefine
                    // queues below.
                    if (b.tmsba_flag != "0")
                    {
                        QueryExcuteYcxx(b);
                    }

                    if (b.wtdb_flag != "0")
                    {
                        QueryExcuteKhxx(b);
                    }

                    // Runs for every record whether or not the query worked, so the ControlTable
                    // lookup and the ZT update are considered even when detection failed.
                    AddUserDefine(b);
                    var dp = Application.Current.Dispatcher;
                    dp.Invoke(new Action(() =>
                    {
                        if (_IsDetectKHXX)
                        {
                            DetectCount += 1;
                            // Only successful records advance the count. Example: TotalCount 10,
                            // DetectCount 2, 4000 ms elapsed gives 4000 / 2 = 2000 ms per record,
                            // so (10 − 2) × 2000 + 1000 = 17000 ms remaining. The division is
                            // integer.
                            RemainTime = ((TotalCount - DetectCount)*(sw.ElapsedMilliseconds/DetectCount)) + 1000;
                        }
                    }));
                }

                sw.Stop();
                // All statements queued for this path run in one call after the loop, so nothing
                // is written until every record has been checked.
                _bizLogic.UserDefineExecute(_RtnUserDefine);
            }
            catch (Exception ex)
            {
                // An exception from any record ends the loop here. Statements queued so far are
                // not executed, because UserDefineExecute is inside the try.
                CommonFunctions.WriteExceptionLog(ex, "BIZ10003");
            }
        }

        /// <summary>
        ///   添加UserDefine的语句
        /// </summary>
        /// <param name="model"></param>
        private void AddUserDefine(khxx_info model)
        {
            // nsrdj_no is trimmed and its quotes doubled before it is placed in the query. A null
            // nsrdj_no throws here, and the exception reaches the caller's catch.
            string sql = "select * from ControlTable where NSRDJ_NO='" + EscapeSql(model.nsrdj_no.Trim()) + "'";
            var dataSet = _bizLogic.Get_ControlTable_ds(sql);
            if (dataSet != null && dataSet.Tables[0] != null && dataSet.Tables[0].Rows.Count > 0)
            {
                // A matching ControlTable row sets zfdb_flag to "1". Without a match the flag
                // keeps whatever value the record already had.
                model.zfdb_flag = "1";
            }

            // Reached with both flags equal to "1" only when neither query cleared them. The
            // update targets YCZF rows keyed by the plain id or the "YC_"-prefixed id, moving ZT
            // from 0 to 1. Once either flag is "0", no update is queued.
            if (model.zfdb_flag == "1" && model.wtdb_flag == "1" && model.tmsba_flag == "1")
            {
                _RtnUserDefine.Add(EvmeBex.DataOperationFunctions.WithValues("update YCZF set ZT='1' where ZT='0' and (WTDBID=? or WTDBID=?)", model.khxx_ID, "YC_" + model.khxx_ID));
                return;
            }

            if (model.zfdb_flag != "1" && model.wtdb_flag == "1" && model.tmsba_flag == "1")
            {
                // Same rows and condition, but ZT becomes 2 because no ControlTable match set
                // zfdb_flag to "1".
                _RtnUserDefine.Add(EvmeBex.DataOperationFunctions.WithValues("update YCZF set ZT='2' where ZT='0' and (WTDBID=? or WTDBID=?)", model.khxx_ID, "YC_" + model.khxx_ID));
            }
        }

        /// <summary>
        ///   此方法用作分批查询联网数据并且进行保存
        /// </summary>
        private void OnlineMethod()
        {
            // maxNum ends as the number of full batches the loop sent. The remainder call starts
            // at maxNum × KhxxInterfaceMaxCount.
            int maxNum;
            List<khxx_info> khxxList;
            try
            {
                // Statements from ExecuteDatabase were already executed, so clearing here drops
                // nothing unsent.
                _RtnUserDefine.Clear();
                var sw = new Stopwatch();
                // Sends full batches only while more than one batch remains, leaving 1 to
                // KhxxInterfaceMaxCount records for the call after the loop. Example with batch
                // size 10: for 25 records the loop sends 0–9 and 10–19, then 20–24 after it. For
                // 20 records the loop sends only 0–9, and 10–19 follows. The batch size must be
                // positive for the loop to end.
                for (maxNum = 0;
                     _OnlineRdxxCollection.Count - maxNum*GlobalSystemParam.KhxxInterfaceMaxCount >
                     GlobalSystemParam.KhxxInterfaceMaxCount;
                     maxNum++)
                {
                    // Start on a running Stopwatch has no effect, so the measured time accumulates
                    // across batches.
                    sw.Start();
                    // ToList makes a copy of the list before GetRange takes the slice for this
                    // batch.
                    khxxList = new List<khxx_info>(
                        _OnlineRdxxCollection.ToList().GetRange(maxNum*GlobalSystemParam.KhxxInterfaceMaxCount,
                                                                GlobalSystemParam.KhxxInterfaceMaxCount));
                    QueryExcuteMethodRDXX(khxxList);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (_IsDetectRDXX)
                        {
                            // Adds the full batch size whenever the call returned a reply, whether
                            // or not every record in it got a result.
                            DetectCount += GlobalSystemParam.KhxxInterfaceMaxCount;
                            RemainTime = ((TotalCount - DetectCount)*(sw.ElapsedMilliseconds/DetectCount)) + 1000;
                        }
                    }));
                }

                // The remainder batch. If the loop sent nothing, the stopwatch was never started,
                // so elapsed time is zero and the estimate after this call is 1000 ms.
                khxxList = new List<khxx_info>(
                    _OnlineRdxxCollection.ToList().GetRange(maxNum*GlobalSystemParam.KhxxInterfaceMaxCount,
                                                            _OnlineRdxxCollection.Count -
                                                            maxNum*GlobalSystemParam.KhxxInterfaceMaxCount));
                QueryExcuteMethodRDXX(khxxList);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (_IsDetectRDXX)
                    {
                        // Adds the actual size of the last batch, which can be smaller than the
                        // configured batch size.
                        DetectCount += khxxList.Count;
                        RemainTime = ((TotalCount - DetectCount)*(sw.ElapsedMilliseconds/DetectCount)) + 1000;
                    }
                }));
                sw.Stop();
                // Runs every statement queued by all batches in one call, after the last reply is
                // processed.
                _bizLogic.UserDefineExecute(_RtnUserDefine);
            }
            catch (Exception ex)
            {
                // Uses the same log code as the catch in QueryExcuteMethodRDXX.
                CommonFunctions.WriteExceptionLog(ex, "BIZ10002");
            }
        }

        /// <summary>
        ///   此方法用作接口查询
        /// </summary>
        private void QueryExcuteMethodRDXX(List<khxx_info> khxxList)
        {
            try
            {
                InterfaceReturnData returnData;
                // Starts false, so a null reply or an exception leaves the batch marked failed.
                _IsDetectRDXX = false;
                var khxxQueryCollection = new List<InterfaceQueryRdxx>();
                khxxList.ForEach(b =>
                {
                    var rdxxQueryInfo = new InterfaceQueryRdxx();
                    rdxxQueryInfo.khxxID = b.khxx_ID;
                    rdxxQueryInfo.viewID = b.view_ID;
                    // Only records whose tmsba_flag is not "0" request ywcxAll. The others keep
                    // the default method, so their replies skip the detail rebuild below.
                    if (b.tmsba_flag != "0")
                    {
                        rdxxQueryInfo.method = "ywcxAll";
                    }
                    khxxQueryCollection.Add(rdxxQueryInfo);
                });
                // One interface call serves the whole batch.
                returnData = _bizLogic.QueryWebRdxxInfo(khxxQueryCollection);
                if (returnData != null)
                {
                    // Any non-null reply counts as success, even when its flag is not "0" and
                    // nothing is processed.
                    _IsDetectRDXX = true;
                    if (returnData.flag == "0")
                    {
                        // Each returned item is matched to the first batch record with the same
                        // khxx_ID. Items with no match are skipped, and records with no returned
                        // item get no statements.
                        returnData.data.ForEach(b =>
                        {
                            foreach (khxx_info c in khxxList)
                            {
                                if (c.khxx_ID != b.khxxID)
                                {
                                    continue;
                                }

                                // A ywcxAll item with rdxxFlag of 3 or above replaces the stored
                                // detail row. A value that cannot be converted throws and ends the
                                // batch in the catch below.
                                if (b.method == "ywcxAll" && Convert.ToInt32(b.rdxxFlag) >= 3)
                                {
                                    c.tmsba_flag = "0";
                                    // The two deletes are queued before the insert, so running
                                    // detection again replaces the record's saved row and its
                                    // "YC_" YCZF entries rather than adding to them.
                                    _RtnUserDefine.Add("delete  from YCZF where wtdbid='YC_" + EscapeSql(c.khxx_ID) + "'");
                                    _RtnUserDefine.Add("delete from " + ZwYw_SaveOnlineModel.TABLENAME + " where KHXX_ID='" + EscapeSql(c.khxx_ID) + "'");
                                    var HeadData = new Dictionary<string, string>();
                                    //创建临时字典,存放表头的数据
                                    HeadData.Add("ID", Guid.NewGuid().ToString("N"));
                                    HeadData.Add("KHXX_ID", c.khxx_ID);
                                    // AddIfNotNull leaves out null fields, so those columns are
                                    // missing from the dictionary passed to InsertSql.
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.ZH, b.xttsRdxx.accNo);
                                    AddIfNotNull(HeadData, "ADDRESS", b.xttsRdxx.address);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.BADJNO, b.xttsRdxx.badjNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.BKNAME, b.xttsRdxx.bkname);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FZRXM, b.xttsRdxx.bsy);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FZR, b.xttsRdxx.bsyNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FZRTEL, b.xttsRdxx.bsyTel);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.BSRXM, b.xttsRdxx.bsy2);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.BSR, b.xttsRdxx.bsy2No);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.BSRTEL, b.xttsRdxx.bsy2Tel);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.CPCODE, b.xttsRdxx.cpcode);
                                    AddIfNotNull(HeadData, "EGNAME", b.xttsRdxx.egName);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.EMAIL, b.xttsRdxx.email);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FAX, b.xttsRdxx.fax);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FBHS, b.xttsRdxx.fbhs);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FBHSCODE, b.xttsRdxx.fbhscode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FSZL, b.xttsRdxx.fszl);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.GSDJZFZRQ, b.xttsRdxx.gsdjzFzrq);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.GSDJZNO, b.xttsRdxx.gsdjzNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.GSDJZYXQ, b.xttsRdxx.gsdjzYxq);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.HYCODE, b.xttsRdxx.hycode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.JSMODE, b.xttsRdxx.jsMode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.JYADDRESS, b.xttsRdxx.jyAddress);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.NAME, b.xttsRdxx.name);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.NSRDJNO, b.xttsRdxx.nsrdjNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.NSRLB, b.xttsRdxx.nsrlb);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.NSXYDJ, b.xttsRdxx.nsxydj);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.POSTCODE, b.xttsRdxx.postcode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FDDBR, b.xttsRdxx.qyfr);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FDDBRNO, b.xttsRdxx.qyfrNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FDDBRTEL, b.xttsRdxx.qyfrTel);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.QYLX, b.xttsRdxx.qylx);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SHXYNO, b.xttsRdxx.shxyNo);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SJDW, b.xttsRdxx.sjdwsb);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SQDATE, b.xttsRdxx.sqDate);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SWCODE, b.xttsRdxx.swcode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SYSCODE, b.xttsRdxx.syscode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.TEL, b.xttsRdxx.tel);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.YFSJFW, b.xttsRdxx.yfsjfw);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.YHZC, b.xttsRdxx.yhzc);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.YSFS, b.xttsRdxx.ysfs);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.YSFW, b.xttsRdxx.ysfw);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.YSFWCODE, b.xttsRdxx.ysfwcode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.ZCLXCODE, b.xttsRdxx.zclxcode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.ZBZJ, b.xttsRdxx.zczj);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.ZGWGJ, b.xttsRdxx.zgwgj);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.ZZSBFS, b.xttsRdxx.zzsbfs);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.JYLXCODE, b.xttsRdxx.jylxcode);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.LSGX, b.xttsRdxx.lsgx);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SJNAME, b.xttsRdxx.sjname);
                                    // Here the flag values come from the reply, whereas
                                    // QueryExcuteYcxx fixes SBFLAG and SHFLAG to "1".
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.FLAG, b.xttsRdxx.flag);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SBFLAG, b.xttsRdxx.sbFlag);
                                    AddIfNotNull(HeadData, ZwYw_SaveOnlineModel.SHFLAG, b.xttsRdxx.shFlag);
                                    _RtnUserDefine.Add(_bizLogic.InsertSql(ZwYw_SaveOnlineModel.TABLENAME, HeadData));
                                }

                                // Checked independently of the method, so one reply item can clear
                                // both flags. This delete uses the plain id, while the detail path
                                // above uses the "YC_" id.
                                if (Convert.ToInt32(b.wtdbFlag) >= 3)
                                {
                                    c.wtdb_flag = "0";
                                    _RtnUserDefine.Add("delete  from YCZF where WTDBID='" + EscapeSql(c.khxx_ID) + "'");
                                }

                                // Called after both flags may have been cleared, so AddUserDefine
                                // queues a ZT update only if both stayed "1".
                                AddUserDefine(c);
                                // Stops at the first match, so a khxx_ID repeated in the batch is
                                // handled only once per returned item.
                                break;
                            }
                        });
                    }
                }
                else
                {
                    _IsDetectRDXX = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the batch failed, including one from AddUserDefine or a bad
                // flag value. Statements queued earlier in the batch stay in the list and run with
                // the rest.
                _IsDetectRDXX = false;
                CommonFunctions.WriteExceptionLog(ex, "BIZ10002");
            }
        }

        /// <summary>
        ///   格式转换
        /// </summary>
        /// <param name="ms"></param>
        /// <returns></returns>
        public string formatLongToTimeStr(long ms)
        {
            var formatTime = string.Empty;
            //小时、分钟、秒三个转换数
            var h = 0;
            var m = 0;
            var s = 0; //转换数
            //先去掉毫秒
            s = (int) ms/1000;
            // The comparison is strict. 60000 ms stays 60秒, and 3,600,000 ms gives m = 60, which
            // is not split, so it reads 60分0秒.
            if (s > 60)
            {
                m = s/60;
                if (m > 60)
                {
                    // Example: 3,725,000 ms gives s = 3725 and m = 62, then h = 1, m = 2, s = 5,
                    // shown as 1小时2分5秒.
                    h = m/60;
                    m = m%60;
                }
                s = s%60;
            }
            if (h > 0)
                formatTime = formatTime + h + "小时";
            // Minutes appear whenever hours do, even when zero. 7,200,000 ms reads 2小时0分0秒, and
            // 125000 ms reads 2分5秒.
            if (m > 0 || formatTime.Length > 0)
                formatTime = formatTime + m + "分";
            // Seconds are always appended, so 0 ms gives 0秒.
            formatTime = formatTime + s + "秒";
            return formatTime;
        }

        /// <summary>
        ///   关闭窗体
        /// </summary>
        /// <param name="window"></param>
        private static void CloseWindow(object window)
        {
            // Setting DialogResult closes a window opened with ShowDialog. WPF throws
            // InvalidOperationException for a window not shown as a dialog. A null parameter does
            // nothing.
            if (window != null)
            {
                ((Window) window).DialogResult = true;
            }
        }

        /// <summary>
        ///   此方法用作联网查询客户信息
        /// </summary>
        private void QueryExcuteYcxx(khxx_info model)
        {
            try
            {
                // nsrdj_no is preferred, and cpcode is used when it is null or empty.
                string code = model.nsrdj_no;
                if (string.IsNullOrEmpty(code))
                {
                    code = model.cpcode;
                }

                Dictionary<string, object> result = _bizLogic.QueryYcRdxxInfo(model.areacode, code);
                // An "error" key means the lookup failed. The record keeps its tmsba_flag, and
                // nothing is queued for it.
                if (result.ContainsKey("error"))
                {
                    _IsDetectKHXX = false;
                    return;
                }

                // Set before parsing; the catch turns it back to false if the data cannot be read.
                _IsDetectKHXX = true;
                // The data value is parsed as a JSON array, and only its first element is used. An
                // empty array throws and is caught below.
                var array = (JArray) JsonConvert.DeserializeObject(result["data"].ToString());
                // Every key read below must be present in this element. The indexer throws
                // KeyNotFoundException on a missing key, which the catch turns into a failed
                // check.
                var info = JsonConvert.DeserializeObject<Dictionary<string, string>>(array[0].ToString());
                var HeadData = new Dictionary<string, string>();
                //创建临时字典,存放表头的数据
                HeadData.Add("ID", Guid.NewGuid().ToString("N"));
                HeadData.Add("KHXX_ID", model.khxx_ID);
                HeadData.Add(ZwYw_SaveOnlineModel.CPCODE, info["cpcode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.NSRDJNO, info["nsrdjNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.SHXYNO, info["shxyNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.QYLX, info["qylx"]);
                HeadData.Add(ZwYw_SaveOnlineModel.SQDATE, info["sqDate"]);
                HeadData.Add(ZwYw_SaveOnlineModel.NSRLB, info["nsrlb"]);
                HeadData.Add(ZwYw_SaveOnlineModel.NSXYDJ, info["nsxydj"]);
                HeadData.Add(ZwYw_SaveOnlineModel.NAME, info["name"]);
                HeadData.Add("EGNAME", info["egName"]);
                HeadData.Add(ZwYw_SaveOnlineModel.TEL, info["tel"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FAX, info["fax"]);
                HeadData.Add(ZwYw_SaveOnlineModel.POSTCODE, info["postcode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.EMAIL, info["email"]);
                HeadData.Add("ADDRESS", info["address"]);
                HeadData.Add(ZwYw_SaveOnlineModel.JYADDRESS, info["jyAddress"]);
                HeadData.Add(ZwYw_SaveOnlineModel.ZCLXCODE, info["zclxcode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.HYCODE, info["hycode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.BADJNO, info["badjNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.YSFW, info["ysfw"]);
                HeadData.Add(ZwYw_SaveOnlineModel.YSFWCODE, info["ysfwcode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.GSDJZNO, info["gsdjzNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.GSDJZFZRQ, info["gsdjzFzrq"]);
                HeadData.Add(ZwYw_SaveOnlineModel.GSDJZYXQ, info["gsdjzYxq"]);
                HeadData.Add(ZwYw_SaveOnlineModel.ZBZJ, info["zczj"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FDDBR, info["qyfr"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FDDBRNO, info["qyfrNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FDDBRTEL, info["qyfrTel"]);
                HeadData.Add(ZwYw_SaveOnlineModel.BKNAME, info["bkname"]);
                HeadData.Add(ZwYw_SaveOnlineModel.ZH, info["accNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FZRXM, info["bsy"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FZR, info["bsyNo"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FZRTEL, info["bsyTel"]);
                HeadData.Add(ZwYw_SaveOnlineModel.BSRXM, info["bsy2"]);
                HeadData.Add(ZwYw_SaveOnlineModel.BSR, info["bsy2No"]);
                HeadData.Add(ZwYw_SaveOnlineModel.BSRTEL, info["bsy2Tel"]);
                HeadData.Add(ZwYw_SaveOnlineModel.YHZC, info["yhzc"]);
                HeadData.Add(ZwYw_SaveOnlineModel.ZGWGJ, info["zgwgj"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FSZL, info["fszl"]);
                HeadData.Add(ZwYw_SaveOnlineModel.JSMODE, info["jsMode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.ZZSBFS, info["zzsbfs"]);
                HeadData.Add(ZwYw_SaveOnlineModel.SJDW, info["sjdwsb"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FBHS, info["fbhs"]);
                HeadData.Add(ZwYw_SaveOnlineModel.FBHSCODE, info["fbhscode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.YSFS, info["ysfs"]);
                HeadData.Add(ZwYw_SaveOnlineModel.YFSJFW, info["yfsjfw"]);
                HeadData.Add(ZwYw_SaveOnlineModel.SWCODE, info["swcode"]);
                HeadData.Add(ZwYw_SaveOnlineModel.SBFLAG, "1");
                HeadData.Add(ZwYw_SaveOnlineModel.SHFLAG, "1");
                // The flag is cleared and statements are queued only after the whole row is built,
                // so a failed parse leaves both the flag and the statement list untouched.
                model.tmsba_flag = "0";
                _RtnUserDefine.Add("delete  from YCZF where wtdbid='YC_" + EscapeSql(model.khxx_ID) + "'");
                _RtnUserDefine.Add("delete from " + ZwYw_SaveOnlineModel.TABLENAME + " where KHXX_ID='" + EscapeSql(model.khxx_ID) + "'");
                _RtnUserDefine.Add(_bizLogic.InsertSql(ZwYw_SaveOnlineModel.TABLENAME, HeadData));
            }
            catch (Exception ex)
            {
                _IsDetectKHXX = false;
                CommonFunctions.WriteExceptionLog(ex, "BIZ10004");
            }
        }

        /// <summary>
        ///   取得客户信息的查询代码
        /// </summary>
        private void QueryExcuteKhxx(khxx_info model)
        {
            try
            {
                // Picks the lookup code the same way as QueryExcuteYcxx.
                string code = model.nsrdj_no;
                if (string.IsNullOrEmpty(code))
                {
                    code = model.cpcode;
                }
            }
            catch (Exception ex)
            {
                _IsDetectKHXX = false;
                CommonFunctions.WriteExceptionLog(ex, "BIZ10005");
            }
        }

        /// <summary>
        ///   值不为空时加入字典
        /// </summary>
        private static void AddIfNotNull(Dictionary<string, string> headData, string key, string value)
        {
            // Only null is skipped; empty strings are kept. Dictionary.Add throws
            // ArgumentException on a repeated key.
            if (value != null)
            {
                headData.Add(key, value);
            }
        }

        /// <summary>
        ///   转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so a'b becomes a''b. Null stays null, which string
            // concatenation then treats as empty.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
