/*
 * Drives the registration and authorization screen: it checks the startup parameters, lets the
 * user pick an authorization file, validates the form and runs the registration checks.
 * DirectRegister copies startup parameters into EnterpriseInfo and runs the authentication
 * command. RegisterAuthentication validates the input and then hands CheckRegisterStatus to a
 * background task. That task moves the view through grid states 2, 3 and 4. LookUpFile parses the
 * chosen file's path through UnsafeCodeHide into fixed-width segments stored on lgA6netcXiL.
 * SetViewParam starts the main view's services and copies the first enterprise record into the
 * global parameters.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Collections;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// 注册
        /// 1.第二个参数为空，是第一次调用此接口，后台判断是生产环境还是测试环境，设置参数，然后把调用工具产生的认证码返回
        /// 2.第二个参数不是空，是认证文件路径，
        /// </summary>
        /// <param name="isSecond"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RegistrationVerification(bool isSecond)
        {
            // responseValue starts true and is only ever overwritten through the out argument of
            // the library call; its value is never returned.
            bool responseValue = true;

            // When SJZS is false, the whole check goes to the library with an empty string, and
            // the length and path checks below are skipped.
            if (!StatrUpWithArgs.SJZS)
            {
                return new InterfaceClassLibrary().RegistrationVerificationSerialRegistration("");
            }

            // AuthType must be exactly 10 or 18 characters long. For example, a 12-character value
            // sets the message field and returns false without calling the library.
            if (StatrUpWithArgs.SysStartPam["AuthType"].Length != 10 && StatrUpWithArgs.SysStartPam["AuthType"].Length != 18)
            {
                WWT6nFGWHwK = "请重新检查配置文件是否存在问题";
                return false;
            }

            // The library runs on the second pass, or when DataType and FilePath hold equal
            // strings (static string.Equals also treats two nulls as equal). Its out message
            // replaces WWT6nFGWHwK.
            if (isSecond || string.Equals(StatrUpWithArgs.SysStartPam["DataType"], StatrUpWithArgs.SysStartPam["FilePath"]))
            {
                return new InterfaceClassLibrary().RegistrationVerificationSerialRegistration(StatrUpWithArgs.SysStartPam, out responseValue, out WWT6nFGWHwK);
            }

            // The failure text is appended with +=, so any earlier message stays in front of the
            // FilePath and DataType lines.
            WWT6nFGWHwK += $"{StatrUpWithArgs.SysStartPam["FilePath"]}{Environment.NewLine}{StatrUpWithArgs.SysStartPam["DataType"]}{Environment.NewLine}授权文件未通过验证！";
            return false;
        }

        /// <summary>
        /// 进入首页，加载企业信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetViewParam()
        {
            // The login environment is initialised before the main view model's common info and
            // status are refreshed.
            InitLoginEnvironment();
            IntegrationPlatViewModel.instance.SetCommonInfo(null);
            IntegrationPlatViewModel.instance.RefreshStatus();
            RiskControlBizLogic riskControl = new RiskControlBizLogic();
            // Risk control runs on a thread-pool task that is not awaited, so the remaining setup
            // continues at once.
            Task.Factory.StartNew(() => riskControl.RunRiskControl());
            IntegrationPlatViewModel.instance.CurrSysVersion(DradaZo.EnterpriceCheck.FrameworkInfomation.CurrSysVersion);

            //监控信息
            IntegrationPlatViewModel.instance.GetSysInformation(SysInformation.SysInfo);

            // The delegate is cached in the field, so it is created only once. BeginInvoke queues
            // RefreshLoginStatus on the UI dispatcher without waiting, so this method carries on.
            if (LZD6Wlbw1wU == null)
            {
                LZD6Wlbw1wU = new Action(RefreshLoginStatus);
            }
            Application.Current.Dispatcher.BeginInvoke(LZD6Wlbw1wU, new object[0]);

            new CloudBackupLogic().GetCloudFileData();
            IntegrationPlatViewModel.instance.StartMonitor();
            IntegrationPlatViewModel.instance.StartLogBackup();
            IntegrationPlatViewModel.instance.ModifySelectBackgroundBrush(AuditingFeedbackViewModel.instance); //开始更新信息

            // Only the first enterprise record is used. A null or empty list resets all three
            // global codes to empty strings and returns.
            IList<EnterpriceEntity> list = new EnterpriceData().GetEnterpriceInfo();
            if (list == null || list.Count <= 0)
            {
                ETRIMP_Common.GlobalSystemParam.SysInfoCpcode = "";
                ETRIMP_Common.GlobalSystemParam.NsrdjNo = "";
                ETRIMP_Common.GlobalSystemParam.ShxyNo = "";
                return;
            }
            ETRIMP_Common.GlobalSystemParam.SysInfoCpcode = list[0].OrgCode.ToString();//报备号
            ETRIMP_Common.GlobalSystemParam.NsrdjNo = list[0].HscustoOrgNo.ToString();//纳税人登记号
            ETRIMP_Common.GlobalSystemParam.ShxyNo = list[0].OrgAgCode.ToString();//审核信用管理编号
        }

        /// <summary>
        ///系统注册验证
        ///因为界面显示的问题，与实际业务逻辑不对应
        ///界面上说的注册（即第一次使用），相当于直接登录（业务逻辑）
        ///界面上说的直接登录，相当于企业认证信息授权文件注册（企业信息注册）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectRegister()
        {
            try
            {
                // A new ColumnTemp is assigned before its area is set, so any earlier ColumnTemp
                // values are dropped.
                HistoricalDataImport = false;
                EnterpriseInfo.IcCard = StatrUpWithArgs.SysStartPam["AuthType"];
                EnterpriseInfo.UserName = StatrUpWithArgs.SysStartPam["UserName"];
                EnterpriseInfo.SbCompPhone = StatrUpWithArgs.SysStartPam["SbCompPhone"];
                EnterpriseInfo.SbCompAddress = StatrUpWithArgs.SysStartPam["SbCompAddress"];
                EnterpriseInfo.ColumnTemp = new ColumnTemp();
                EnterpriseInfo.ColumnTemp.SbCompArea = StatrUpWithArgs.SysStartPam["SbCompArea"];

                // The two radio flags are always set to opposite values: DataType "5599" selects
                // ProductRadio, and every other value selects ProductOrForeign.
                if (StatrUpWithArgs.SysStartPam["DataType"] == "5599")
                {
                    ProductRadio = true;
                    ProductOrForeign = false;
                }
                else
                {
                    ProductOrForeign = true;
                    ProductRadio = false;
                }
                // The authentication command runs with an empty-string parameter. Any exception in
                // this method is logged, not rethrown.
                AuthenticationCommand.Execute("");
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(ex, "系统注册验证!");
            }
        }

        /// <summary>
        /// 浏览文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LookUpFile()
        {
            string countryCode = string.Empty;
            string portCode = string.Empty;
            string hostIP = string.Empty;

            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Title = @"请选择授权文件";
            // A cancelled dialog clears the path and sets the VerificationFilePathErrorText
            // message.
            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                VerificationDLFilePath = "";
                VerificationFilePathErrorText = "请选择授权文件路径!";
                return;
            }

            VerificationDLFilePath = fileDialog.FileName;
            try
            {
                // If UnsafeCodeHide throws, the error is logged and the path is cleared, so
                // lgA6netcXiL is left unchanged.
                Mbm6n0UlDWX = VerificationDLFilePath.UnsafeCodeHide();
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(ex, "隐藏WindowsFormsIntegration的不安全代码!");
                VerificationDLFilePath = "";
                return;
            }
            // The transformed string is cut at fixed positions: 16 characters from 0, 20 from 16
            // and 2 from 36. It must therefore be at least 38 characters long, or Substring
            // throws.
            countryCode = Mbm6n0UlDWX.Substring(0, 16);
            portCode = Mbm6n0UlDWX.Substring(16, 20);

            //验证本外地责任认证字符
            hostIP = Mbm6n0UlDWX.Substring(36, 2);

            // If the two-character code equals LocalCustomID, the file is rejected and the path is
            // cleared before any field is written.
            if (hostIP == ETRIMP_Common.GlobalSystemParam.LocalCustomID)
            {
                VerificationDLFilePathErrorText = "使用本关区证书就选浏本地证书!";
                VerificationDLFilePath = "";
                return;
            }

            //修改企业备案信息
            lgA6netcXiL.ServerCheck = countryCode;
            // A port segment starting with "01" keeps its first 18 characters; any other segment
            // keeps 15. For example, "01" plus 18 more characters gives an 18-character Port.
            lgA6netcXiL.Port = portCode.StartsWith("01") ? portCode.Substring(0, 18).ToString() : portCode.Substring(0, 15).ToString();
            lgA6netcXiL.AreaCode = hostIP;
        }

        /// <summary>
        /// 认证点击
        /// 因为逻辑不对应，实际进行的是检查授权文件中的认证字符串是否已经通过验证，然后登录，但是界面上显示的逻辑对应的是之前的认证+登录两个操作合并的这么一个操作，所以这样画蛇添足似得的合并了。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterAuthentication()
        {
            //ServerOrClientRadioButtonChecked==false则是客户端
            if (!ServerOrClientRadioButtonChecked)
            {
                // A false ServerOrClientRadioButtonChecked takes the client branch, which records
                // the Register status and clears the earlier file error.
                ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus = ETRIMP_Common.CommonEnum.LoginStatus.Register;
                LicDLFilePathError = false;
                // Index 0 puts Lil6WDfeZ4F into code mode (true); any other index uses file mode,
                // which changes the messages below.
                if (SelectIndexVerificationType == 0)
                {
                    Lil6WDfeZ4F = true;
                }
                else
                {
                    Lil6WDfeZ4F = false;
                }
                // In code mode with the verification text disabled, the method returns without any
                // message.
                if (Lil6WDfeZ4F && !VerificationTextIsEnabled)
                {
                    return;
                }
                if (string.IsNullOrWhiteSpace(cpc6n5jv2G0))
                {
                    VerificationDLFilePathErrorText = Lil6WDfeZ4F ? "请选择认证文件路径!" : "请选择授权文件路径!";
                    LicDLFilePathError = true;
                    return;
                }
                // Reached only in code mode, so the message is always the invalid-code text; the
                // trimmed code must be exactly 8 characters.
                if (Lil6WDfeZ4F && cpc6n5jv2G0.Trim().Length != 8)
                {
                    VerificationDLFilePathErrorText = Lil6WDfeZ4F ? "认证授权码无效!" : "请选择授权文件路径!";
                    LicDLFilePathError = true;
                    return;
                }
                // After the file check, IcCard must be empty or exactly 18 characters, and
                // UserName and SbCompPhone must be non-blank. These failures return without
                // setting a message.
                if (!VerifyAuthorizationFile())
                {
                    return;
                }
                if (EnterpriseInfo.IcCard.Length > 0 && EnterpriseInfo.IcCard.Length != 18)
                {
                    return;
                }
                if (EnterpriseInfo.UserName == null || EnterpriseInfo.UserName.Length == 0)
                {
                    return;
                }
                if (EnterpriseInfo.SbCompPhone == null || EnterpriseInfo.SbCompPhone.Trim().Length == 0)
                {
                    return;
                }
                // The error text is cleared and grid state 2 is shown before CheckRegisterStatus
                // starts on a background task.
                ShowErrowText = "";
                SetDLGridVisible(2);
                Task.Factory.StartNew(CheckRegisterStatus);
                return;
            }

            // The server branch stores Authentication as the status, writes its name into the
            // LoginStatus value of the loaded "Statu" config, and then opens a new login view.
            ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus = ETRIMP_Common.CommonEnum.LoginStatus.Authentication;
            OptionXMLManager manager = new OptionXMLManager();
            manager.Load("Statu", "Resources/EquipmentConfig.ini");
            manager.SetValue("LoginStatus", ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus.ToString());
            UserCtrlNewLoginVM loginVM = new UserCtrlNewLoginVM();
            IntegrationPlatViewModel.instance.ShowLoginView(loginVM);
        }

        /// <summary>
        /// 检查注册状态，显示/隐藏认证表格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckRegisterStatus()
        {
            // This runs on the background task started by RegisterAuthentication. The 2-second
            // pause keeps grid state 2 visible before any result.
            Thread.Sleep(2000);
            // A failed registration check or a failed member-login check both end at grid state 3
            // with the cancel button shown.
            if (!DLRegistCheck())
            {
                SetDLGridVisible(3);
                IsBtnCanelAuthenticationDL = Visibility.Visible;
                return;
            }
            if (!UnitMemberIsLogin())
            {
                SetDLGridVisible(3);
                IsBtnCanelAuthenticationDL = Visibility.Visible;
                return;
            }
            // On the machine whose upper-cased, trimmed name equals LocalBaseName, an unready
            // backup library shows the warning. Dispatcher.Invoke blocks this task until the
            // message box closes, and then SetGridVisible(1) is used instead of the DL grid.
            if (Environment.MachineName.ToUpper().Trim().Equals(ETRIMP_Common.GlobalSystemParam.LocalBaseName) && !G4J6nETq7Jx.LibraryBackUpIsReady(""))
            {
                if (tYS6W0gGCYs == null)
                {
                    tYS6W0gGCYs = new Action(ShowBackupLibraryWarning);
                }
                Application.Current.Dispatcher.Invoke(tYS6W0gGCYs, new object[0]);
                SetGridVisible(1);
                return;
            }
            // The enterprise kind is compared as an exact string; any other value selects
            // SelfLoadingSystem. This happens only when no company is already logged in.
            if (!ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
            {
                bool isForeignTrade = xnO6nDUGUps.GetEnterpriseKind("") == "进出口非生产型企业";
                if (isForeignTrade)
                {
                    ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.ForeignTradeNoProductSystem;
                }
                else
                {
                    ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.SelfLoadingSystem;
                }
                bCS6nvnLcCJ.InitEnterpriseSystem(isForeignTrade, false, "注册认证", true, true, true);
            }
            // Every path that passes all checks ends here at grid state 4, which also disables
            // company registration.
            SetDLGridVisible(4);
            CompanyRegisterIsEnable = false;
        }

        /// <summary>
        /// 备份库无使用权限提示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowBackupLibraryWarning()
        {
            // The box is modal with only an OK button. CheckRegisterStatus calls it through the
            // dispatcher because it runs off the UI thread.
            ETRIMP_MessageBoxWPF.Show(null
                , string.Concat(@"备份库有企业信息，没有使用权限，请重新确认当前备份库服务器地址是否正确，", Environment.NewLine, @"如果还不行，删除备份库！")
                , ETRIMP_MessageBoxCaption.Warning
                , ETRIMP_MessageBoxIcon.Warning
                , ETRIMP_MessageBoxButtons.OK);
        }
    }
}
