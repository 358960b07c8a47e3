/*
 * View model for a dialog that rolls back ("recovers") a declaration for the period in Sb_ym, plus
 * Sb_pc on the RUNSystem path. CancelSb validates the inputs, then runs LoadCancelData on a worker
 * task. LoadCancelData fills two dictionaries with table names for the current system type and
 * runs CheckCxData or CheckBgData into errmsglist. If that list is empty, it calls CancelSbSC or
 * CancelSbWM, which build a batch of SQL statements, run it through DataBizLogic, and report the
 * result on the UI thread. Otherwise each entry is shown in turn as a prompt, and ContinueCancel
 * starts the rollback once the user has acknowledged all of them.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using TorvoNix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class RecoverDeclareViewModel : ObservableObject
    {
        /// <summary>
        /// Set once the dialog is cancelled through CancelWindow; it stops a later rollback and
        /// keeps the finished rollback from setting DialogResult on the closed window.
        /// </summary>
        bool _IsCancel = false;
        /// <summary>
        /// Queue of check results filled by CheckCxData and CheckBgData; ShowErrMsg and
        /// ContinueCancel remove entries from the front one at a time, and its count decides
        /// whether the rollback runs at once.
        /// </summary>
        List<string> errmsglist = new List<string>();
        System.Windows.Window thiswin;
        private bool _IsFSZC;
        private string _ErrowText;
        /// <summary>
        /// Keys are the table names whose flags CancelSbSC resets; it is filled only on the
        /// TB_CXSJSBSystem path and cleared before each run.
        /// </summary>
        private Dictionary<string, string> cxData;
        /// <summary>
        /// Keys are the table names handled by both rollback methods; values are display labels,
        /// some of them empty. It is cleared in CancelSb because LoadCancelData uses Add, which
        /// throws on a duplicate key.
        /// </summary>
        private Dictionary<string, string> sbztbg1Data;
        private string _TextPrompt;
        private Visibility _VisibilityPc;
        private string _TitleSb_ym;
        private string _sb_ym;
        private string _sb_pc;
        private readonly DataBizLogic _DataBizLogic;
        private bool _IsOpenPrompt;
        private Visibility _ProgressBarVisibility;

        /// <summary>
        /// isDbts becomes _IsFSZC, which picks the tables used in LoadCancelData and CancelSbWM.
        /// Only RUNSystem shows the period-number input and uses the period-style title; every
        /// other system type hides it.
        /// </summary>
        public RecoverDeclareViewModel(string sb_ym, string sb_pc, Window thisWin, bool isDbts)
        {
            cxData = new Dictionary<string, string>();
            sbztbg1Data = new Dictionary<string, string>();
            _DataBizLogic = new DataBizLogic();
            ProgressBarVisibility = Visibility.Collapsed;
            this._IsFSZC = isDbts;
            this.thiswin = thisWin;
            this.Sb_ym = sb_ym;
            this.Sb_pc = sb_pc;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.RUNSystem)
            {
                VisibilityPc = Visibility.Visible;
                TitleSb_ym = "(所属期)";
            }
            else
            {
                VisibilityPc = Visibility.Collapsed;
                TitleSb_ym = "(所属月)";
            }
        }

        public string ErrowText
        {
            get
            {
                return _ErrowText;
            }
            set
            {
                _ErrowText = value;
                RaisePropertyChanged("ErrowText");
            }
        }

        public string TextPrompt
        {
            get
            {
                return _TextPrompt;
            }
            set
            {
                _TextPrompt = value;
                RaisePropertyChanged("TextPrompt");
            }
        }

        public Visibility VisibilityPc
        {
            get
            {
                return _VisibilityPc;
            }
            set
            {
                _VisibilityPc = value;
                RaisePropertyChanged("VisibilityPc");
            }
        }

        public string TitleSb_ym
        {
            get
            {
                return _TitleSb_ym;
            }
            set
            {
                _TitleSb_ym = value;
            }
        }

        /// <summary>
        /// Setting the period clears ErrowText, so a new choice removes the error from the last
        /// validation before CancelSb checks again.
        /// </summary>
        public string Sb_ym
        {
            get
            {
                return _sb_ym;
            }
            set
            {
                _sb_ym = value;
                ErrowText = string.Empty;
                RaisePropertyChanged("Sb_ym");
            }
        }

        public string Sb_pc
        {
            get
            {
                return _sb_pc;
            }
            set
            {
                _sb_pc = value;
                ErrowText = string.Empty;
                RaisePropertyChanged("Sb_pc");
            }
        }

        public bool IsOpenPrompt
        {
            get
            {
                return _IsOpenPrompt;
            }
            set
            {
                _IsOpenPrompt = value;
                RaisePropertyChanged("IsOpenPrompt");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get
            {
                return _ProgressBarVisibility;
            }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read rather than caching one.
        /// </summary>
        public RelayCommand CommandCancelSb
        {
            get
            {
                return new RelayCommand(CancelSb);
            }
        }

        public RelayCommand CommandContinue
        {
            get
            {
                return new RelayCommand(ContinueCancel);
            }
        }

        public RelayCommand CommandReturn
        {
            get
            {
                return new RelayCommand(ReturnPrompt);
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelWindow);
            }
        }

        public RelayCommand<ExCommandParameter> LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(TextBoxLostFocus);
            }
        }

        public RelayCommand<ExCommandParameter> CommondTextChanged
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(TextBoxTextChanged);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted literal in the string.Format
        /// SQL templates, for example O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Rollback for the non-RUNSystem path. All statements go into one list and run in one
        /// ExcuteSql call, and any affected-row count above zero counts as success.
        /// </summary>
        public void CancelSbSC()
        {
            bool isSuccess = false;
            try
            {
                List<string> sqlList = new List<string>();
                // One flag-reset statement per table key, first from cxData and then from
                // sbztbg1Data, all for the same Sb_ym.
                foreach (var item in cxData)
                {
                    sqlList.Add(_DataBizLogic.RUpd_cxsb_tabnameflag(Sb_ym, item.Key));
                }
                foreach (var item in sbztbg1Data)
                {
                    sqlList.Add(_DataBizLogic.RUpd_cxsb_tabnameflag(Sb_ym, item.Key));
                }
                sqlList.Add(_DataBizLogic.RUpd_cxsb_mxsb(Sb_ym));
                sqlList.Add(_DataBizLogic.SetBgd_sbztBybgdListStr_Sc(string.Format(ETRIMP_Common.Sql.GetBgd_sbztBybgdListStr_1, EscapeSql(Sb_ym))));
                sqlList.Add(_DataBizLogic.CancelSbDlzmBySbymListStr(string.Format(ETRIMP_Common.Sql.GetBgd_sbztBybgdListStr_1, EscapeSql(Sb_ym))));

                // An exception here is logged, and isSuccess stays false, so the user still gets
                // the failure notice below.
                isSuccess = _DataBizLogic.ExcuteSql(sqlList) > 0;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "恢复");
            }
            // This runs on a worker task, so the notification window and DialogResult must be
            // touched through the dispatcher on the UI thread.
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                ElraDor.WPFWindow.WinLowerRightMsg view = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                ElraDor.ViewModel.LowerRightMsgViewModel viewRModel =
                    view.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel;
                viewRModel.Title = "信息";
                if (isSuccess)
                {
                    viewRModel.Text = "恢复完成!";
                    viewRModel.ExplainText_2 = "请再次对数据进行检查复核!";
                    viewRModel.ExplainText_2Visibility = Visibility.Visible;
                }
                else
                {
                    viewRModel.Text = "恢复未完成!";
                    viewRModel.ShowState = ElraDor.ViewModel.ShowState.Error;
                    viewRModel.IsEnableClick = false;
                }
                view.Show();
                // DialogResult is only set when the dialog is still open; after CancelWindow has
                // closed it with false, setting it again is skipped.
                if (!_IsCancel)
                {
                    this.thiswin.DialogResult = true;
                }
            }));
        }

        /// <summary>
        /// Rollback for the RUNSystem path. _IsFSZC picks which tables' status is reset and which
        /// table is queried for the rows whose invoice records must be reverted.
        /// </summary>
        public void CancelSbWM()
        {
            bool isSuccess = false;
            try
            {
                List<string> sqlList = new List<string>();
                DataTable dataTable;
                if (_IsFSZC)
                {
                    sqlList.Add(_DataBizLogic.SetBgd_sbztBybgdListStr_Wm(ETRIMP_Common.Tn.ZC_SBB_BG_ZZS, Sb_ym, Sb_pc));

                    dataTable = _DataBizLogic.QueryTableDataSet(ETRIMP_Common.Tn.ZC_SBB_BG_ZZS, string.Format(ETRIMP_Common.Sql.ZC_BBXX_REVERT, EscapeSql(Sb_ym), EscapeSql(Sb_pc)), "").Tables[0];
                }
                else
                {
                    sqlList.Add(_DataBizLogic.SetBgd_sbztBybgdListStr_Wm(ETRIMP_Common.Tn.ZC_SBB_BG_JBXX, Sb_ym, Sb_pc));

                    dataTable = _DataBizLogic.QueryTableDataSet(ETRIMP_Common.Tn.ZC_SBB_BG_XFS, string.Format(ETRIMP_Common.Sql.ZC_BBXX_REVERT, EscapeSql(Sb_ym), EscapeSql(Sb_pc)), "").Tables[0];
                }
                // For each queried row, Sql.Bg1 holds a combined value. When it is longer than 10
                // characters, it is split into the first 10 and the remainder (14 characters give
                // 10 and 4) for the invoice-update statement.
                foreach (DataRow item in dataTable.Rows)
                {
                    string _nsrsbh = item[ETRIMP_Common.Sql.Bg1].ToString();
                    if (_nsrsbh != null && _nsrsbh.Length > 10)
                    {
                        sqlList.Add(_DataBizLogic.CancleSbUpdateFp(_nsrsbh.Substring(0, 10), _nsrsbh.Substring(10), item["bg_1"].ToString()));
                    }
                    // Electronic-invoice and FENTALIX updates are only added when their global
                    // switches are on, so the statement count per row varies from zero to three.
                    if (GlobalSystemParam.IsHaveDZPDFunction && !string.IsNullOrEmpty(item[ETRIMP_Common.Sql.DzfpBg].ToString()))
                    {
                        sqlList.Add(_DataBizLogic.CancleSbUpdateFpDz(item[ETRIMP_Common.Sql.DzfpBg].ToString(), item["bg_1"].ToString(), item["bg_16"].ToString()));
                    }
                    if (GlobalSystemParam.FENTALIXCompanyUsing)
                    {
                        sqlList.Add(_DataBizLogic.CancleXFSSbUpdateFp(_nsrsbh, item["bg_1"].ToString()));
                    }
                }
                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    // The filter is built from Sb_ym and Sb_pc joined into one string, unlike the
                    // other calls, which pass the two separately.
                    List<string> dzfpList = new ETRIMP_BusinessLogic.PlatformProcessing().GetDzfpUpdateAddForJH(true, false, ETRIMP_Common.Tn.ZC_SBB_BG_JBXX, ETRIMP_Common.Tn.ZC_SBB_BG_XFS, string.Format(ETRIMP_Common.Sql.GetBgd_sbztBybgdListStr_1, EscapeSql(Sb_ym + Sb_pc)), false, "", "");
                    if (dzfpList != null)
                    {
                        sqlList.AddRange(dzfpList);
                    }
                }
                // Five named declaration tables get a statement built from a sibling table whose
                // name is the key with every "_bg" replaced by "_cx"; every other key gets the
                // generic CancleSbWm statement.
                foreach (var item in sbztbg1Data)
                {
                    if (ETRIMP_Common.Tn.ZC_SBB_BG_JBXX.Equals(item.Key)
                        || ETRIMP_Common.Tn.ZC_SBB_BG_XFS.Equals(item.Key)
                        || ETRIMP_Common.Tn.SB_SBB_BG_ZZS.Equals(item.Key)
                        || ETRIMP_Common.Tn.SB_SBB_BG_ZZSFB.Equals(item.Key)
                        || ETRIMP_Common.Tn.ZC_SBB_BG_ZZS.Equals(item.Key))
                    {
                        sqlList.Add(_DataBizLogic.Ckjh_cxData(item.Key.Replace("_bg", "_cx"), item.Key, Sb_ym, Sb_pc));
                    }
                    else
                    {
                        sqlList.Add(_DataBizLogic.CancleSbWm(item.Key, Sb_ym, Sb_pc, _IsFSZC));
                    }
                }
                isSuccess = _DataBizLogic.ExcuteSql(sqlList) > 0;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "恢复");
            }
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                ElraDor.WPFWindow.WinLowerRightMsg view = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                ElraDor.ViewModel.LowerRightMsgViewModel viewRModel =
                    view.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel;
                viewRModel.Title = "信息";
                if (isSuccess)
                {
                    viewRModel.Text = "恢复完成!";
                    viewRModel.ExplainText_2 = "请再次对数据进行检查复核!";
                    viewRModel.ExplainText_2Visibility = Visibility.Visible;
                }
                else
                {
                    viewRModel.Text = "恢复未完成!";
                    viewRModel.ShowState = ElraDor.ViewModel.ShowState.Error;
                    viewRModel.IsEnableClick = false;
                }
                view.Show();
                if (!_IsCancel)
                {
                    this.thiswin.DialogResult = true;
                }
            }));
        }

        /// <summary>
        /// Runs the three pre-rollback checks for the non-RUNSystem path, each adding one entry to
        /// errmsglist when it trips. Any entry delays the rollback until the user has stepped
        /// through the prompts.
        /// </summary>
        private void CheckCxData()
        {
            errmsglist.Clear();
            // The count query is filtered on Sb_ym only; null is passed as the period number to
            // the two calls below, because this path has none.
            if (_DataBizLogic.Get_tab_count(ETRIMP_Common.Tn.SB_BD02015_BG, string.Format(ETRIMP_Common.Sql.Get_tab_count_Sbym, EscapeSql(Sb_ym))) > 0)
            {
                errmsglist.Add(string.Empty);
            }
            if (_DataBizLogic.CheckDataSh(cxData.Keys.ToList(), Sb_ym, null))
            {
                errmsglist.Add(string.Empty);
            }
            if (_DataBizLogic.GetSbDataCount(cxData.Keys.ToList(), Sb_ym, null) == 0)
            {
                errmsglist.Add(string.Empty);
            }
        }

        /// <summary>
        /// Same checks for the RUNSystem path, filtered by both Sb_ym and Sb_pc. When CheckTZData
        /// trips, the method returns early, so the data-count check is skipped and at most two
        /// entries are added.
        /// </summary>
        private void CheckBgData()
        {
            errmsglist.Clear();
            if (_DataBizLogic.CheckDataSh(sbztbg1Data.Keys.ToList(), Sb_ym, Sb_pc))
            {
                errmsglist.Add(string.Empty);
            }
            if (_DataBizLogic.CheckTZData(sbztbg1Data.Keys.ToList(), Sb_ym, Sb_pc))
            {
                errmsglist.Add(string.Empty);
                return;
            }
            if (_DataBizLogic.GetSbDataCount(sbztbg1Data.Keys.ToList(), Sb_ym, Sb_pc) == 0)
            {
                errmsglist.Add(string.Empty);
            }
        }

        /// <summary>
        /// Command handler that validates the inputs and starts the background load. While the
        /// progress bar is visible a run is already going, so repeated clicks are ignored.
        /// </summary>
        private void CancelSb()
        {
            if (ProgressBarVisibility == Visibility.Visible)
            {
                return;
            }
            // Sb_ym must look like YYYYMM. Strings of length 4 or 5 leave month at 0 and are
            // rejected below; a month part of 13 or a year after the current one is also rejected.
            if (Sb_ym.Length < 4)
            {
                ErrowText = "请选择正确的申报所属月！";
                return;
            }
            string SHSY = Sb_ym.Substring(0, 4);
            int month = 0;
            if (Sb_ym.Length == 6)
            {
                month = Convert.ToInt32(Sb_ym.Substring(4, 2));
            }
            //判断年份是否有效
            if (Convert.ToDecimal(SHSY) > DateTime.Now.Year || month < 1 || month > 12)
            {
                ErrowText = "请选择正确的申报所属月！";
                return;
            }
            // The missing-period message is appended to any existing error on a new line instead
            // of replacing it.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.RUNSystem && string.IsNullOrEmpty(Sb_pc))
            {
                if (string.IsNullOrEmpty(ErrowText))
                {
                    ErrowText = "申报期次不能为空!";
                }
                else
                {
                    ErrowText = ErrowText + "\n申报期次不能为空!";
                }
                return;
            }
            // Any error still shown, including one set before this click, blocks the run until a
            // setter or TextBoxTextChanged clears it.
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            ProgressBarVisibility = Visibility.Visible;
            cxData.Clear();
            sbztbg1Data.Clear();
            // The continuation only runs when LoadCancelData throws. It logs the exception and
            // hides the progress bar on the UI thread so the command can be used again.
            Task.Factory.StartNew(new Action(LoadCancelData)).ContinueWith(t =>
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(t.Exception, "恢复");
                App.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Collapsed));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Runs on a worker task. It picks the table sets for the current system type, checks them,
        /// and either rolls back at once or hands the check results to the UI.
        /// </summary>
        private void LoadCancelData()
        {
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.TB_CXSJSBSystem)
            {
                cxData.Add(ETRIMP_Common.Tn.SB_BD01_BG, "企业所得税月(季)度预缴纳税申报表(A类)");
                cxData.Add(ETRIMP_Common.Tn.SB_BD02_BG, "企业所得税月(季)度预缴纳税申报表(B类)");
                cxData.Add(ETRIMP_Common.Tn.SB_BD02015_BG, "企业所得税月(季)度预缴纳税申报");
                cxData.Add(ETRIMP_Common.Tn.SB_BD03_BG, "企业所得税汇总纳税分支机构分配表");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_FSB_BG_QYSDS, "附列资料企业所得税");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_YHSNSFSZ_BG, "税收减免情况明细表");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_FSB_BG_CBFYMXB, "附列资料成本费用明细表");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_JCZBCWZY_BG, "基础指标财务总揽");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD04_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD05_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD06_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD07_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD08_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD09_BG, string.Empty);
                sbztbg1Data.Add("cx_fpxx", "电子发票信息");
                sbztbg1Data.Add("wztsfe_sbsjbg", "未足投资额分配表数据表");
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_BD10_BG, string.Empty);
                sbztbg1Data.Add(ETRIMP_Common.Tn.SB_FSB_BG_GXSLCCB, "扣缴税款登记表");
                CheckCxData();
                // The rollback starts straight away only when no check tripped and the user has
                // not cancelled meanwhile; otherwise ShowErrMsg and ContinueCancel take over.
                if (errmsglist.Count == 0 && !_IsCancel)
                {
                    CancelSbSC();
                }
            }
            else
            {
                if (_IsFSZC)
                {
                    sbztbg1Data.Add(ETRIMP_Common.Tn.ZC_SBB_BG_ZZS, "综合申报附列资料");
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_FSB_BG_GXSLCCB, "扣缴税款登记表");
                    sbztbg1Data.Add("cx_fpxx", "电子发票信息");
                    sbztbg1Data.Add("wztsfe_sbsjbg", "未足投资额分配表数据表");
                }
                else
                {
                    sbztbg1Data.Add(ETRIMP_Common.Tn.ZC_SBB_BG_JBXX, "申报表及附列资料(增值税)");
                    sbztbg1Data.Add(ETRIMP_Common.Tn.ZC_SBB_BG_XFS, "申报表附列资料(消费税)");
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_SBB_BG_ZZS, string.Empty);
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_SBB_BG_FB01, string.Empty);
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_SBB_BG_FB02, string.Empty);
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_SBB_BG_FB03, string.Empty);
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_SBB_BG_FB04, string.Empty);
                    sbztbg1Data.Add(ETRIMP_Common.Tn.SB_FSB_BG_GXSLCCB, "扣缴税款登记表");
                    sbztbg1Data.Add("cx_fpxx", "电子发票信息");
                    sbztbg1Data.Add("wztsfe_sbsjbg", "未足投资额分配表数据表");
                }
                CheckBgData();
                if (errmsglist.Count == 0 && !_IsCancel)
                {
                    CancelSbWM();
                }
            }
            // ShowErrMsg reads view-bound properties, so it is marshalled to the UI thread.
            if (errmsglist.Count > 0)
            {
                App.Current.Dispatcher.Invoke(new Action(ShowErrMsg));
            }
        }

        /// <summary>
        /// An entry starting with "*" is treated as a blocking error: it goes to ErrowText without
        /// the asterisks, the progress bar is hidden, and no prompt opens. Otherwise the first
        /// entry becomes the prompt text and is removed from the queue.
        /// </summary>
        private void ShowErrMsg()
        {
            foreach (var item in errmsglist)
            {
                if (item.StartsWith("*"))
                {
                    ErrowText = item.TrimStart(new char[] { '*' });
                    ProgressBarVisibility = Visibility.Collapsed;
                    return;
                }
            }
            IsOpenPrompt = true;
            TextPrompt = errmsglist[0];
            errmsglist.RemoveAt(0);
        }

        /// <summary>
        /// Bound to the prompt's continue action. Each call shows the next queued entry; only after
        /// the queue is empty does the rollback start on a worker task.
        /// </summary>
        private void ContinueCancel()
        {
            IsOpenPrompt = false;
            if (errmsglist.Count > 0)
            {
                IsOpenPrompt = true;
                TextPrompt = errmsglist[0];
                errmsglist.RemoveAt(0);
                return;
            }
            ProgressBarVisibility = Visibility.Visible;
            Task.Factory.StartNew(new Action(ExecuteCancelSb));
        }

        /// <summary>
        /// Picks the rollback by comparing against RUNSystem only, whereas LoadCancelData chooses
        /// by TB_CXSJSBSystem.
        /// </summary>
        private void ExecuteCancelSb()
        {
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.RUNSystem)
            {
                this.CancelSbSC();
            }
            else
            {
                this.CancelSbWM();
            }
        }

        /// <summary>
        /// Aborts after a prompt: it hides the progress bar and the prompt, so CancelSb will accept
        /// a new click. The prompt text is cleared through the field, so no change notification is
        /// raised.
        /// </summary>
        private void ReturnPrompt()
        {
            ProgressBarVisibility = Visibility.Collapsed;
            IsOpenPrompt = false;
            _TextPrompt = string.Empty;
        }

        /// <summary>
        /// Marks the view model as cancelled before closing, so a background rollback that is still
        /// running neither starts nor sets DialogResult afterwards.
        /// </summary>
        private void CancelWindow(Window window)
        {
            _IsCancel = true;
            if (window != null)
            {
                window.DialogResult = false;
            }
        }

        private void TextBoxLostFocus(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    var textBox = (TextBox)parameter.Sender;
                    if (string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        return;
                    }
                    // Only the text box named ksbyxsq feeds Sb_pc, padded to two digits, so "3"
                    // becomes "03" and "12" stays the same; blank input leaves Sb_pc unchanged.
                    if (textBox.Name.Equals("ksbyxsq"))
                    {
                        Sb_pc = textBox.Text.PadLeft(2, '0');
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "区间文本框获得焦点");
            }
        }

        /// <summary>
        /// Any keystroke clears the current error, which lets CancelSb run again after the user
        /// corrects the input.
        /// </summary>
        private void TextBoxTextChanged(ExCommandParameter parameter)
        {
            ErrowText = string.Empty;
        }
    }
}
