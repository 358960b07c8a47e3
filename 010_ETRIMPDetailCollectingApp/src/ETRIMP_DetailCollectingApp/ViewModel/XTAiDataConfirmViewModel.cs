/*
 * Backs a WPF confirmation dialog that takes a declaration key (Sb_ym, plus Sb_pc for the CXXZQGC
 * version type) and pulls detail ids through PlatformProcessing on a background task. For the
 * WJHYSP version type it then deletes the matching local hwcksb_info rows, resets flags on their
 * linked records and writes the returned totals into the rows left for Sb_ym. QrduBtnClick drives
 * the pull and reports through the bound properties ProgressBarVisibility, ErrowText, TextShow,
 * IsOpenFlyPanel and ResultPic. The _hasProgress flag is shared with CancelCommand, so a second
 * pull cannot start and the dialog cannot be cancelled while one runs.
 */
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TorvoNix;
using ElraDor.Helper;
using Entities.YCSBEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class XTAiDataConfirmViewModel : ObservableObject
    {
        private readonly DataBizLogic _dataBizLogic = new DataBizLogic();
        /// <summary>
        /// Performs the remote pull; its result dictionary carries either a Constant.ERRO entry or
        /// a Constant.SUCCESS entry, which QrduBtnClick checks in that order.
        /// </summary>
        private readonly PlatformProcessing bllPlatform = new PlatformProcessing();
        #region 显示属性
        private IList<object> _dtaCollection;
        /// <summary>
        /// The setter raises no PropertyChanged, so a binding only sees the value that is present
        /// when it reads.
        /// </summary>
        public IList<object> DtaCollection
        {
            get { return _dtaCollection; }
            set { _dtaCollection = value; }
        }


        private bool _isOpenFlyPanel = false;
        public bool IsOpenFlyPanel
        {
            get { return _isOpenFlyPanel; }
            set
            {
                _isOpenFlyPanel = value;
                this.RaisePropertyChanged("IsOpenFlyPanel");
            }
        }

        private string _textShow;
        public string TextShow
        {
            get { return _textShow; }
            set
            {
                _textShow = value;
                this.RaisePropertyChanged("TextShow");
            }
        }

        private Visibility _pbVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _pbVisibility; }
            set
            {
                _pbVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }


        private Visibility _vPC;
        /// <summary>
        /// Shows the Sb_pc input only for the CXXZQGC version type; the constructor decides this
        /// once.
        /// </summary>
        public Visibility VisibilityPc
        {
            get { return _vPC; }
            set
            {
                _vPC = value;
                this.RaisePropertyChanged("VisibilityPc");
            }
        }

        private Visibility _resultPic;
        public Visibility ResultPic
        {
            get { return _resultPic; }
            set
            {
                _resultPic = value;
                this.RaisePropertyChanged("ResultPic");
            }
        }

        private string _titleSb_ym;
        public string TitleSb_ym
        {
            get { return _titleSb_ym; }
            set
            {
                _titleSb_ym = value;
                this.RaisePropertyChanged("TitleSb_ym");
            }
        }
        #endregion


        #region 属性
        private string sb_ym;
        /// <summary>
        /// Any new value clears ErrowText, so an old error disappears as soon as the key changes.
        /// </summary>
        public string Sb_ym
        {
            get { return sb_ym; }
            set
            {
                sb_ym = value;
                ErrowText = string.Empty;
                this.RaisePropertyChanged("Sb_ym");
            }
        }

        private string sb_pc;
        public string Sb_pc
        {
            get { return sb_pc; }
            set
            {
                sb_pc = value;
                ErrowText = string.Empty;
                this.RaisePropertyChanged("Sb_pc");
            }
        }

        private string _errorText;
        /// <summary>
        /// Error text under the inputs; the Sb_ym and Sb_pc setters and CommondTextChanged clear
        /// it, and the failure paths of QrduBtnClick set it.
        /// </summary>
        public string ErrowText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }
        #endregion

        private Window parentWindow;

        /// <summary>
        /// _hasProgress is set when a pull starts and cleared on every failure path; _success
        /// decides whether ResultPic is shown.
        /// </summary>
        bool _hasProgress, _success;
        

        #region 构造
        public XTAiDataConfirmViewModel(string sb_ym, string sb_pc,Window thisWin)
        {
            // Progress bar and result image start hidden; the backing fields are assigned directly
            // here instead of through the setters.
            _pbVisibility = Visibility.Collapsed;
            _resultPic = Visibility.Collapsed;
            // CXXZQGC shows the Sb_pc box and uses one label text for the key field; every other
            // version type hides Sb_pc and uses the other label.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.CXXZQGC)
            {
                VisibilityPc = Visibility.Visible;
                this.TitleSb_ym = "批次号";
            }                
            else
            {
                VisibilityPc = Visibility.Collapsed;
                this.TitleSb_ym = "申报号";
            }
            
            this.parentWindow = thisWin;
            // Assigned through the setters, which raise change notifications and clear ErrowText.
            this.Sb_ym = sb_ym;
            this.Sb_pc = sb_pc;
        }
        #endregion

        #region 命令定义
        /// <summary>
        /// 全部拉取
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {

                // The getter builds a new command on each read, so the command holds no state; all
                // state lives in the view model fields.
                return new RelayCommand<Window>(SaveExecuteC =>
                    {
                        try
                        {
                            // Re-entry guard: a click while a pull is running is ignored.
                            if (_hasProgress)
                            {
                                return;
                            }
                            _hasProgress = true;
                            IsOpenFlyPanel = false;
                            ErrowText = "";
                            ProgressBarVisibility = Visibility.Visible;
                            // The pull runs off the UI thread, and the inner catch handles its
                            // exceptions; the outer catch only covers starting the task.
                            Task.Factory.StartNew(() =>
                                {
                                    try
                                    {
                                        // Waits two seconds before the remote call, with the
                                        // progress bar already visible.
                                        Thread.Sleep(2000);
                                        #region

                                        // Each request gets a fresh GUID string as its third
                                        // argument.
                                        Dictionary<string, object> dicResult = bllPlatform.XtaiDownLoadMXToJaldaza(this.Sb_ym, this.Sb_pc, Guid.NewGuid().ToString());
                                        // On an error entry the message goes to ErrowText and the
                                        // method returns before the fly panel opens.
                                        if (dicResult.ContainsKey(Constant.ERRO))
                                        {
                                            ProgressBarVisibility = Visibility.Collapsed;
                                            _success = false;
                                            ErrowText = dicResult[Constant.ERRO].ToString();
                                            _hasProgress = false;
                                            return;
                                        }

                                        if (dicResult.ContainsKey(Constant.SUCCESS))
                                        {
                                            // The as-cast yields null when the SUCCESS value has
                                            // another type; that case is reported as a parse
                                            // error.
                                            JaldazaReturnDataEntity jaldazaMxp = dicResult[Constant.SUCCESS] as JaldazaReturnDataEntity;
                                            if (jaldazaMxp == null)
                                            {
                                                ProgressBarVisibility = Visibility.Collapsed;
                                                _success = false;
                                                ErrowText = "数据解析异常";
                                                _hasProgress = false;
                                                return;
                                            }

                                            // Builds a quoted id list for the IN clause, doubling
                                            // single quotes and turning null ids into ''; for
                                            // example, ids {"a", "b'c"} become 'a','b''c' once the
                                            // trailing comma is removed.
                                            StringBuilder sbmxIdCondition = new StringBuilder();
                                            foreach (string id in jaldazaMxp.mxId)
                                            {
                                                sbmxIdCondition.Append(string.Format("'{0}',", (id ?? string.Empty).Replace("'", "''")));
                                            }

                                            if (sbmxIdCondition.Length > 0)
                                            {
                                                sbmxIdCondition.Remove(sbmxIdCondition.Length - 1, 1);
                                            }
                                            // Only the WJHYSP version type touches the local
                                            // database; for other types no statements run and
                                            // _success keeps its previous value.
                                            if(GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WJHYSP)
                                            {
                                                string sbYmSql = (sb_ym ?? string.Empty).Replace("'", "''");
                                                //重点水果_astrictcheck,采集单1_dlzm,采集单2_cjd
                                                IList<hwcksb_info> hwcksbinfos = _dataBizLogic.QueryData<hwcksb_info>(string.Format(@"select * from  hwcksb_info where sb_ym='{0}'  and (exists (select * from astrictcheck where  astrictcheck.bgd_no = hwcksb_info.bgd_no) 
or  exists(select * from cjd1_dlzm where cjd1_dlzm.bgd_no=hwcksb_info.bgd_no) or exists (select * from cjd2_cjd where cjd2_cjd.bgd_no=hwcksb_info.bgd_no) or exists 
(select * from  rawmaterial_bgd where  rawmaterial_bgd.cjd_no=hwcksb_info.bgd_no) or exists (select 1 from cjd1_dlzm dz where EXISTS (SELECT * FROM ylyh_bgd_map WHERE ylyh_bgd_map.bgd_no = dz.bgd_no)) or exists (select * from 重点物品 where exists(select * from g_zdwp_cjd zdcjd where zdcjd.sb_mxid=重点物品.mxid and zdcjd.bgd_no=hwcksb_info.bgd_no))) and hwcksb_ID in ({1}) ", sbYmSql, sbmxIdCondition));
                                                // Statements are collected first and run together by
                                                // ExcuteSql; each deleted row adds up to four bgd_no
                                                // statements and two dlzm_no statements, and only
                                                // for non-empty numbers.
                                                List<string> sqlList = new List<string>();
                                                foreach (hwcksb_info info in hwcksbinfos)
                                                {
                                                    sqlList.Add(_dataBizLogic.DeleteListFromTableEntityName("hwcksb_info", info.hwcksb_ID));
                                                    if (!string.IsNullOrEmpty(info.bgd_no))
                                                    {
                                                        sqlList.Add(_dataBizLogic.SetBgd_sbztBybgdListStr(info.bgd_no, false));
                                                        sqlList.Add(_dataBizLogic.SetBgd_flagBybgdListStr(info.bgd_no));
                                                        sqlList.Add(_dataBizLogic.SetCmdy_flagBybgdListStr(info.bgd_no,sb_ym));
                                                    }
                                                    if (!string.IsNullOrEmpty(info.dlzm_no))
                                                    {
                                                        sqlList.Add(_dataBizLogic.SetDlzmFlagByDlzmListStr(info.dlzm_no));
                                                        sqlList.Add(_dataBizLogic.SetCmdy_flagdlzmListStr(info.dlzm_no, sb_ym));
                                                    }
                                                }
                                                // Always appended last, so it writes the returned
                                                // totals into the hwcksb_info rows for this sb_ym
                                                // that remain after the deletes above.
                                                sqlList.Add(string.Format("update hwcksb_info set ckxselj='{0}',bddklj='{1}',qmldse='{2}' where sb_ym='{3}'",
                                                    (Convert.ToString(jaldazaMxp.ckxselj) ?? string.Empty).Replace("'", "''"),
                                                    (Convert.ToString(jaldazaMxp.bddklj) ?? string.Empty).Replace("'", "''"),
                                                    (Convert.ToString(jaldazaMxp.qmldse) ?? string.Empty).Replace("'", "''"),
                                                    sbYmSql));
                                                // A result from ExcuteSql greater than zero counts
                                                // as success.
                                                if (sqlList.Any())
                                                {
                                                    _success = _dataBizLogic.ExcuteSql(sqlList) > 0;
                                                }
                                                else
                                                {
                                                    _success = true;
                                                }

                                                // The count is the number of ids returned by the
                                                // pull, not the number of rows deleted.
                                                TextShow = string.Format("共拉取{0}条", jaldazaMxp.mxId.Length);
                                            }
                                        }

                                        else
                                        {
                                            // A result with neither key is reported through
                                            // TextShow, and the fly panel still opens below.
                                            _success = false;
                                            TextShow = "数据拉取异常!";
                                            ProgressBarVisibility = Visibility.Collapsed;
                                            _hasProgress = false;
                                        }
                                        // Reached after the SUCCESS branch and after the no-key
                                        // branch; on the SUCCESS path _hasProgress and the
                                        // progress bar stay set, so later clicks and CancelCommand
                                        // return early and the dialog closes through BtnOkCommand.
                                        IsOpenFlyPanel = true;
                                        ResultPic = _success ? Visibility.Visible : Visibility.Collapsed;
                                        #endregion
                                    }
                                    catch (Exception expMsg)
                                    {
                                        // Any exception inside the task clears the busy flag,
                                        // hides the progress bar and logs; the fly panel stays
                                        // closed.
                                        _success = false;
                                        _hasProgress = false;
                                        ProgressBarVisibility = Visibility.Collapsed;
                                        ErrowText = "数据拉取异常!";
                                        CommonFunctions.WriteExceptionLog(expMsg, "XTAiDataConfirmViewModel.QrduBtnClick");
                                    }
                                });
                        }
                        catch (Exception expMsg)
                        {
                            CommonFunctions.WriteExceptionLog(expMsg, "XTAiDataConfirmViewModel.QrduBtnClick");
                        }
                    });
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(SaveExecuteC =>
                    {
                        // Ignores a missing window and does nothing while a pull is running.
                        if (SaveExecuteC == null || _hasProgress)
                        {
                            return;
                        }
                        SaveExecuteC.DialogResult = false;
                    });
            }
        }

        /// <summary>
        /// 失去焦点事件
        /// </summary>
        public RelayCommand<ExCommandParameter> LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    try
                    {

                        // Reacts only to the TextBox named txtsb_pc; other senders are ignored.
                        if (e.Sender is TextBox)
                        {
                            var textBox  = (TextBox) e.Sender;
                            if (textBox.Name.Equals("txtsb_pc"))
                            {
                                if (!string.IsNullOrWhiteSpace(textBox.Text))
                                {
                                    // Left-pads to two digits: "3" becomes "03", while "12" and
                                    // "123" stay unchanged; whitespace-only text is left as it is.
                                    this.Sb_pc = textBox.Text.PadLeft(2, '0');
                                }
                            }
                        }

                    }
                    catch (Exception ep)
                    {
                        CommonFunctions.WriteExceptionLog(ep, "XTAiDataConfirmViewModel.LostFocusCommond");
                    }
                });
            }
        }

        public RelayCommand<ExCommandParameter> CommondTextChanged
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    // Any edit clears the current error text.
                    ErrowText = string.Empty;
                });
            }
        }


        public RelayCommand<Window> BtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>(t =>
                    {
                        // Closes with a positive result; unlike CancelCommand, it is not blocked
                        // by _hasProgress.
                        if (t != null)
                        {
                            t.DialogResult = true;
                        }
                    });
            }
        }
        #endregion
    }   
}
