/*
 * Drives the workbench login. Login checks the required input and starts LoginProcess on a worker
 * task. LoginProcess picks a path from GlobalSystemParam.CurrentLoginStatus: a server login, an
 * EDT server or DL client login, or an offline check of startup arguments, certificate password
 * and local account; any failure is reported through ErrorText. The version switchers choose the
 * declare system type from the version string, run the login check and finish by setting
 * ProgressValue through the dispatcher. Other members prepare the login page, apply a
 * stored-procedure script, close the loading overlay and show a pending server error once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using DradaZo;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using LogHelper = ElraDor.LogTools.LogHelper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 工作台登录ViewModel（工作台程序启动时最先出现的界面）
    /// </summary>
    public partial class UserCtrlNewLoginVM:ObservableObject
    {
        #region 链接登录服务器方法
        private ETaxPlatformInterface GetinreeceInitData()
        {
            // Builds the platform interface from the user name, company name and credit code in
            // SysInformation. The boolean argument is true only when CurrentSBVersionType is
            // 社保五费分平台, so the result depends on whether a version switch has already run.
            CompanyInfo companyInfo = new CompanyInfo();
            companyInfo.LoginName = SysInformation.UserName;
            companyInfo.cpname = SysInformation.SysInfo.Cpname;
            companyInfo.shxy_no = SysInformation.SysInfo.Shxy_no;

            return new ETaxPlatformInterface(sEYvP8ROOb.ToString(), companyInfo, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.社保五费分平台, "");
        }
        #endregion


        #region 选择1.0版本还是2.0版
        /// <summary>
        /// 选择1.0版本还是2.0版
        /// </summary>
        private void SwitchingVersion()
        {
            bool showMsg = true;

            // A version of exactly "1.0" selects 社保五费分平台 and sets showMsg true; any other string,
            // including empty, selects 国地税.
            showMsg = string.Equals(KEWvmw63tW.GetVersion(""), "1.0");

            if (showMsg)
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.社保五费分平台;
            }
            else
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.国地税;
            }

            kd6veACSxS.LoginCheck(showMsg, true, "社保险费", true, true, true);

            new RiskControlBizLogic().CheckRisk();

            // Dispatcher.Invoke runs the progress completion on the UI thread and blocks this
            // worker until it has finished.
            Application.Current.Dispatcher.Invoke(new Action(CompleteVersionProgress));
        }
        #endregion

        #region 选择版本并保存主界面版本信息
        private void SwitchingClientVersion()
        {
            bool showMsg = string.Equals(KEWvmw63tW.GetVersion(""), "1.0");

            if (showMsg)
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.社保五费分平台;
            }
            else
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.国地税;
            }

            // Makes the same version choice as SwitchingVersion, but LoginCheck gets false as its
            // second argument and CheckRisk is not run.
            kd6veACSxS.LoginCheck(showMsg, false, "社保险费", true, true, true);

            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The main-window titles and icon come from Platform.db in the base directory. They
            // are saved only when the dataset, its first table and at least one row exist, and
            // only the first row is used.
            DataSet mainWinInfoDs = P3Dv5SpsmQ.GetMainWindowInfo("Data Source=" + baseDirectory + "Platform.db");
            if (mainWinInfoDs != null && mainWinInfoDs.Tables[0] != null)
            {
                if (mainWinInfoDs.Tables[0].Rows.Count > 0)
                {
                    List<string> lstMainVersionInfo = new List<string>();
                    // The list order is DeclareSystemTitle, SBDeclareSystemTitle,
                    // DeclareSystemIcon, and SetVersionData stores it under VersionInformation.
                    lstMainVersionInfo.Add(mainWinInfoDs.Tables[0].Rows[0]["DeclareSystemTitle"].ToString());
                    lstMainVersionInfo.Add(mainWinInfoDs.Tables[0].Rows[0]["SBDeclareSystemTitle"].ToString());
                    lstMainVersionInfo.Add(mainWinInfoDs.Tables[0].Rows[0]["DeclareSystemIcon"].ToString());
                    new OptionXmlCommon().SetVersionData(lstMainVersionInfo, "VersionInformation");
                }
            }

            Application.Current.Dispatcher.Invoke(new Action(CompleteClientVersionProgress));
        }
        #endregion


        #region 进度完成
        private void CompleteVersionProgress()
        {
            ProgressValue = 100;
        }

        private void CompleteClientVersionProgress()
        {
            ProgressValue = 100;
        }
        #endregion

        #region 前台点击登录
        /// <summary>
        /// 登录
        /// </summary>
        void Login(string Entrance)
        {
            // The spinner is shown before the checks and hidden again on each early return here;
            // after a task starts, LoginProcess hides it in its finally block.
            this.Loding = Visibility.Visible;

            // For the swcode compared here, offline and without SJZS, only a password is required;
            // in every other case only a user name is required.
            if (string.Equals(swcode, "TRIMPGJSWSDKD") && !StatrUpWithArgs.SJZS && GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Offline)
            {
                if (string.IsNullOrWhiteSpace(Password))
                {
                    Loding = Visibility.Collapsed;
                    ErrorText = "请输入密码";
                    return;
                }
            }
            else if (string.IsNullOrWhiteSpace(UserName))
            {
                Loding = Visibility.Collapsed;
                ErrorText = "请输入用户名";
                return;
            }

            //加载需要涉及到最优先加载的数据与资源（平台加载的资源、本系统加载的资源）
            Task.Factory.StartNew(LoginProcess);
        }

        private void LoginProcess()
        {
            try
            {
                // Clearing ErrorText first stops a message from an earlier attempt from blocking
                // SetMainWindowInfo or being prefixed to new mismatch text.
                ErrorText = "";

                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Connected && !GlobalSystemParam.IsDLClientLogin)
                {//登录服务端
                    CheckServerLoginSuccess();
                }
                else if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.SeverConnected || GlobalSystemParam.IsDLClientLogin)
                {//登录地税服务端
                    // Both routes use the EDT base name. isNotServers is false for a server
                    // connection and true for a DL client login, and the connection status wins
                    // when both hold.
                    if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.SeverConnected)
                    {
                        GlobalSystemParam.isNotServers = false;
                        GlobalSystemParam.SeverBaseName = "EDT";
                    }
                    else if (GlobalSystemParam.IsDLClientLogin)
                    {
                        GlobalSystemParam.isNotServers = true;
                        GlobalSystemParam.SeverBaseName = "EDT";
                    }

                    CheckDLServerLoginSuccess();

                    if (string.IsNullOrWhiteSpace(ErrorText) && !GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        SetMainWindowInfo();
                    }
                }
                else if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Offline)
                {
                    if (StatrUpWithArgs.SJZS)
                    {
                        string loginName = string.Empty;
                        string comapName = string.Empty;
                        string comapCode = string.Empty;

                        ETRIMP_BusinessLogic.PlatformProcessing.SetCommonSysinfo();

                        if (SysInformation.SysInfo != null)
                        {
                            loginName = SysInformation.UserName;
                            comapName = SysInformation.SysInfo.Cpname;
                            comapCode = SysInformation.SysInfo.Shxy_no;
                        }
                        if (loginName != StatrUpWithArgs.SysStartPam["LoginName"])
                        {
                            //不等于启动参数中的访问账号设置提示语
                            ErrorText += "访问账号:" + loginName;
                        }
                        // The company is reported only when both name and credit code fail. A
                        // differing name with a matching non-blank code adds nothing, while a
                        // blank name with a blank code adds both lines.
                        if (comapName != StatrUpWithArgs.SysStartPam["CompanyName"] || string.IsNullOrWhiteSpace(comapName))
                        {
                            if (comapCode != StatrUpWithArgs.SysStartPam["CreditCode"] || string.IsNullOrWhiteSpace(comapCode))
                            {
                                //不等于启动参数中的信用代码设置提示语
                                ErrorText += "企业名称:" + comapName;
                                ErrorText += "信用代码:" + comapCode;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(ErrorText))
                        {
                            AuthenticationShow = Visibility.Hidden;
                            // Any mismatch hides the authentication panel, prepends the retry
                            // prompt and stops before the certificate and account checks.
                            ErrorText = ErrorText.Insert(0, "请修改信息后重试！\r\n");
                            return;
                        }
                    }

                    if (this.SelectSerialCertificate != null)
                        GlobalSystemParam.CurrentSerialCertificate = this.SelectSerialCertificate;

                    if (string.Equals(swcode, "TRIMPGJSWSDKD") && !StatrUpWithArgs.SJZS)
                    {//验证效验密码一致性
                        string CheckPwdMessage = string.Empty;
                        // On failure the reason is logged with the time, while the user sees only
                        // the generic message.
                        if (!HYtv7UBcla.CheckCaPwd(true, Password, ref CheckPwdMessage))
                        {
                            LogHelper.WriteLog("千寻证书存在问题，时间：" + DateTime.Now.ToString() + "，原因：" + CheckPwdMessage, AppDomain.CurrentDomain.BaseDirectory + "Logs");
                            ErrorText = "千寻证书效验不通过";
                            return;
                        }
                        HYtv7UBcla.CheckCaPwd(Password);
                    }
                    UserCtrlNewRegisterVM model = new UserCtrlNewRegisterVM();
                    if (!IntegrationPlatViewModel.instance._FristStart && model.isners(true) == false)
                    {
                        ErrorText = "系统未录入该企业信息";
                        return;
                    }

                    if (!string.Equals(swcode, "TRIMPGJSWSDKD"))
                    {
                        // The name is first looked up with an empty password, so a missing user
                        // and a wrong password give different messages; the password is then
                        // compared as Md5EncryptString(Password, 0).
                        if (!HYtv7UBcla.IsExistAccount(UserName, ""))
                        {
                            ErrorText = "用户名不存在";
                            return;
                        }
                        if (!HYtv7UBcla.IsExistAccount(UserName, CommonAPI.EncryptConfig.Md5EncryptString(Password, 0)))
                        {
                            ErrorText = "密码错误";
                            return;
                        }
                    }

                    SetMainWindowInfo();

                    OptionXMLManager manager = new OptionXMLManager();
                    // LoginName is saved to the option XML only after every check has passed.
                    manager.Add("LoginName", UserName);

                    if (new OptionXmlCommon().IsNextMonthShow("TSXXXGB", "NoNextMonthShow") && !GlobalSystemParam.IsYxtsVersion)
                    {
                        // The main window's DataContext is reached through the dispatcher because
                        // this method runs on a worker task.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ((IntegrationPlatViewModel)Application.Current.MainWindow.DataContext).HistoryZBVisibility = Visibility.Visible;
                        }));
                        new OptionXmlCommon().NextMonthShow("TSXXXGB", "NoNextMonthShow", "0");
                    }
                }
            }
            catch(Exception ex)
            {
                Loding = Visibility.Collapsed;
                LogHelper.WriteErrorLog(ex, "登录");
            }
            finally
            {
                // Runs on every exit, including the early returns; exceptions are logged under 登录
                // and set no ErrorText.
                Loding = Visibility.Collapsed;
            }
        }
        #endregion 

        #region 初始化登录界面
        private void InitLoginPage()
        {
            string xmlInfoPath = AppDomain.CurrentDomain.BaseDirectory + EnterpriceCheck.FrameworkInfomation.GetXmlInfoFileName;
            if (File.Exists(xmlInfoPath))
            {
                EnterpriceCheck.FrameworkInfomation.LoadXmlInfo(xmlInfoPath);
            }

            UpdateVisibility = Visibility.Collapsed;

            // When started with SJZS, the page goes straight to StartAssistantLogin and the login
            // panel is never shown.
            if (StatrUpWithArgs.SJZS)
            {
                StartAssistantLogin();
                return;
            }

            LoginVisibility = Visibility.Visible;

            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Connected)
            {
                // When connected, the server-or-client radio choice is restored from the option
                // XML; any other status prepares the offline login.
                ServerOrClientRadioChecked = TypeConvert.ToBoolean(new OptionXmlCommon().GetNodeValue("ServerOrClientRadioChecked"));
            }
            else
            {
                InitOfflineLogin();
            }
        }
        #endregion

        #region 更新存储过程
        /// <summary>
        /// 更新存储过程
        /// </summary>
        private void UpdateResource()
        {
            // When resources are already updated, the script is skipped and only OperateText is
            // logged; otherwise the script is applied if the file exists, and a missing file is
            // passed over silently.
            if (CommonAPI.IsResourceUpdated())
            {
                LogHelper.WriteLog(OperateText);
                return;
            }

            string spFilePath = AppDomain.CurrentDomain.BaseDirectory + @"DBShellBackup\存储过程.sql";
            if (File.Exists(spFilePath))
            {
                new ExcelHelper("").UpdateSP(spFilePath);
            }
        }
        #endregion

        #region 关闭登录加载
        private void CloseLoginLoading()
        {
            ((IntegrationPlatViewModel)Application.Current.MainWindow.DataContext).LoadingVisibility = Visibility.Collapsed;
            Loding = Visibility.Collapsed;
            IntegrationPlatViewModel.instance.ShowMainPage();
        }
        #endregion

        #region 服务器错误提示
        private static void ShowServerErrorMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null, GlobalSystemParam.ErrServersMessage, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
            // The message is cleared after it is shown, so the same server error is not displayed
            // twice.
            GlobalSystemParam.ErrServersMessage = "";
        }
        #endregion
    }
}
