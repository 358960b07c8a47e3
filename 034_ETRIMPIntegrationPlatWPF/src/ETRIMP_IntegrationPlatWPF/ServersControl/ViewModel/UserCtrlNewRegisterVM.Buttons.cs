/*
 * Handles the register view's buttons. AuthenticationButton checks the form on the calling thread
 * and hands the slow work to NewRegisterToolBut on a task. That worker checks the entered
 * password, writes department rows to T_TOOLSREGIST outside multi-company mode, and stores version
 * data, the area code and login settings through the option XML. It then either switches state or
 * starts the local service and opens the main application. Failures set ErrorText and call
 * SetDLGridVisible(4). TryConnect repeats only the service start step, and ShowServerErrorMessage
 * shows and clears the ErrServersMessage that OpenHost sets.
 */
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 身份认证确认
        /// </summary>
        private void AuthenticationButton()
        {
            // Old errors are cleared first. Each check returns at the first failure, so only one
            // message shows, in the order port, account, password, confirmation, length, match,
            // area.
            ErrorText = "";
            AddressError = false;

            if (string.IsNullOrEmpty(Port))
            {
                ErrorText = "请输入服务端口";
                return;
            }

            if (string.IsNullOrEmpty(UserName))
            {
                ErrorText = "请输入身份认证账户";
                return;
            }

            if (string.IsNullOrEmpty(this.Password))
            {
                ErrorText = "请输入身份认证密码";
                return;
            }

            if (string.IsNullOrEmpty(CFPassWord))
            {
                ErrorText = "请确认密码";
                return;
            }

            // Length is checked only after both fields are known to be non-empty; for example, a
            // five-character "abc12" fails here even when the confirmation matches.
            if (this.Password.Length < 6)
            {
                ErrorText = "密码长度最少6位";
                return;
            }

            if (!this.Password.Equals(CFPassWord))
            {
                ErrorText = "密码和确认密码不一致";
                return;
            }

            if (SelectAreaCode == null)
            {
                AddressError = true;
                ErrorText = "请选择当前服务器地址";
                return;
            }

            // State 2 is set before the task starts. Task.Factory.StartNew then runs
            // NewRegisterToolBut on a pool thread, so this method returns at once.
            SetDLGridVisible(2);

            //子线程中运行
            Task.Factory.StartNew(NewRegisterToolBut);
        }

        /// <summary>
        /// 身份认证确认
        /// </summary>
        private void NewRegisterToolBut()
        {
            try
            {
                // A fixed two-second pause comes before any check.
                System.Threading.Thread.Sleep(2000);

                //本次增加多银行登录机制
                if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                {
                    // NsrdjNo is taken from lgA6netcXiL before the password check and stays set
                    // even when the check fails.
                    ETRIMP_Common.GlobalSystemParam.NsrdjNo = lgA6netcXiL.NsrdjNo;

                    if (!A2J6nkQW100.CheckUserPassword(UserName, this.Password))
                    {
                        IsOpenAuthenticationFlyDL = System.Windows.Visibility.Collapsed;
                        AuthenticationShowDL = System.Windows.Visibility.Hidden;
                        ErrorText = "账户密码验证失败，请重试";
                        return;
                    }
                }
                else
                {
                    //密码验证
                    Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

                    // The password goes through PasswordEncrypt.Output with 0 and must match an
                    // enabled administrator row; single quotes in that output are doubled to keep
                    // the literal intact.
                    m_Parameters.Add("Password", PasswordEncrypt.Output(this.Password, 0));
                    bool isUltimatePWD = fTg6ngDtbmj.ExecuteSqlCountBool("SELECT * from T_PLATFORM_USER where t_platform_user.username = 'administrator' and t_platform_user.password ='" + Convert.ToString(m_Parameters["Password"]).Replace("'", "''") + "' and t_platform_user.effflag='Y'");
                    if (!isUltimatePWD)
                    {
                        IsOpenAuthenticationFlyDL = System.Windows.Visibility.Collapsed;
                        AuthenticationShowDL = System.Windows.Visibility.Hidden;
                        ErrorText = "账户密码验证失败，请重试";
                        return;
                    }
                }

                if (!ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                {
                    System.Collections.Generic.List<string> excuteSqlList = new System.Collections.Generic.List<string>();

                    Dictionary<string, object> tMap = new Dictionary<string, object>();
                    Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
                    // ProductOrForeign picks the declare system type written to
                    // CurrentSBVersionType: true gives Product and false gives Foreign.
                    if (this.ProductOrForeign)
                    {
                        ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.Product;
                    }
                    else
                    {
                        ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = ETRIMP_Common.CommonEnum.DeclareSystemType.Foreign;
                    }


                    //获取成功
                    ETRIMP_BusinessLogic.PlatformProcessing iPlatformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
                    iPlatformProcessing.RefreshDepartList();
                    System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> dirDepart = new ETRIMP_BusinessLogic.PlatformProcessing().GetDepartList();
                    string Department = "";
                    string IdentifyDepartment = "";
                    // Every department key except the 财产行为税 module goes into Department, and that
                    // module alone goes into IdentifyDepartment; keys A, B and 财产行为税 give "A,B"
                    // and "财产行为税" after TrimEnd.
                    foreach (KeyValuePair<string, System.Collections.Generic.List<string>> dirItem in dirDepart)
                    {
                        if (!dirItem.Key.Equals(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.财产行为税.ToString()))
                        {
                            Department = Department + dirItem.Key + ",";
                        }

                        if (dirItem.Key.Equals(ETRIMP_InterfaceClassLibraryLogic.FunctionModule.财产行为税.ToString()))
                        {
                            IdentifyDepartment = IdentifyDepartment + dirItem.Key + ",";
                        }
                    }

                    // Both rows use the current date as an eight-digit yyyyMMdd string.
                    string tBClass = System.DateTime.Now.ToString("yyyyMMdd");

                    string tBNum = System.DateTime.Now.ToString("yyyyMMdd");

                    //操作插入权限管理表申请通过表数据
                    tMap.Add("DeclareDate", tBClass);
                    tMap.Add("DepartCode", Department.TrimEnd(','));
                    tMap.Add("ProcessID", "SYSTEM-依从成本理论");
                    tMap.Add("Status", "1");
                    // Both T_TOOLSREGIST inserts are collected and then run together by
                    // ExecuteSqlListBool.
                    excuteSqlList.Add(fTg6ngDtbmj.GetInsSql("T_TOOLSREGIST", tMap));

                    //申报审核表
                    tMap = new Dictionary<string, object>();
                    tMap.Add("DeclareDate", tBNum);
                    tMap.Add("DepartCode", IdentifyDepartment.TrimEnd(','));
                    tMap.Add("ProcessID", "SYSTEM-依从成本理论");
                    tMap.Add("Status", "1");
                    excuteSqlList.Add(fTg6ngDtbmj.GetInsSql("T_TOOLSREGIST", tMap));
                    //批量执行
                    fTg6ngDtbmj.ExecuteSqlListBool(excuteSqlList);
                }


                //更新版本号
                string versionCode = System.Diagnostics.Process.GetCurrentProcess().ProcessName + "APPVERSIONSET";
                // The version key is the process name followed by APPVERSIONSET. A missing row or
                // a false SetVersionData ends the worker at state 4 with the same message as a
                // wrong password.
                DataSet ds = A2J6nkQW100.GetDataSetBySQLText("select * from t_categorytype where categorycode = '" + versionCode + "'");
                if (ds != null
                    && ds.Tables[0] != null
                    && ds.Tables[0].Rows.Count > 0)
                {
                    List<string> versionLst = new List<string>();
                    versionLst.Add(ds.Tables[0].Rows[0]["CategoryValue"].ToString());
                    versionLst.Add(ds.Tables[0].Rows[0]["CategoryName"].ToString());
                    versionLst.Add(ds.Tables[0].Rows[0]["CategoryDesc"].ToString());

                    ElraDor.Model.OptionXmlCommon optionXmlCommon = new ElraDor.Model.OptionXmlCommon();
                    bool flag = optionXmlCommon.SetVersionData(versionLst, "VersionData");
                    if (!flag)
                    {
                        IsOpenAuthenticationFlyDL = System.Windows.Visibility.Collapsed;
                        AuthenticationShowDL = System.Windows.Visibility.Hidden;
                        ErrorText = "账户密码验证失败，请重试";
                        SetDLGridVisible(4);
                        return;
                    }
                }
                else
                {
                    IsOpenAuthenticationFlyDL = System.Windows.Visibility.Collapsed;
                    AuthenticationShowDL = System.Windows.Visibility.Hidden;
                    ErrorText = "账户密码验证失败，请重试";
                    SetDLGridVisible(4);
                    return;

                }

                // A selected area found in the online list is saved as AreaCode, and any other
                // area as OfflineAreaCode; SelectAreaCode was checked for null before the task
                // started.
                ETRIMP_Common.GlobalSystemParam.OnlineAreaCodeList = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().GetOnlineAreas();
                if (ETRIMP_Common.GlobalSystemParam.OnlineAreaCodeList.Contains(SelectAreaCode.ColumnT))
                {
                    new EvmeBex.OptionXMLManager().SetValue("AreaCode", SelectAreaCode.ColumnT);
                }
                else
                {
                    new EvmeBex.OptionXMLManager().SetValue("OfflineAreaCode", SelectAreaCode.ColumnT);
                }




                // These settings are written in both modes, before the branch below.
                var m_OptionXmlCommon = new OptionXMLManager();
                //记录版本
                m_OptionXmlCommon.SetValue(@"UserRegistCodeGenerate\SerialCode", "1.1.1.1");
                m_OptionXmlCommon.SetValue("LoginStatus", ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus.ToString());
                m_OptionXmlCommon.SetValue("NsrdjNo", lgA6netcXiL.NsrdjNo);

                //本次增加多银行登录机制
                m_OptionXmlCommon.SetValue("IsAnyCompanyLogin", ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin.ToString());

                // Multi-company mode stops at state 5 without starting a service; otherwise the
                // user name is saved, the local service is started on Port, and the main
                // application is opened.
                if (ETRIMP_Common.GlobalSystemParam.IsAnyCompanyLogin)
                {
                    //银行登录不再启动服务
                    SetDLGridVisible(5);
                }
                else
                {
                    //保存当前申报家税务人账户到配置文件中
                    m_OptionXmlCommon.SetValue("CurrentUserName", UserName);
                    // On success the port is stored in serverPort and OpenHost runs on its own
                    // thread. On failure with a message, that message moves to ErrorText, is
                    // cleared, and the method stops. On failure with no message, the application
                    // still opens.
                    var isLocalServicesGO_OK = A2J6nkQW100.LocalServicesGO(Port);
                    if (isLocalServicesGO_OK)
                    {
                        ETRIMP_Common.GlobalSystemParam.serverPort = Port;

                        new Thread(OpenHost).Start(Port);

                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.ErrServersMessage))
                        {
                            this.ErrorText = ETRIMP_Common.GlobalSystemParam.ErrServersMessage;
                            ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
                            return;
                        }
                    }

                    // Invoke is needed because this code runs on the worker thread, while
                    // OpenApplication and activating the main window must run on the UI thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication("管理员登录", null);
                        System.Windows.Application.Current.MainWindow.Activate();
                    }));
                }



            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends at state 4 with the generic password
                // message and also shows the exception through DisplayMessage.
                IsOpenAuthenticationFlyDL = System.Windows.Visibility.Collapsed;
                AuthenticationShowDL = System.Windows.Visibility.Hidden;
                ErrorText = "账户密码验证失败，请重试";
                SetDLGridVisible(4);
                ETRIMP_Common.CommonMessage.DisplayMessage(ex, "账户密码验证失败");
            }
        }

        /// <summary>
        /// 关闭请求
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseCommandButton()
        {
            try
            {
                //关闭窗体
                SetDLGridVisible(1);

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonMessage.DisplayMessage(ex, "关闭请求发生异常");
            }
        }


        /// <summary>
        /// 点击登记记录上面的取消按钮
        /// </summary>
        private void CancelButton()
        {
            try
            {
                //返回工具单位的列表界面
                SetDLGridVisible(6);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonMessage.DisplayMessage(ex, "点击登记记录上面的取消按钮失败");
            }
        }


        /// <summary>
        /// 返回登录界面
        /// </summary>
        private void ReturnButton()
        {
            try
            {
                SetDLGridVisible(5);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonMessage.DisplayMessage(ex, "返回登录界面发生异常");
            }
        }

        private void TryConnect()
        {
            try
            {
                // Repeats the start-and-open steps at the end of NewRegisterToolBut without
                // checking credentials again; the user name is saved before the service is
                // started.
                var m_OptionXmlCommon = new OptionXMLManager();
                m_OptionXmlCommon.SetValue("CurrentUserName", UserName);

                //尝试重启
                var isLocalServicesGO_OK = A2J6nkQW100.LocalServicesGO(Port);
                if (isLocalServicesGO_OK)
                {
                    ETRIMP_Common.GlobalSystemParam.serverPort = Port;

                    new Thread(OpenHost).Start(Port);
                }
                else
                {
                    if (!string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.ErrServersMessage))
                    {
                        this.ErrorText = ETRIMP_Common.GlobalSystemParam.ErrServersMessage;
                        ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
                        return;
                    }
                }

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication("管理员登录", null);
                    System.Windows.Application.Current.MainWindow.Activate();
                }));
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonMessage.DisplayMessage(ex, "关闭请求发生异常");
            }
        }

        private static void ShowServerErrorMessage()
        {
            // The message box gets a null owner window, and ErrServersMessage is cleared after the
            // Show call so the same text does not show twice.
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, ETRIMP_Common.GlobalSystemParam.ErrServersMessage, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.服务端连接失败提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
            ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "";
        }
    }
}
