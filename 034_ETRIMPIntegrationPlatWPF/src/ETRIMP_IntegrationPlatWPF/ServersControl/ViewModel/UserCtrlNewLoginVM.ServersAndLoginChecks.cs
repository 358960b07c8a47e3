/*
 * Sets up the login panel from the global login mode, signs a user in, and after a login loads
 * enterprise and tax details into GlobalSystemParam. InitServersControl picks which inputs show
 * and which default port applies. When a user is already logged in under Offline, Manual or
 * DLClient, it calls HideLoginModel, which fills the main view model on the UI dispatcher and
 * calls GetServerConectionSettingList to copy the enterprise codes into globals. UserSignIn fills
 * GlobalSystemParam.LoginUser either from P3Dv5SpsmQ.SDUserLogin or from the row returned by a
 * statement run through HYtv7UBcla. The taxpayer checks depend on NsrdjNo and cache the
 * certificate list in GlobalSystemParam, and OpenHost opens the net.tcp service and reports
 * failure through the shared ErrServersMessage.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using WelveLio;
using DradaZo;
using FrameworkInfomation = WelriVel.EnterpriceCheck.FrameworkInfomation;
using Entities;
using MahApps.Metro;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Views;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 登录控件视图模型
    /// </summary>
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        #region LoginControl
        //Start+登录控件
        /// <summary>
        /// 初始化服务器控件
        /// </summary>
        private void InitServersControl()
        {
            // 根据服务器配置判断控件显示
            switch (GlobalSystemParam.CurrentLoginStatus)
            {
                // WAN is the only mode that shows the enterprise block, and it defaults to the CPA
                // port 2016 instead of 2014; in every branch a null configured IP becomes an empty
                // string.
                case LoginStatus.WAN:
                    IPVisibility = Visibility.Collapsed;
                    NetConfigVisibility = Visibility.Collapsed;
                    EnterPriseVisibility = Visibility.Visible;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.CPAPortNumber) ? "2016" : GlobalSystemParam.CPAPortNumber;
                    break;
                case LoginStatus.LAN:
                    IPVisibility = Visibility.Collapsed;
                    NetConfigVisibility = Visibility.Collapsed;
                    EnterPriseVisibility = Visibility.Collapsed;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
                    break;
                case LoginStatus.Offline:
                    IPVisibility = Visibility.Collapsed;
                    // Offline always hides the address input, but the network configuration button
                    // follows the main view model's ShowNetworkConfigBtn flag.
                    if (IntegrationPlatViewModel.instance.ShowNetworkConfigBtn)
                        NetConfigVisibility = Visibility.Visible;
                    else
                        NetConfigVisibility = Visibility.Collapsed;
                    EnterPriseVisibility = Visibility.Collapsed;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
                    break;
                // Manual, DLClient and any unlisted mode are identical: both the address and the
                // network configuration inputs show, and the port defaults to 2014.
                case LoginStatus.Manual:
                    IPVisibility = Visibility.Visible;
                    NetConfigVisibility = Visibility.Visible;
                    EnterPriseVisibility = Visibility.Collapsed;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
                    break;
                case LoginStatus.DLClient:
                    IPVisibility = Visibility.Visible;
                    NetConfigVisibility = Visibility.Visible;
                    EnterPriseVisibility = Visibility.Collapsed;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
                    break;
                default:
                    IPVisibility = Visibility.Visible;
                    NetConfigVisibility = Visibility.Visible;
                    EnterPriseVisibility = Visibility.Collapsed;
                    IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
                    Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
                    break;
            }
            // This runs after the switch, so a DLClient login replaces whatever port the mode
            // chose, falling back to 2016 when CPAPortNumberTest is empty.
            if (GlobalSystemParam.IsDLClientLogin)
            {
                Port = string.IsNullOrEmpty(GlobalSystemParam.CPAPortNumberTest) ? "2016" : GlobalSystemParam.CPAPortNumberTest;
            }
            // 如果已登录，展示该登录账户
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Offline && GlobalSystemParam.LoginUser != null)
            {
                // Only Offline, Manual and DLClient reuse an existing LoginUser here; in WAN and
                // LAN an existing LoginUser is ignored and nothing more is done.
                UserName = GlobalSystemParam.LoginUser.User_LogName;
                HideLoginModel();
            }
            else if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Manual && GlobalSystemParam.LoginUser != null)
            {
                UserName = GlobalSystemParam.LoginUser.User_LogName;
                HideLoginModel();
            }
            else if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.DLClient && GlobalSystemParam.LoginUser != null)
            {
                UserName = GlobalSystemParam.LoginUser.User_LogName;
                HideLoginModel();
            }
        }

        /// <summary>
        /// 显示登录块
        /// </summary>
        private void ShowLoginModel()
        {
            // Makes the skip control visible, then runs SignInCommand with an empty parameter.
            SkipLogVisibility = Visibility.Visible;
            SignInCommand.Execute("");
        }

        /// <summary>
        /// 读取企业信息中的统一社会信用代码、纳税人识别号和企业编号
        /// </summary>
        private void GetServerConectionSettingList()
        {
            // Without SysInfo all three codes are reset to empty strings, so codes from an earlier
            // company do not carry over.
            if (ETRIMP_Common.SysInformation.SysInfo != null)
            {
                ETRIMP_Common.GlobalSystemParam.ShxyNo = Convert.ToString(ETRIMP_Common.SysInformation.SysInfo.Shxy_no);
                ETRIMP_Common.GlobalSystemParam.NsrdjNo = Convert.ToString(ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no);
                ETRIMP_Common.GlobalSystemParam.SysInfoCpcode = Convert.ToString(ETRIMP_Common.SysInformation.SysInfo.Cpcode);
            }
            else
            {
                // 无企业信息时设置默认值
                ETRIMP_Common.GlobalSystemParam.ShxyNo = "";
                ETRIMP_Common.GlobalSystemParam.NsrdjNo = "";
                ETRIMP_Common.GlobalSystemParam.SysInfoCpcode = "";
            }
            // The start string hands the programs these two under their own names (InitGlobalParams).
            ETRIMP_Common.GlobalSystemParam.TaxpayerRegistrationNo = ETRIMP_Common.GlobalSystemParam.NsrdjNo;
            ETRIMP_Common.GlobalSystemParam.SocialCreditCode = ETRIMP_Common.GlobalSystemParam.ShxyNo;
            // The company kind the registration keeps for its folder (Registration.NameOrForeign, which
            // LoadEnterpriseRegistInfo reads: "3" the production choice, "2" the foreign-trade one) picks the check pages.
            string kind = "";
            try
            {
                kind = new IntelligentReportDataCheckLogic().GetNameOrForeign(SysLogic.GetDeclaringSysPath());
            }
            catch (Exception ex)
            {
                // A database without the registration's table keeps the type as it was.
                LogMessageHelper.WriteLogToUser(ex, "企业类型");
            }
            // Any other value, including the empty string left when the read fails, leaves
            // TheEnterpriseExportType as it was.
            if (kind == "3")
            {
                ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType = EnterpriseExportType.ProduceAutotrophy;
            }
            else if (kind == "2")
            {
                ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType = EnterpriseExportType.ForeignTradeAutotrophy;
            }
        }

        /// <summary>
        /// 隐藏登录块
        /// </summary>
        private void HideLoginModel()
        {
            try
            {
                // All follow-up work runs on the application dispatcher because it updates the
                // main view model. GetEnterpriceInfo runs before GetServerConectionSettingList and
                // ChangeCompanyText, the two steps that read SysInformation.SysInfo.
                UI_Thread(Application.Current.Dispatcher, new Action(() =>
                {
                    IntegrationPlatViewModel.instance.SetCommonInfo(KEWvmw63tW);
                    //加载报税设置
                    IntegrationPlatViewModel.instance.SetTaxSetting();
                    new EnterpriceData().GetEnterpriceInfo();
                    GetServerConectionSettingList();
                    // A null SysInfo shows an empty company name.
                    IntegrationPlatViewModel.instance.ChangeCompanyText(ETRIMP_Common.SysInformation.SysInfo != null ? ETRIMP_Common.SysInformation.SysInfo.Cpname : "");
                    IntegrationPlatViewModel.instance.ChangeFrameText(FrameworkInfomation.CurrSysVersion);
                    IntegrationPlatViewModel.instance.PromptWindow();
                    //切换公司 控制显隐
                    IntegrationPlatViewModel.instance.CompanyDisplayControl();
                    //计算在线人数
                    CloudBackupLogic cloudbackup = new CloudBackupLogic();
                    cloudbackup.GetOnlinePeopleNum();
                }));
            }
            catch
            {
            }

        }

        public void ChangeCompany()
        {
            UI_Thread(LC.Dispatcher, new Action(() =>
            {
                IntegrationPlatViewModel.instance.ChangeEnterprice();
            }));

        }

        /// <summary>
        /// 更改已认证反馈列表数据
        /// </summary>
        private void RefreshCertificationFeedback()
        {
            // After login the feedback list gets a new empty collection and both status texts are
            // cleared, so earlier certification results are not shown; when no instance exists
            // nothing happens.
            if (CertificationFeedbackViewModel.instance != null)
            {
                //A0000006 for 优化登录之后支持各类数据的在线认证，主要是查看最新的认证状态，包括列表和成功表数据
                CertificationFeedbackViewModel.instance.FkDataTableText = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.CertificationFeedBackEnties>();

            }
            CertificationFeedbackViewModel.instance?.ChangeText("");
            CertificationFeedbackViewModel.instance?.ChangeCheckTimeText("");
        }
        /// <summary>
        /// 检查授权
        /// </summary>
        /// <returns></returns>
        public bool LicCheckFunction()
        {
            return false;
        }
        /// <summary>
        /// 纳税人授权检查
        /// </summary>
        /// <returns></returns>
        private bool TaxpayerAuthorizationCheck()
        {
            try
            {
                // Returns false when IsNeedTaxNoCheck is off, when NsrdjNo is empty, when
                // Nsrdj_noCheckFunction fails, or on any exception. Because an empty NsrdjNo
                // returns here, Nsrdj_noCheckFunction's own NsrdjNo lookup only runs when that
                // method is called directly.
                if (!GlobalSystemParam.IsNeedTaxNoCheck)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.NsrdjNo))
                {
                    return false;
                }
                if (Nsrdj_noCheckFunction())
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogMessageHelper.WriteLogToUser(ex, "纳税人授权检查");
                return false;
            }
        }
        /// <summary>
        /// 检查纳税人识别号
        /// </summary>
        /// <returns></returns>
        public bool Nsrdj_noCheckFunction()
        {
            string errorMessage = "";
            try
            {
                // A00001328 for 无需接入纳税人身份的客户，默认加载网上申报的纳税人识别号。
                // 首次登录，无纳税人识别号，去获取护照，判断授权失败
                if (string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.NsrdjNo))
                {
                    // The number found here becomes both taxpayer arguments of
                    // GetVerificationSerial below.
                    GlobalSystemParam.NsrdjNo = SystemInformationLogic.Instance.GetTaxNo(new OptionXmlCommon());
                }

                errorMessage = string.Empty;
                // 首次获取授权时，检验纳税识别号失败，导致未获取到授权，客户端无法连接
                if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null)
                {
                    ETRIMP_Common.GlobalSystemParam.SerialCertificateList = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().GetVerificationSerial("", GlobalSystemParam.NsrdjNo, GlobalSystemParam.NsrdjNo, ref errorMessage);
                }

                //获取授权
                if (ETRIMP_Common.GlobalSystemParam.SerialCertificateList == null || ETRIMP_Common.GlobalSystemParam.SerialCertificateList.Count == 0)
                {
                    //云上授权未开
                    return false;
                }
                else
                {
                    //A00000184 for 项目存在多套证书，客户端默认选中第一个证书使用。
                    ETRIMP_Common.GlobalSystemParam.CurrentSerialCertificate = ETRIMP_Common.GlobalSystemParam.SerialCertificateList[0];
                }
                return true;
            }
            catch (Exception ex)
            {
                LogMessageHelper.WriteLogToUser(ex, "Nsrdj_noCheckFunction纳税人识别号授权验证");
                return false;
            }
        }
        /// <summary>
        /// 账户登录
        /// </summary>
        /// <returns></returns>
        private bool UserSignIn()
        {
            try
            {
                // With IsAnyCompanyLogin, the SDUserLogin result counts only when it is non-empty,
                // its first entry has the key "Success", and that entry's value is the user_info
                // that is stored.
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    var result = P3Dv5SpsmQ.SDUserLogin(UserName, this.Password);
                    if (result != null && result.Count > 0 && result.First().Key == "Success")
                    {
                        GlobalSystemParam.LoginUser = (user_info)result.First().Value;
                        // Even after Success, a Manual login without the DLClient flag passes only
                        // when Role_ID contains the first UserRoleMB role ID. DLClient mode or the
                        // flag needs only a non-null user. Any other mode returns false, but
                        // LoginUser has already been replaced.
                        if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Manual && GlobalSystemParam.IsDLClientLogin == false)
                        {
                            if (GlobalSystemParam.LoginUser != null && GlobalSystemParam.LoginUser.Role_ID != null && GlobalSystemParam.LoginUser.Role_ID.Contains(GlobalSystemParam.UserRoleMB[0].Role_ID))
                            {
                                return true;
                            }
                        }
                        else if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.DLClient || GlobalSystemParam.IsDLClientLogin == true)
                        {
                            if (GlobalSystemParam.LoginUser != null)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    #region 登录日志
                    StringBuilder mySB = new StringBuilder();
                    mySB.Append("insert into sys_user_operatelog_t(createtime,Cpcode,operateuser,operateip,operatemenu,operatefunction,operatetable,operateitem,operatestatus)");
                    // An empty user name fails before any values clause is built.
                    if (UserName.IsNullOrEmpty())
                    {
                        return false;
                    }
                    // Backslashes and single quotes are doubled so the name stays inside its
                    // quoted SQL literal; the password is written only as its ToMD5String output.
                    string safeUserName = UserName.Replace("\\", "\\\\").Replace("'", "''");
                    // Only Manual and DLClient, each with both fields filled, build a values
                    // clause. Manual writes the first UserRoleMBAnyUser entry as the operation
                    // item, and DLClient writes the literal "DLClient".
                    if (!UserName.IsNullOrEmpty() && !Password.IsNullOrEmpty() && GlobalSystemParam.CurrentLoginStatus == LoginStatus.Manual)
                    {
                        mySB.AppendFormat(" values(now(),'{0}','{1}','','用户登录','login','user_info','{2}','0')"
                       , safeUserName, Password.ToMD5String(), GlobalSystemParam.UserRoleMBAnyUser[0]);
                    }
                    else if (!UserName.IsNullOrEmpty() && !Password.IsNullOrEmpty() && GlobalSystemParam.CurrentLoginStatus == LoginStatus.DLClient)
                    {
                        mySB.AppendFormat(" values (now(),'{0}','{1}','','用户登录','login','user_info','DLClient','0')"
                       , safeUserName, Password.ToMD5String());
                    }
                    else
                    {
                        return false;
                    }
                    #endregion
                    // Success needs at least one returned row. Its username, usertype, cpygxid and
                    // swbs columns fill LoginUser, which is created first if null, and usertype
                    // becomes Role_ID.
                    DataSet ds = (DataSet)HYtv7UBcla.ExecuteDt(mySB.ToString());
                    using (ds)
                    {
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            if (GlobalSystemParam.LoginUser == null)
                            {
                                GlobalSystemParam.LoginUser = new user_info();
                            }
                            GlobalSystemParam.LoginUser.User_LogName = ds.Tables[0].Rows[0]["username"].ToString();
                            GlobalSystemParam.LoginUser.Role_ID = ds.Tables[0].Rows[0]["usertype"].ToString();
                            GlobalSystemParam.LoginUser.cpygxid = ds.Tables[0].Rows[0]["cpygxid"].ToString();
                            GlobalSystemParam.LoginUser.swbs = ds.Tables[0].Rows[0]["swbs"].ToString();
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogMessageHelper.WriteLogToUser(ex, "用户登录");
                return false;
            }
        }

        /// <summary>
        /// 清空服务错误信息
        /// </summary>
        private void ClearErrServersMessage()
        {
            ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
        }

        /// <summary>
        /// 打开服务
        /// </summary>
        public static void OpenHost(object port)
        {
            try
            {
                // port is typed object so the method fits a ParameterizedThreadStart, as in new
                // Thread(OpenHost).Start(Port). The message is cleared first, so only a failure in
                // this call shows the box.
                ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
                string connectServicesString = "net.tcp://" + GlobalSystemParam.IP + ":" + port + "/ETRIMPWCFImplementService";
                ServiceHost serviceHost = new ServiceHost(typeof(WCFImplementService));
                serviceHost.AddServiceEndpoint(typeof(CalteVik.IDBOprService), ETRIMP_Common.GlobalSystemParam.ConnectServicesBindingMethod, connectServicesString);
                PlatformProcessing processing = new PlatformProcessing();
                //开启服务
                processing.WriteLog("开启 NET.TCP 服务", port.ToString());
                serviceHost.Open();
            }
            catch (Exception ex)
            {
                LogMessageHelper.WriteLogToUser(ex, "开启服务出错了，服务目前不可用！");
                ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "服务不可用，点击切换为本地模式>>";
            }
            if (!string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.ErrServersMessage))
            {
                // BeginInvoke queues the message box on the UI thread because OpenHost runs on a
                // worker thread; ShowServerErrorMessage reads ErrServersMessage and then clears
                // it.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowServerErrorMessage));
            }
        }

        //End+登录控件
        #endregion
    }
}
