/*
 * Runs the user-selected year-end data download and check items on a background thread and reports
 * the outcome through bound properties and flyouts. StartCheckDL resets each selected model, then
 * CheckingModel calls each model's CheckMethod in order; the download and feedback methods here
 * serve as those check methods. Each check method appends its outcome to resultList and its
 * message text to str, and stops the run once any entry lacks code "200". The commands decide
 * whether a CA password has to be collected before StartCheckDL runs, and CancelCommand discards
 * the accumulated results between runs.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ResourceDic.Helper;
using WelveLio;
using DradaZo.Bgd;
using DradaZo.YearEndSettlement;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DradaZo;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 数据下载
    /// </summary>
    public partial class OutsideDataDownloadViewModel : YearEndSettlementViewModel
    {

        #region 字段
        /// <summary>
        /// 年度计划汇缴客户端中间层
        /// </summary>
        private readonly YearEndSettleMiddleLogic middleLogic;
        /// <summary>
        /// 政府采购CA管理
        /// </summary>
        private readonly IntelligentBussinessInformationCheckScore caLogic;

        /// <summary>
        /// One entry per executed check item; an entry with a code other than "200" marks that item
        /// as failed, which ends the run in CheckingModel and switches StartCheckDL to its failure
        /// display.
        /// </summary>
        private List<InterfaceResultEntity> resultList;

        private Visibility skipCommandVsibility;
        public Visibility SkipCommandVsibility
        {
            get { return skipCommandVsibility; }
            set
            {
                skipCommandVsibility = value;
                RaisePropertyChanged("SkipCommandVsibility");
            }
        }

        private bool isFlyoutOpen;

        /// <summary>
        /// GoToLoginControl_Flyout是否打开
        /// </summary>
        public bool IsFlyoutOpen { get { return isFlyoutOpen; } set { isFlyoutOpen = value; RaisePropertyChanged(() => IsFlyoutOpen); } }

        /// <summary>
        /// 卡公安Flyout是否打开
        /// </summary>
        public bool IsKAKFlyoutOpen { get { return isKAKFlyoutOpen; } set { isKAKFlyoutOpen = value; RaisePropertyChanged(() => IsKAKFlyoutOpen); } }


        private bool isKAKFlyoutOpen;

        /// <summary>
        /// 开始业务办理按钮可用属性
        /// </summary>
        public bool IsEnable { get { return isEnable; } set { isEnable = value; RaisePropertyChanged("IsEnable"); } }


        private bool isEnable;

        public Visibility ResultPic { get { return resultPic; } set { resultPic = value; RaisePropertyChanged("ResultPic"); } }

        private Visibility resultPic;

        public Visibility IsVisible { get { return isVisible; } set { isVisible = value; RaisePropertyChanged("IsVisible"); } }

        private Visibility isVisible;

        public string ExportDriectoryText { get { return exportDriectoryText; } set { exportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); } }

        private string exportDriectoryText;
        /// <summary>
        /// Collects the message text of every executed check item in run order; StartCheckDL copies
        /// it into ExportDriectoryText once the run ends.
        /// </summary>
        public StringBuilder str;

        public string Password { get { return password; } set { password = value; RaisePropertyChanged("Password"); } }

        private string password;

        public Visibility KakErrorShow { get { return kakErrorShow; } set { kakErrorShow = value; RaisePropertyChanged("KakErrorShow"); } }

        private Visibility kakErrorShow;

        /// <summary>
        /// 检查完成提示是否显示
        /// </summary>
        public bool IsComplateVisible { get { return isComplateVisible; } set { isComplateVisible = value; RaisePropertyChanged(() => IsComplateVisible); } }

        private bool isComplateVisible;

        public string ResultText { get { return resultText; } set { resultText = value; RaisePropertyChanged(() => ResultText); } }

        private string resultText;
        #endregion

        #region  成员方法

        #region 开始检查下载数据

        /// <summary>
        /// Does nothing when no model is selected. The result lists are not cleared here;
        /// CancelCommand replaces str and resultList, so the entries left by a previous run still
        /// count until it is invoked.
        /// </summary>
        public void StartCheckDL()
        {
            if (CheckModels.Where(b => b.IsSelected).Any())
            {
                IsEnable = false;
                IsComplateVisible = true;
                ResultText = "";
                ResultPic = Visibility.Visible;

                // Resets the state and error text of every model, including unselected ones, on
                // the calling thread before the background work begins, so the view shows no state
                // left over from the previous run.
                var list = CheckModels.ToList();
                list.ForEach(b => { b.CheckState = ItemState.None; b.ErrorMsg = String.Empty; });

                // The checks run on a thread-pool task so the UI stays responsive; every property
                // change the view reacts to is marshalled back through
                // Application.Current.Dispatcher.Invoke.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var models = CheckModels;
                        CheckingModel(models, CancellationToken.None);

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // A single failed entry is enough to switch the display to the failure
                            // text and icon; later failures only repeat the same assignments.
                            foreach (var item in resultList)
                            {
                                if (item.code != "200")
                                {
                                    IsComplateVisible = false;
                                    ResultText = "检查失败";
                                    IsVisible = Visibility.Visible;
                                    ResultPic = Visibility.Collapsed;
                                }
                            }
                            // The collected messages are shown whether the run succeeded or
                            // failed, and the button is enabled again in both cases.
                            ExportDriectoryText = str.ToString();
                            IsFlyoutOpen = true;
                            IsEnable = true;
                        }));

                    }
                    catch (Exception ex)
                    {
                        // Any exception escaping CheckingModel, including one thrown by a check
                        // method, ends here: the user sees a fixed failure message and the
                        // exception goes to the log.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ExportDriectoryText = "检查过程中出现无法预料的错误：请联系开发人员解决";
                            ResultText = "检查失败";
                            IsFlyoutOpen = true;
                            IsEnable = true;
                            IsVisible = Visibility.Visible;
                            ResultPic = Visibility.Collapsed;
                        }));
                        //记录日志
                        CommonFunctions.WriteExceptionLog(ex, "检查数据中出现异常!");
                    }

                });
            }
        }

        #endregion
        #region 检查项逻辑
        /// <summary>
        /// 检查业务
        /// </summary>
        public void CheckingModel(IEnumerable<CheckYearEndSettlementModelBase> models, CancellationToken cancellationToken)
        {
            // Walks CheckModels in order, skipping unselected items. Example: with three selected
            // items, if the second adds an entry whose code is not "200", the test before the
            // third breaks the loop, so the third keeps the None state set in StartCheckDL.
            foreach (var model in CheckModels)
            {
                if (model.IsSelected)
                {
                    if (resultList != null && resultList.Where(b => b.code != "200").Count() > 0)
                    {
                        break;
                    }
                    // The state is set to Running through the dispatcher before the check so the
                    // view can show progress while the blocking call runs on the background
                    // thread.
                    Application.Current.Dispatcher.Invoke(new Action(() => model.CheckState = ItemState.Running));
                    var msg = ItemState.None;
                    if (model.CheckMethod != null)
                    {
                        // The second argument is passed as null, so check methods here must not
                        // depend on it; an item without a CheckMethod ends with state None.
                        msg = model.CheckMethod(model, null);
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        model.CheckState = msg;
                    }));
                }
            }
        }

        #endregion

        #region 反馈数据下载
        /// <summary>
        /// 反馈数据下载
        /// </summary>
        public ItemState FeedBackDownLoad()
        {
            // Both years come from the local clock: the previous and the current calendar year,
            // used for every call below.
            string lastYear = (DateTime.Now.Year - 1).ToString();
            string thisYear = DateTime.Now.Year.ToString();

            // Ten calls run in a fixed order: the SC feedback for both years, then the DZ feedback
            // for All, Declare, Payment and Refund, each for the previous year and then the
            // current year. The first response whose code is not "200" stops the sequence.
            var result = middleLogic.FeedbackDownloadSC(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, lastYear);
            if (result.code != "200")
            {
                // ItemState.Pass is what this file returns for a failed step; the callers treat
                // every state other than Success as failure.
                return ItemState.Pass;
            }
            result = middleLogic.FeedbackDownloadSC(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, thisYear);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, lastYear, ETRIMP_Common.CommonEnum.YcsbDzType.All);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, thisYear, ETRIMP_Common.CommonEnum.YcsbDzType.All);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, lastYear, ETRIMP_Common.CommonEnum.YcsbDzType.Declare);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, thisYear, ETRIMP_Common.CommonEnum.YcsbDzType.Declare);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, lastYear, ETRIMP_Common.CommonEnum.YcsbDzType.Payment);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, thisYear, ETRIMP_Common.CommonEnum.YcsbDzType.Payment);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, lastYear, ETRIMP_Common.CommonEnum.YcsbDzType.Refund);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            result = middleLogic.DZFeedbackDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, thisYear, ETRIMP_Common.CommonEnum.YcsbDzType.Refund);
            if (result.code != "200")
            {
                return ItemState.Pass;
            }
            // Success is returned only after all ten responses carried code "200".
            return ItemState.Success;
        }

        /// <summary>
        /// Wraps FeedBackDownLoad as a check method. It adds a "200" entry on success and an entry
        /// with an empty code on failure, so a failed feedback download stops the remaining items
        /// in CheckingModel.
        /// </summary>
        private ItemState FeedBackDownLoadCheck(CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            ItemState state = FeedBackDownLoad();
            if (state == ItemState.Success)
            {
                str.Append("");
                resultList.Add(new InterfaceResultEntity { code = "200", body = "" });
            }
            else
            {
                // The error text is the previous year followed directly by the current year, since
                // both separators are empty strings; the same text becomes the body of the failure
                // entry.
                model.ErrorMsg = string.Concat(DateTime.Now.Year - 1, "", DateTime.Now.Year, "");
                str.Append(model.ErrorMsg);
                resultList.Add(new InterfaceResultEntity { code = "", body = string.Concat(DateTime.Now.Year - 1, "", DateTime.Now.Year, "") });
            }
            return state;
        }

        /// <summary>
        /// Follows the same steps as FeedBackDownLoadCheck: it calls FeedBackDownLoad, records the
        /// outcome in str and resultList, and sets the model's error text on failure.
        /// </summary>
        private ItemState FeedBackDownLoadCheck2(CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            ItemState state = FeedBackDownLoad();
            if (state == ItemState.Success)
            {
                str.Append("");
                resultList.Add(new InterfaceResultEntity { code = "200", body = "" });
            }
            else
            {
                model.ErrorMsg = string.Concat(DateTime.Now.Year - 1, "", DateTime.Now.Year, "");
                str.Append(model.ErrorMsg);
                resultList.Add(new InterfaceResultEntity { code = "", body = string.Concat(DateTime.Now.Year - 1, "", DateTime.Now.Year, "") });
            }
            return state;
        }
        #endregion

        #region 数据下载项
        /// <summary>
        /// Downloads BGD data with the stored CA password for the given date range. Every response,
        /// successful or not, is added to resultList, so a failure here ends the run.
        /// </summary>
        private ItemState DownloadBgdSC(string beginDate, string endDate, CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            var result = middleLogic.BGDDownload(GlobalSystemParam.Cpcode, caLogic.GetCaPassword(), beginDate, endDate, "");
            resultList.Add(result);
            if (result.code == "200")
            {
                // On success the body is cast to DownloadCountEntity, and a body of any other type
                // throws at this cast. Example: addCount 12 and skipCount 3 append "12 3。".
                str.Append(((DownloadCountEntity)result.body).addCount + " " +
                    ((DownloadCountEntity)result.body).skipCount + "。");
                // The SC-side check of the downloaded range runs only after a successful download;
                // its return value is not used.
                middleLogic.BGDCheckSC(beginDate, endDate);
                return ItemState.Success;
            }
            model.ErrorMsg = result.msg;
            str.Append(result.msg);
            return ItemState.Pass;
        }

        /// <summary>
        /// 地贷办理
        /// </summary>
        private ItemState DownloadDlzm(string beginDate, string endDate, CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            // Uses the company and area codes, not the CA password, for the DLZM download.
            var result = middleLogic.DLZMDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, beginDate, endDate, "");
            resultList.Add(result);
            if (result.code == "200")
            {
                // The DLData_ALLExist message is tested before the body is read, so that outcome
                // counts as Success without reading the counts and without calling DLZMCheck.
                if (result.msg == ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.DLData_ALLExist.ToString())
                {
                    str.Append("地贷办理无需要下载的数据。");
                    return ItemState.Success;
                }
                str.Append(((DownloadCountEntity)result.body).addCount + " " +
                    ((DownloadCountEntity)result.body).skipCount + "。");
                middleLogic.DLZMCheck(beginDate, endDate);
                return ItemState.Success;
            }
            model.ErrorMsg = result.msg;
            str.Append(result.msg);
            return ItemState.Pass;
        }

        /// <summary>
        /// Same flow as DownloadBgdSC, except that a successful download is followed by the WM-side
        /// check.
        /// </summary>
        private ItemState DownloadBgdWM(string beginDate, string endDate, CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            var result = middleLogic.BGDDownload(GlobalSystemParam.Cpcode, caLogic.GetCaPassword(), beginDate, endDate, "");
            resultList.Add(result);
            if (result.code == "200")
            {
                str.Append(((DownloadCountEntity)result.body).addCount + " " +
                  ((DownloadCountEntity)result.body).skipCount + "。");
                middleLogic.BGDCheckWM(beginDate, endDate);
                return ItemState.Success;
            }
            model.ErrorMsg = result.msg;
            str.Append(result.msg);
            return ItemState.Pass;
        }

        /// <summary>
        /// 工抵房
        /// </summary>
        private ItemState DownloadFp(string beginDate, string endDate, CheckYearEndSettlementModelBase model, IEnumerable<CheckYearEndSettlementModelBase> models)
        {
            // FP download with no follow-up check call; a message equal to FPData_NotExist is
            // treated as success with nothing downloaded.
            var result = middleLogic.FPDownload(GlobalSystemParam.Cpcode, GlobalSystemParam.TheAreaCode, beginDate, endDate);
            resultList.Add(result);
            if (result.code == "200")
            {
                if (result.msg == ETRIMP_Common.CommonEnum.InterfaceResultCodeEnum.FPData_NotExist.ToString())
                {
                    str.Append("工抵房无需要下载的数据。");
                    return ItemState.Success;
                }
                str.Append(((DownloadCountEntity)result.body).addCount + " " +
                    ((DownloadCountEntity)result.body).skipCount + "。");
                return ItemState.Success;
            }
            model.ErrorMsg = result.msg;
            str.Append(result.msg);
            return ItemState.Pass;
        }
        #endregion

        #region 检查实名数据下载
        /// <summary>
        /// 检查实名数据下载
        /// </summary>
        public bool Check(ref string msg)
        {
            // msg is cleared first, so a true result always comes with an empty message.
            msg = string.Empty;
            try
            {
                // The device check uses the stored CA password. A non-"200" code passes the
                // service message back to the caller, and an exception is logged and replaced by a
                // fixed message; every failure returns false.
                BgdDownloadResult result = new BgdDownloadHelper().DeviceCheck(caLogic.GetCaPassword());

                if (result.code == "200")
                {
                    return true;
                }
                else
                {
                    msg = result.Msg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                msg = "诊断程序执行失败,请联系系统管理员";
                CommonFunctions.WriteExceptionLog(ex, "实名校验检查过程出错");
                return false;
            }
        }

        #endregion

        #endregion
        #region 按钮方法
        /// <summary>
        /// Each read of these expression-bodied properties builds a new RelayCommand. Setting
        /// DialogResult closes the window that was passed in when it was opened with ShowDialog.
        /// </summary>
        public ICommand BtnCloseCommand => new RelayCommand<Window>((b) =>
        {
            if (b != null)
            {
                (b as Window).DialogResult = true;
            }
        }
        );
        public ICommand OneBtnDownload => new RelayCommand<Window>((b) =>
        {
            // Unless CAGJCompanyUsing is set, the BGDPassword node is created empty in the options
            // XML when it is missing, so later reads of that node find it.
            if (!ETRIMP_Common.GlobalSystemParam.CAGJCompanyUsing)
            {
                OptionXmlCommon xc = new OptionXmlCommon();
                if (xc.IsNodeNotExist("NHibernate_WorkFlowWPF/BGDPassword", "BGDPassword"))
                {
                    xc.CreateNode("NHibernate_WorkFlowWPF/BGDPassword", "BGDPassword", "");
                }
            }
            // The run starts at once when no selected model passes this Title comparison; the
            // stored CA password is consulted only when at least one does.
            if (CheckModels.Count(c => c.IsSelected && c.Title == "") <= 0)
            {
                StartCheckDL();
                return;
            }
            //检查是否有存储过政府采购口令
            if (string.IsNullOrEmpty(caLogic.GetCaPassword()))
            {
                // With no stored password the password flyout opens instead, and OkCommand starts
                // the run after the password has been saved.
                IsKAKFlyoutOpen = true;
                return;
            }
            StartCheckDL();
        });
        public ICommand CancelCommand => new RelayCommand<Window>((b) =>
        {
            // Discards the previous run's messages and results; without this, a failed entry left
            // in resultList would stop the next run before its first selected item.
            str = new StringBuilder();
            IsFlyoutOpen = false;
            IsEnable = true;
            resultList = new List<InterfaceResultEntity>();
        }
            );
        public ICommand OkCommand => new RelayCommand<Window>((b) =>
        {
            // An empty password and a failed save both show the same error marker and leave the
            // password flyout open.
            if (string.IsNullOrEmpty(this.Password))
            {
                KakErrorShow = Visibility.Visible;
                return;
            }
            // A return value of zero or less from SaveCaPassword is treated as a failed save.
            int result = caLogic.SaveCaPassword(Password);
            if (result <= 0)
            {
                KakErrorShow = Visibility.Visible;
                return;
            }

            // Closes the password flyout, opens the result flyout right away and starts the run,
            // which opens the result flyout again when it finishes.
            IsKAKFlyoutOpen = false;
            IsFlyoutOpen = true;
            StartCheckDL();
        });
        #endregion
    }
}
