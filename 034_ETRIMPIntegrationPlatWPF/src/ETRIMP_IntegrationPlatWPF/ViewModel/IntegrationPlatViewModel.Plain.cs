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

        private void ShowLowerRightMsgRemind(LowerRightMsgRemindViewModel vm1)
        {
            var win1 = new WinLowerRightMsgRemind
            {
                DataContext = vm1
            };
            win1.Show();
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
