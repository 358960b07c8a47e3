/*
 * Shows customer records that still lack tmsba_flag or wtdb_flag set to "1", and pushes them
 * through a database, upload and email pipeline. LoadData fills DataCollection on a worker task.
 * SendMail splits DataCollection into batches of GlobalSystemParam.KhxxInterfaceMaxCount. Each
 * batch goes to DatabaseManipulation, which runs InsertRecordInfo, checkHaveSendEmail,
 * UploadInterfaceInfo, the status updates and SendEmails in that order. These steps pass data
 * through five instance lists of khxx_ID values that are cleared at the start of every batch, so
 * batches must run one after another. Progress is copied on the UI thread into
 * UpdownLoadLogViewModel.instance and FTCSViewModel.Instance.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.SysInformation;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using Entities.WM.WZFEntities;
using Entities.WM.WZFEntities.InterfaceEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 生成记录卡
    /// </summary>
    public partial class CreateRecordViewModel : ObservableObject
    {
        /// <summary>
        /// 业务逻辑类
        /// </summary>
        protected readonly WZFBizLogic _bizLogic;
        /// <summary>
        /// Used only by vupdateHaveSendEmail to run the status UPDATE statements. Inserts go
        /// through _bizLogic instead.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic _intelligentReport;

        /// <summary>
        /// 表格数据
        /// </summary>
        private ObservableCollection<khxx_info> _dataCollection;

        /// <summary>
        /// 获取或设置DataGrid中的信息
        /// </summary>
        public ObservableCollection<khxx_info> DataCollection
        {
            get { return _dataCollection; }
            set
            {
                _dataCollection = value;
                RaisePropertyChanged("DataCollection");
            }
        }

        /// <summary>
        /// Set true on the UI thread when LoadData starts and false when it finishes or fails, so a
        /// busy indicator can bind to it.
        /// </summary>
        bool _WaitImg=false;
        public bool WaitImg
        {
            get
            {
                return _WaitImg;
            }
            set
            {
                _WaitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// The constructor sets this to Collapsed.
        /// </summary>
        private System.Windows.Visibility _progressBarVisibility;
        /// <summary>
        /// 下载进度条可见变量
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return this._progressBarVisibility; }
            set { this._progressBarVisibility = value; this.RaisePropertyChanged("ProgressBarVisibility"); }
        }

        bool _IsFlyCreatingBA=false;
        public bool IsFlyCreatingBA
        {
            get
            {
                return _IsFlyCreatingBA;
            }
            set
            {
                _IsFlyCreatingBA = value;
                this.RaisePropertyChanged("IsFlyCreatingBA");
            }
        }
        /// <summary>
        /// Raised by checkHaveSendEmail once for each record whose statements it queues. That code
        /// runs on the SendMail worker path, so PropertyChanged may be raised off the UI thread.
        /// </summary>
        int _CountCreateBA=0;
        public int CountCreateBA
        {
            get
            {
                return _CountCreateBA;
            }
            set
            {
                _CountCreateBA = value;
                this.RaisePropertyChanged("CountCreateBA");
            }
        }
        bool _IsFlyCreateBAFinish=false;
        public bool IsFlyCreateBAFinish
        {
            get
            {
                return _IsFlyCreateBAFinish;
            }
            set
            {
                _IsFlyCreateBAFinish = value;
                this.RaisePropertyChanged("IsFlyCreateBAFinish");
            }
        }

        /// <summary>
        /// Holds the window passed to the create-record command. btnCreateBaClick stores it on
        /// every click, even when the guard returns early.
        /// </summary>
        private Window tWindow;
        /// <summary>
        /// Re-entry guard for the create-record button. btnCreateBaClick sets it, and SendMail
        /// clears it at the end of both its success and failure paths.
        /// </summary>
        private bool isRecordSelect;

        /// <summary>
        /// 生成备案按钮
        /// </summary>
        public ICommand BtnCreateBACommand
        {
            // A new RelayCommand is built on every read. The bound CommandParameter is expected to
            // be the hosting Window.
            get { return new RelayCommand<Window>(btnCreateBaClick); }
        }

        /// <summary>
        /// 发送邮件按钮
        /// </summary>
        public ICommand BtnSendEmailCommand
        {
            // Like BtnCreateBACommand, this hands the Window parameter to BtnSendEmail and is
            // rebuilt on every read.
            get { return new RelayCommand<Window>(BtnSendEmail); }
        }

        /// <summary>
        /// Every per-batch list must exist before the first batch. DatabaseManipulation calls Clear
        /// on them and InsertRecordInfo adds to them with no null checks.
        /// </summary>
        public CreateRecordViewModel()
        {
            _bizLogic = new WZFBizLogic();

            this._intelligentReport = new IntelligentReportDataCheckLogic();
            
            DataCollection = new ObservableCollection<khxx_info>();

            ProgressBarVisibility = System.Windows.Visibility.Collapsed;
            sucessList = new List<string>();
            successList_email = new List<string>();
            failList_email = new List<string>();
            rdxxFailList = new List<string>();
            wtdbFailList = new List<string>();

        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="customsDeclaration"></param>
        public void LoadData(ObservableCollection<khxx_info> customsDeclaration)
        {
            // LoadData returns at once. All of the work below runs on a thread-pool task and goes
            // to the UI thread through the dispatcher.
            Action loadAction = delegate
            {
                Action action = delegate
                {
                    WaitImg = true;
                };

                Action addinfo = delegate
                {
                    // A record is kept when either flag is anything other than "1", including
                    // null. For example, tmsba_flag "1" with wtdb_flag "0" is kept, but a record
                    // with both flags "1" is dropped. The incoming collection is not changed.
                    var infos = from p in customsDeclaration where p.tmsba_flag != "1" || p.wtdb_flag != "1" select p;
                    // Replacing the whole collection, rather than adding to it, raises one
                    // PropertyChanged for DataCollection, and the DataGrid rebinds to the new
                    // instance.
                    DataCollection = new ObservableCollection<khxx_info>(infos);
                };

                Action finish = delegate
                {
                    WaitImg = false;
                };

                Action error = delegate
                {
                    WaitImg = false;

                    ETRIMP_MessageBoxWPF.Show(null, "数据加载失败！");

                };

                try
                {
                    // Wait blocks the worker until the dispatcher has run the operation, so
                    // WaitImg is already true before filtering starts.
                    Application.Current.Dispatcher.BeginInvoke(action).Wait();
                    Thread.Sleep(80);
                    // Invoke is synchronous, so the filter and the collection swap finish on the
                    // UI thread before finish clears WaitImg.
                    Application.Current.Dispatcher.Invoke(addinfo);
                    Application.Current.Dispatcher.Invoke(finish);
                }
                catch (Exception ex)
                {
                    // If any dispatcher call throws, the error is logged and the UI is told on the
                    // UI thread. WaitImg is reset there so the indicator does not stay on.
                    CommonFunctions.WriteExceptionLog(ex, "LoadData");
                    Application.Current.Dispatcher.Invoke(error);
                }
            };
            System.Threading.Tasks.Task.Factory.StartNew(loadAction);
        }

        #region 功能函数
        /// <summary>
        /// 写入任务及报检信息
        /// </summary>
        /// <param name="b"></param>
        private void checkHaveSendEmail(List<khxx_info> b)
        {
            // All statements for the batch are collected first and sent in one UserDefineExecute
            // call at the end.
            List<string> sqlExecurtList = new List<string>();

            try
            { 
                Dictionary<string, string> d;

                foreach (khxx_info item in b)
                {
                    // A record missing tmsba_flag gets both a riskCheck_taskinfo row and a
                    // customsInspectionSend_Info row. A record with only wtdb_flag missing gets
                    // the second row alone. A record with both flags "1" gets nothing.
                    if (item.tmsba_flag != "1")
                    {
                        // Resets send_flag to '0' for the khxx_info row whose wqGuid equals this
                        // record's khxx_ID. The ID is quote-escaped because it is joined straight
                        // into the SQL text.
                        sqlExecurtList.Add("update khxx_info set send_flag='0' where wqGuid='" + EscapeSql(item.khxx_ID) + "'");
                        sqlExecurtList.Add("update khxx_info set send_flag='0' where wqGuid='" + EscapeSql(item.khxx_ID) + "'");

                        d = new Dictionary<string, string>();
                        // Each task row gets a fresh GUID as its key. customs_ID links it back to
                        // the record.
                        d.Add("wqGuid", Guid.NewGuid().ToString());
                        d.Add("customs_ID", item.khxx_ID);
                        d.Add("cpCode", item.cpcode);
                        // An 18-character number is stored in shxy_no, and any other length goes
                        // to nsrdj_no. A null nsrdj_no also goes to nsrdj_no.
                        if (item.nsrdj_no != null && item.nsrdj_no.Length == 18)
                        {
                            d.Add("shxy_no", item.nsrdj_no);
                        }
                        else
                        {
                            d.Add("nsrdj_no", item.nsrdj_no ?? GlobalSystemParam.Null);
                        }
                        d.Add("Name", item.name);
                        d.Add("bkName", item.khh);
                        d.Add("acc_no", item.acc_no);
                        d.Add("Status", "0");
                        d.Add("ctInspFlag", "0");
                        d.Add("State", "审核中");
                        d.Add("otherFlag", "0");
                        d.Add("lock_status", "审核中");
                        // The send time is the local clock, stored as text in year/month/day
                        // 24-hour form.
                        d.Add("SendTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                        sqlExecurtList.Add(_bizLogic.InsertSql("riskCheck_taskinfo", d));
                        // InsertSql has already returned the statement text for the first row. The
                        // same dictionary is then emptied and reused for the
                        // customsInspectionSend_Info row.
                        d.Clear();
                        d.Add("record_ID", Guid.NewGuid().ToString());
                        d.Add("customs_ID", item.khxx_ID);
                        // Prefers the logged-in company's Shxy_no and falls back to Nsrdj_no when
                        // it is null or empty. The same rule is repeated in the wtdb-only branch
                        // below.
                        if (!string.IsNullOrEmpty(SysInfo.Shxy_no))
                        {
                            d.Add("shxy_no", SysInfo.Shxy_no);
                        }
                        else
                        {
                            d.Add("shxy_no", SysInfo.Nsrdj_no);
                        }
                        // The company code, name, bank and account here come from the signed-in
                        // SysInfo, not from the record. The task row above uses the record's own
                        // values.
                        d.Add("cpCode", SysInfo.Cpcode);
                        d.Add("cpName", SysInfo.Cpname);
                        d.Add("zfht_no", item.zfht_no);
                        d.Add("bkName", SysInfo.Bkname);
                        d.Add("acc_no", SysInfo.Acc_no);
                        d.Add("send_flag", "0");
                        sqlExecurtList.Add(_bizLogic.InsertSql("customsInspectionSend_Info", d));

                        // The counter goes up when statements are queued, before UserDefineExecute
                        // runs. It is not lowered if that call later throws.
                        CountCreateBA += 1;
                    }
                    else if (item.wtdb_flag != "1")
                    {
                        // This branch writes the same send_flag reset and
                        // customsInspectionSend_Info row as above, but no riskCheck_taskinfo row.
                        sqlExecurtList.Add("update khxx_info set send_flag='0' where wqGuid='" + EscapeSql(item.khxx_ID) + "'");

                        d = new Dictionary<string, string>();
                        d.Add("record_ID", Guid.NewGuid().ToString());
                        d.Add("customs_ID", item.khxx_ID);
                        if (!string.IsNullOrEmpty(SysInfo.Shxy_no))
                        {
                            d.Add("shxy_no", SysInfo.Shxy_no);
                        }
                        else
                        {
                            d.Add("shxy_no", SysInfo.Nsrdj_no);
                        }
                        d.Add("cpCode", SysInfo.Cpcode);
                        d.Add("cpName", SysInfo.Cpname);
                        d.Add("zfht_no", item.zfht_no);
                        d.Add("bkName", SysInfo.Bkname);
                        d.Add("acc_no", SysInfo.Acc_no);
                        d.Add("send_flag", "0");
                        sqlExecurtList.Add(_bizLogic.InsertSql("customsInspectionSend_Info", d));
                        CountCreateBA += 1;
                    }
                }

                // This call's return value is not checked. Only an exception is caught, logged
                // under the label below and not passed on.
                _bizLogic.UserDefineExecute(sqlExecurtList);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "3.操作表失败：");
            }
        }

        /// <summary>
        /// Per-batch ID lists shared by the pipeline. sucessList holds IDs needing the rdxx upload,
        /// and successList_email holds IDs needing the wtdb upload. failList_email holds IDs whose
        /// ba_flag and wtdbUpload_flag are both "1". rdxxFailList and wtdbFailList hold IDs the
        /// upload rejected.
        /// </summary>
        List<string> sucessList;
        List<string> failList_email;
        List<string> successList_email;
        List<string> rdxxFailList;
        List<string> wtdbFailList;

        /// <summary>
        /// 分批发送数据
        /// </summary>
        private void SendMail()
        {
            try
            {
                int index = 0;
                // Full batches are taken while more than one batch size remains. With 250 rows and
                // a size of 100, rows 0–99 and 100–199 go in the loop. Then 250 − 200 = 50 is not
                // over 100, so the loop stops.
                while (DataCollection.Count - index * GlobalSystemParam.KhxxInterfaceMaxCount > GlobalSystemParam.KhxxInterfaceMaxCount)
                {
                    List<khxx_info> batchList = new List<khxx_info>(DataCollection.ToList().GetRange(index * GlobalSystemParam.KhxxInterfaceMaxCount, GlobalSystemParam.KhxxInterfaceMaxCount));
                    DatabaseManipulation(batchList);
                    index++;
                }
                // The remainder becomes the last batch. In the 250-row case this is GetRange(200,
                // 50). With exactly 200 rows it is GetRange(100, 100). With no rows, an empty list
                // is still passed on.
                List<khxx_info> lastList = new List<khxx_info>(DataCollection.ToList().GetRange(index * GlobalSystemParam.KhxxInterfaceMaxCount, DataCollection.Count - index * GlobalSystemParam.KhxxInterfaceMaxCount));
                DatabaseManipulation(lastList);
                // Clearing the guard here allows the next create-record click. The catch block
                // below clears it too.
                isRecordSelect = false;
            }
            catch (Exception ex)
            {
                // If a batch throws, the rows still in StrtingLogCollection move to
                // FailLogCollection marked 发送失败. Later batches are not attempted.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (UpdownLoadLogViewModel.instance != null)
                    {
                        if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
                        {
                            foreach (khxx_info item in UpdownLoadLogViewModel.instance.StrtingLogCollection)
                            {
                                item.sendStates = "发送失败";
                                item.sendTime = DateTime.Now;
                                UpdownLoadLogViewModel.instance.FailLogCollection.Add(item);
                            }
                            UpdownLoadLogViewModel.instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
                            // FTCSViewModel.Instance mirrors the fail count from the log view
                            // model.
                            FTCSViewModel.Instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
                        }
                        UpdownLoadLogViewModel.instance.StrtingLogCollection.Clear();
                        UpdownLoadLogViewModel.instance.CountTotal = 0;
                        UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                    }
                }));
                CommonFunctions.WriteExceptionLog(ex, "SendMail");
                isRecordSelect = false;
            }
        }

        /// <summary>
        /// 处理一批数据
        /// </summary>
        private void DatabaseManipulation(List<khxx_info> _infolist)
        {
            // These lists are instance fields shared with the helper methods, so they are emptied
            // first to keep one batch's IDs from leaking into the next.
            sucessList.Clear();
            successList_email.Clear();
            failList_email.Clear();
            rdxxFailList.Clear();
            wtdbFailList.Clear();
            List<SendEmailModel> models = new List<SendEmailModel>();

            // InsertRecordInfo both writes khxx_record rows and fills the classification lists. If
            // its SQL fails, the batch stops here with nothing uploaded or emailed.
            if (InsertRecordInfo(_infolist))
            {
                foreach (var item in _infolist)
                {
                    // Records are marked 发送成功 here, before any upload or email has been tried.
                    item.sendStates = "发送成功";
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (UpdownLoadLogViewModel.instance == null)
                    {
                        // The shared log view model is created on first use. This guarantees it
                        // exists for the final dispatcher block of this method.
                        UpdownLoadLogViewModel.instance = new UpdownLoadLogViewModel();
                    }
                    UpdownLoadLogViewModel.instance.StrtingLogCollection = new ObservableCollection<khxx_info>(_infolist);
                    foreach (khxx_info item in UpdownLoadLogViewModel.instance.StrtingLogCollection)
                    {
                        item.sendTime = DateTime.Now;
                    }
                    UpdownLoadLogViewModel.instance.CountTotal = UpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                    // The instance's CountTotal is set to this batch's size.
                    // FTCSViewModel.Instance.CountTotal builds up across batches.
                    FTCSViewModel.Instance.CountTotal += UpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                    UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                }));
            }
            else
            {
                return;
            }

            // checkHaveSendEmail must run before UploadInterfaceInfo, because the upload reads
            // interface rows through _bizLogic for the IDs held in sucessList and
            // successList_email.
            checkHaveSendEmail(_infolist);
            UploadInterfaceInfo();

            // Each status update is guarded by a count check. This keeps vupdateHaveSendEmail from
            // being called with an empty ID list here.
            if (rdxxFailList.Count > 0)
            {
                vupdateHaveSendEmail(rdxxFailList, "日单信息发送错误", "riskCheck_taskinfo");
            }
            // Set difference gives the rdxx IDs the upload accepted. For example, with sucessList
            // {A, B, C} and rdxxFailList {B}, the result is {A, C}.
            List<string> rdxxsuccess = sucessList.Except(rdxxFailList).ToList();
            if (rdxxsuccess.Count > 0)
            {
                vupdateHaveSendEmail(rdxxsuccess, "发送成功", "riskCheck_taskinfo");
            }

            if (wtdbFailList.Count > 0)
            {
                vupdateHaveSendEmail(wtdbFailList, "日单信息发送错误", "customsInspectionSend_Info");
            }
            // IDs queued for the wtdb upload that the upload did not reject.
            List<string> wtdbsuccess = successList_email.Except(wtdbFailList).ToList();
            if (wtdbsuccess.Count > 0)
            {
                vupdateHaveSendEmail(wtdbsuccess, "委托担保发送错误", "customsInspectionSend_Info");
            }

            // A record gets an email in three cases. It passed both uploads. It needed no rdxx
            // upload and passed wtdb. Or it is in failList_email. Every case builds the same
            // message, with a link from ReportParameterEwmHelper.GetUrl, and uses "" if that
            // returns null.
            foreach (khxx_info item in _infolist)
            {
                string bodyStr = "";
                if (wtdbsuccess.Contains(item.khxx_ID) && rdxxsuccess.Contains(item.khxx_ID))
                {
                    bodyStr = new ReportParameterEwmHelper().GetUrl(item.view_ID, item.name);
                    models.Add(new SendEmailModel()
                    {
                        EMailToAddress = new string[] { item.emailAdd },
                        EMailBoby = bodyStr ?? "",
                        EMailTitle = "通知信息",
                        khxx_ID = item.khxx_ID,
                    });
                }
                else if (!sucessList.Contains(item.khxx_ID) && wtdbsuccess.Contains(item.khxx_ID))
                {
                    bodyStr = new ReportParameterEwmHelper().GetUrl(item.view_ID, item.name);
                    models.Add(new SendEmailModel()
                    {
                        EMailToAddress = new string[] { item.emailAdd },
                        EMailBoby = bodyStr ?? "",
                        EMailTitle = "通知信息",
                        khxx_ID = item.khxx_ID,
                    });
                }
                else if (failList_email.Contains(item.khxx_ID))
                {
                    bodyStr = new ReportParameterEwmHelper().GetUrl(item.view_ID, item.name);
                    models.Add(new SendEmailModel()
                    {
                        EMailToAddress = new string[] { item.emailAdd },
                        EMailBoby = bodyStr ?? "",
                        EMailTitle = "通知信息",
                        khxx_ID = item.khxx_ID,
                    });
                }
            }
            // rdxxsuccess is widened with the wtdb successes and failList_email IDs, skipping
            // duplicates. It becomes the list that SendEmails marks as sent.
            if (models.Count > 0)
            {
                foreach (var item in wtdbsuccess)
                {
                    if (!rdxxsuccess.Contains(item))
                    {
                        rdxxsuccess.Add(item);
                    }
                }
                foreach (var item in failList_email)
                {
                    if (!rdxxsuccess.Contains(item))
                    {
                        rdxxsuccess.Add(item);
                    }
                }
                SendEmails(models, rdxxsuccess, _infolist);
            }

            // Any records still in StrtingLogCollection when the batch ends are moved to
            // FailLogCollection marked 发送失败. The instance is not null here, because the early
            // return skips this block whenever the creation branch above did not run.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
                {
                    foreach (khxx_info item in UpdownLoadLogViewModel.instance.StrtingLogCollection)
                    {
                        item.sendStates = "发送失败";
                        item.sendTime = DateTime.Now;
                        UpdownLoadLogViewModel.instance.FailLogCollection.Add(item);
                    }
                    UpdownLoadLogViewModel.instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
                    FTCSViewModel.Instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
                    UpdownLoadLogViewModel.instance.StrtingLogCollection.Clear();
                }
                // CountTotal goes back to 0 whether or not any records were moved to the failure
                // log.
                UpdownLoadLogViewModel.instance.CountTotal = 0;
                UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
            }));
        }

        /// <summary>
        /// 写入记录并分类待上传数据
        /// </summary>
        private bool InsertRecordInfo(List<khxx_info> b)
        {
            bool result;
            try
            {
                List<string> sqlExecurtList = new List<string>();
                Dictionary<string, string> d;
                foreach (khxx_info item in b)
                {
                    // A khxx_record row is inserted only for records with no record_ID yet, keyed
                    // by a fresh GUID. ba_flag is written only when it is "1".
                    if (string.IsNullOrEmpty(item.record_ID))
                    {
                        d = new Dictionary<string, string>();
                        d.Add("wqGuid", Guid.NewGuid().ToString());
                        d.Add("customs_ID", item.khxx_ID);
                        d.Add("nsrdj_no", item.nsrdj_no ?? GlobalSystemParam.Null);
                        if ("1".Equals(item.ba_flag))
                        {
                            d.Add("ba_flag", "1");
                        }

                        sqlExecurtList.Add(_bizLogic.InsertSql("khxx_record", d));
                    }
                    // Classification: if ba_flag is not "1", a missing tmsba_flag sends the ID to
                    // sucessList and a missing wtdb_flag sends it to successList_email. If ba_flag
                    // is "1" and wtdbUpload_flag is not, only the wtdb check applies. If both are
                    // "1", the ID goes to failList_email.
                    if (!"1".Equals(item.ba_flag))
                    {
                        if (!"1".Equals(item.tmsba_flag))
                        {
                            sucessList.Add(item.khxx_ID);
                        }
                        if (!"1".Equals(item.wtdb_flag))
                        {
                            successList_email.Add(item.khxx_ID);
                        }
                    }
                    else if (!"1".Equals(item.wtdbUpload_flag))
                    {
                        if (!"1".Equals(item.wtdb_flag))
                        {
                            successList_email.Add(item.khxx_ID);
                        }
                    }
                    else
                    {
                        // These IDs skip both uploads but are still emailed by
                        // DatabaseManipulation.
                        failList_email.Add(item.khxx_ID);
                    }
                }
                // The batch result is whatever UserDefineExecute returns for the collected
                // inserts. The classification lists are filled either way.
                result = _bizLogic.UserDefineExecute(sqlExecurtList);
            }
            catch (Exception ex)
            {
                // Any exception gives false, and DatabaseManipulation then stops the batch.
                CommonFunctions.WriteExceptionLog(ex, "InsertRecordInfo");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 上传备案及委托担保信息
        /// </summary>
        private void UploadInterfaceInfo()
        {
            try
            {
                // Builds a quoted, comma-separated ID list for an SQL IN clause. For IDs A and B,
                // appending gives ",'A','B'", and dropping the first character leaves "'A','B'".
                // An empty list stays "".
                StringBuilder jsonBuilderSucess = new StringBuilder();
                foreach (var item in sucessList)
                {
                    jsonBuilderSucess.Append(",'" + EscapeSql(item) + "'");
                }
                if (jsonBuilderSucess.Length > 0)
                {
                    jsonBuilderSucess.Remove(0, 1);
                }

                StringBuilder jsonBuilderSucess_Email = new StringBuilder();
                foreach (var item in successList_email)
                {
                    jsonBuilderSucess_Email.Append(",'" + EscapeSql(item) + "'");
                }
                if (jsonBuilderSucess_Email.Length > 0)
                {
                    jsonBuilderSucess_Email.Remove(0, 1);
                }
                // Fetches the interface rows for both ID lists. The false argument is passed to
                // both lookups.
                List<InterfaceRdxxInfo> customsList = _bizLogic.GetInterfaceRdxxList(jsonBuilderSucess.ToString(), false);
                List<InterfaceWtdbInfo> entrustTheListm = _bizLogic.GetInterfaceWtdbList(jsonBuilderSucess_Email.ToString(), false);
                // The upload is skipped when neither lookup returns rows, and the fail lists stay
                // empty.
                if (customsList.Count > 0 || entrustTheListm.Count > 0)
                {
                    InterfaceReturnData Data = _bizLogic.UploadKKBAInfo(entrustTheListm, customsList);
                    if (Data != null)
                    {
                        // A flag other than "1" means a partial or full rejection. The err.rdxx
                        // and err.wtdb lists returned by the service replace the fail-list fields,
                        // and only the non-null ones are used.
                        if (Data.flag != "1")
                        {
                            if (Data.err.rdxx != null)
                            {
                                rdxxFailList = Data.err.rdxx;
                            }
                            if (Data.err.wtdb != null)
                            {
                                wtdbFailList = Data.err.wtdb;
                            }
                        }
                    }
                    else
                    {
                        // A null reply counts as total failure. Copies of both queued lists become
                        // the fail lists.
                        rdxxFailList = new List<string>(sucessList);
                        wtdbFailList = new List<string>(successList_email);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UploadInterfaceInfo");
            }
        }

        /// <summary>
        /// Sends the prepared emails, then updates khxx_info status. successList is the widened ID
        /// list built by DatabaseManipulation.
        /// </summary>
        public void SendEmails(List<SendEmailModel> emailModels, List<string> successList,List< khxx_info> khxxlist)
        {
            SendEmailBusiness emailbiz = new SendEmailBusiness(2);
            bool result = true;
             
            List<string> faillist = new List<string>();
            if (emailModels.Count > 0)
            {
                
                // SendEmailsDetails adds undelivered khxx_ID values to faillist. When it returns
                // false, no status is written at all.
                result = emailbiz.SendEmailsDetails(emailModels, faillist, khxxlist);
                if (result)
                {
                    if (faillist.Count > 0)
                    {
                        // Undelivered IDs are stored as webservice错误 with send_flag=1.
                        vupdateHaveSendEmail(faillist, "webservice错误", "");
                    }
                    List<string> successListQQ = successList.Except(faillist).ToList();
                    // The remaining IDs are updated twice, so their final sendStates is 己发送 and
                    // send_flag is 1.
                    vupdateHaveSendEmail(successListQQ, "发送成功", "");
                    vupdateHaveSendEmail(successListQQ, "己发送", "");
                }
             }
        }

        /// <summary>
        /// 更新发送状态
        /// </summary>
        private bool vupdateHaveSendEmail(List<string> itemlist, string str,string table="")
        {
            try
            {
                // Each ID is escaped and quoted with a trailing comma. TrimEnd(',') then removes
                // the last comma, so A and B become "'A','B'".
                StringBuilder jsonBuilder = new StringBuilder();
                foreach (var item in itemlist)
                {
                    jsonBuilder.Append(string.Format("'{0}',", EscapeSql(item)));
                }
                string sqlExect = "";
                // The status string picks the UPDATE. For the two error strings, table also picks
                // the target: "riskCheck_taskinfo" updates khxx_info by wqGuid with send_flag=3,
                // and "customsInspectionSend_Info" updates that table by customs_ID with
                // send_flag=2.
                if (str == "委托担保发送错误")
                {
                    if (table == "riskCheck_taskinfo")
                    {
                        sqlExect = "update khxx_info set sendStates='委托担保发送错误',send_flag=3 where wqGuid in("
                                 + jsonBuilder.ToString().TrimEnd(',') + ")";
                    }
                    else if (table == "customsInspectionSend_Info")
                    {
                        sqlExect = "update customsInspectionSend_Info set send_flag=2,wireState= '委托担保发送错误' where customs_ID in("
                                 + jsonBuilder.ToString().TrimEnd(',') + ")";
                    }
                }
                else if (str == "日单信息发送错误")
                {
                    if (table == "riskCheck_taskinfo")
                    {
                        sqlExect = "update khxx_info set sendStates='日单信息发送错误',send_flag=3 where wqGuid in("
                                 + jsonBuilder.ToString().TrimEnd(',') + ")";
                    }
                    else if (table == "customsInspectionSend_Info")
                    {
                        sqlExect = "update customsInspectionSend_Info set send_flag=2,wireState= '日单信息发送错误' where customs_ID in("
                                 + jsonBuilder.ToString().TrimEnd(',') + ")";
                    }
                }
                else if (str == "发送成功")
                {
                    // For the success-type strings, table is ignored and khxx_info is always
                    // updated by wqGuid with send_flag=1.
                    sqlExect = "update khxx_info set sendStates='发送成功',send_flag=1 where wqGuid in("
                             + jsonBuilder.ToString().TrimEnd(',') + ")";
                }
                else if (str == "webservice错误")
                {
                    sqlExect = "update khxx_info set sendStates='webservice错误',send_flag=1 where wqGuid in("
                             + jsonBuilder.ToString().TrimEnd(',') + ")";
                }
                else if (str == "己发送")
                {
                    sqlExect = "update khxx_info set sendStates='己发送',send_flag=1 where wqGuid in("
                             + jsonBuilder.ToString().TrimEnd(',') + ")";
                }
                // The result is true only when at least one row was affected. Exceptions are
                // logged and turned into false.
                int rt = _intelligentReport.ExecuteSql(sqlExect);
                return rt > 0 ? true : false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "vupdateHaveSendEmail");
                return false;
            }

        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. Null stays null, and string concatenation then adds it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 按钮功能
        /// <summary>
        /// 生成备案
        /// </summary>
        private void btnCreateBaClick(Window wnd)
        {
            try
            {
                tWindow = wnd;
                // A second click while isRecordSelect is still true does nothing. The flag stays
                // set until SendMail clears it.
                if (isRecordSelect)
                {
                    return;
                }
                isRecordSelect = true;

                System.Threading.Tasks.Task.Factory.StartNew(() => { });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "btnCreateBaClick");
            }
        }
        #endregion
    }
}
