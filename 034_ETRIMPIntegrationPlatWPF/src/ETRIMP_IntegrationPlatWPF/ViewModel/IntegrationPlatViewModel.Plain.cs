using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.AppWindow;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ETRIMP_InterfaceClassLibraryLogic;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The members of the left-out pieces .4 (assistant settings of another version), .5 (audit
    /// report of another version), .10 (module openers of another version), .14 and .15 that the
    /// built pieces and the login call, written plainly.
    /// </summary>
    public partial class IntegrationPlatViewModel
    {
        public bool ShowMsg
        {
            get { return fFs6LvGhxaP; }
            set { fFs6LvGhxaP = value; }
        }

        public string PlatVersion
        {
            get { return KsM6Lgy763Q; }
            set
            {
                KsM6Lgy763Q = value;
                RaisePropertyChanged("CurrentPlatVersion");
            }
        }

        /// <summary>
        /// Applies the settings of the logged-in company: code-table version, customs area, module
        /// permissions and declaration mode (from the company's record, else from the stored options),
        /// test-mode override. Written plainly from the first-commit body in .4 without its steps of
        /// the other version (declaration-version switch Get_BGD_SHZT, SBFS mode, assistant settings,
        /// enterprise extension list, permission XML nodes).
        /// </summary>
        public void SetCommonInfo(PlatformProcessing _platform = null)
        {
            try
            {
                if (_platform == null)
                {
                    _platform = new PlatformProcessing();
                }
                Task.Factory.StartNew(new Action(LoadCmCodeVesion));

                string tempEnterpriseID = GetEnterpriseID(_platform);
                if (string.IsNullOrEmpty(tempEnterpriseID))
                {
                    tempEnterpriseID = new OptionXMLManager().GetOptionValue("TheAreaCode");
                }
                Dictionary<string, string> functionModuleTypeString = CommonFunctions.GetEnumItemValue(typeof(FunctionModule));
                Entities.YCSBEntities.YcsbYZInfo com = (Entities.YCSBEntities.YcsbYZInfo)xiaoyananqtkCom.QueryQYXX_ByEnterpriseID(tempEnterpriseID);
                if (com != null)
                {
                    if (!string.IsNullOrEmpty(com.IsHackerProcess))
                    {
                        GlobalSystemParam.ISHzcSb = com.IsHackerProcess == "1";
                    }
                    if (com.MKQXPZ != null && functionModuleTypeString != null)
                    {
                        string[] modelPermissions = com.MKQXPZ.ToString().Split(',');
                        if (!string.IsNullOrEmpty(modelPermissions[0]))
                        {
                            InterfaceClassLibrary in_cls = new InterfaceClassLibrary();
                            foreach (var perKey in functionModuleTypeString)
                            {
                                if (!modelPermissions.Contains(perKey.Key)) continue;
                                FunctionModule tempFu = in_cls.GetFunctionModuleEnum(perKey.Key);
                                if (tempFu != FunctionModule.Initiative)
                                {
                                    FrameworkInfomation.FunctionModuleSettings[tempFu] = true;
                                }
                            }
                        }
                    }
                    GlobalSystemParam.TheAreaCode = com.SZQYBH;
                }
                else
                {
                    GlobalSystemParam.TheAreaCode = new OptionXMLManager().GetOptionValue("TheAreaCode");
                    GlobalSystemParam.DeclarationWays =
                        (CommonEnum.DeclarationWays)Enum.Parse(typeof(CommonEnum.DeclarationWays),
                            new OptionXMLManager().GetOptionValue("DeclarationWays"));
                }
                // Test mode overrides the mode and area chosen above and stores them.
                if (GlobalSystemParam.IsYCSBTest)
                {
                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Agent;
                    GlobalSystemParam.TheAreaCode = "0250";
                    new OptionXMLManager().WriteOptionValue(GlobalSystemParam.DeclarationWays.ToString(), GlobalSystemParam.TheAreaCode);
                }
                if (GlobalSystemParam.TheAreaCode.IsEquals("0230"))
                {
                    LtTextShow = Visibility.Collapsed;
                    this.ContactUSVisibility = Visibility.Collapsed;
                    KfrxVisibility = Visibility.Collapsed;
                }
                if (FrameworkInfomation.FunctionModuleSettings.ContainsKey(FunctionModule.EnterRiskMonitoringModule))
                {
                    this.RiskVisibility = FrameworkInfomation.FunctionModuleSettings[FunctionModule.EnterRiskMonitoringModule] ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SetCommonInfo");
            }
        }

        /// <summary>关闭申报和审核界面</summary>
        public static void CloseDetailAndOnline(List<string> windows)
        {
            try
            {
                foreach (string windowName in windows)
                {
                    AppWindowLogic.CloseApplicationWindow(windowName);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "关闭界面异常");
            }
        }

        /// <summary>弹出消息框</summary>
        public void OpenNotifyMsg(object sender, EventArgs e)
        {
            WinNotifyMsg notifyMsg = new WinNotifyMsg();
            notifyMsg.Owner = System.Windows.Application.Current.MainWindow;
            notifyMsg.ShowDialog();
        }

        /// <summary>监测是否需要更新: runs the update check once; a failed check counts as needing an update.</summary>
        private bool LoadeNeedToUpdateStatus()
        {
            try
            {
                EnterpriceCheck.CheckNeedUpdate();
                return false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "检查版本更新");
                return true;
            }
        }

        /// <summary>弹出消息提醒框 (closes itself after 5 s)</summary>
        private void ShowLowerRightMsgRemind()
        {
            LowerRightMsgRemindViewModel notifyMsgModel = new LowerRightMsgRemindViewModel();
            notifyMsgModel.MsgRemindVis = Visibility.Visible;
            notifyMsgModel.MsgCloseVis = Visibility.Collapsed;
            WinLowerRightMsgRemind remindWindow = new WinLowerRightMsgRemind();
            remindWindow.DataContext = notifyMsgModel;
            remindWindow.Show();
            System.Timers.Timer tempTimer = new System.Timers.Timer(5000);
            tempTimer.Elapsed += delegate
            {
                tempTimer.Close();
                remindWindow.Dispatcher.Invoke(new Action(remindWindow.Close));
            };
            tempTimer.Start();
        }

        private void ShowLowerRightMsgRemind(LowerRightMsgRemindViewModel vm1)
        {
            var win1 = new WinLowerRightMsgRemind
            {
                DataContext = vm1
            };
            win1.Show();
        }

        /// <summary>读取规范化名称数据: the lookup is emptied (its source, the audit logic of another version, is not part of this build).</summary>
        public void LoadDataColumns()
        {
            if (zJn6L2IE9ct != null) zJn6L2IE9ct.Clear();
            else zJn6L2IE9ct = new Dictionary<string, string>();
        }

        /// <summary>审核反馈: the SC/WM feedback readers of the report version are not part of this build; the name lookup is reloaded.</summary>
        public void ReadAuditDataList(string source)
        {
            LoadDataColumns();
        }

        /// <summary>审核反馈单界面打印: nothing to print without the feedback rows of the report version.</summary>
        public string Print()
        {
            IsShowMessageText = true;
            return "";
        }

        private void more()
        {
            EvenMoreItemsSourece = new EvenMoreViewModel();
            Mainstate = MainState.More;
        }

        private void backToProduce()
        {
            QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
            RetryAction();
        }

        private void cancelDeclare()
        {
            if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.Default)
            {
                ProduceAutotrophyViewModel.instance.ClosePreview();
            }
            GFV6L5vV3UZ = CancelOrDeclare;
            CancelOrDeclare = "";
            Mainstate = MainState.Default;
        }

        private void openMonthly()
        {
            Mainstate = MainState.More;
            Application.Current.Dispatcher.Invoke(new Action(() => LoadMonthly()), new object[0]);
        }

        private void StartMonitoringScore()
        {
            if (!IsMarkScore)
            {
                MarkScore = 100;
                StartCheckingBussinessScore();
            }
        }

        /// <summary>called when the program opened from the message notice exits: the messages are read again</summary>
        private void qFF6LMCio7h()
        {
            QueryMessageList();
        }

        /// <summary>
        /// 打分 (the scoring task StartCheckingBussinessScore starts; the first-commit scoring script
        /// stands nowhere): the collected text becomes the mark content and scoring ends.
        /// </summary>
        private void ETLScript(System.Text.StringBuilder builder)
        {
            try
            {
                MarkContent = builder.ToString();
            }
            finally
            {
                IsMarkScore = false;
            }
        }

        /// <summary>提示客户端的新版本: tells the user when the service's version differs from the local one.</summary>
        public void CheckNewVersion()
        {
            if (LoadeNeedToUpdateStatus())
            {
                ShowLowerRightMsgRemind();
            }
        }
    }
}
