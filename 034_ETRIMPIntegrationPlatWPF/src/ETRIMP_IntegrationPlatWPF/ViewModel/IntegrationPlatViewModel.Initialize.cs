/*
 * Sets up the main window's startup state and picks the first view the user sees.
 * InitializePlatform reads option XML values into GlobalSystemParam and into view-model
 * properties, sets the title images and module visibility, and then puts one view model into
 * LoginViewModel. A null EncryptInfo ends startup through BU1db04ne6X1bqNmLxR9(0), and a first
 * start shows the registration view. A pending framework update shows the online-update view;
 * otherwise the run may host the local WCF service and ends by showing the login view.
 * WCFServiceStart sends every failure through HandleException, and ContinueLogin runs the work
 * that follows a login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using Entities;
using System.Windows.Input;
using System.ServiceModel;
using System.ServiceModel.Description;

using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_BusinessLogic.WCF;
using ElraDor.CEF;
using ElraDor.WPFWindow;
using DradaZo;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using System.Windows;
using System.Windows.Media.Imaging;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// 初始化主窗口：读取配置、设置标题与模块可见性，并选择登录视图
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializePlatform()
        {
            // Assigned first, so instance already refers to this view model on the early-return
            // paths below.
            instance = this;
            cfU6RdACQsD();
            GlobalSystemParam.CAGJCompanyUsing = N4NMig4nDxeZqE7R6wTU(new OptionXmlCommon(), HiddenString(184744));
            wIp44Q4nHakl6tFCKTef(N4NMig4nDxeZqE7R6wTU(new OptionXmlCommon(), HiddenString(184780)));
            xrE37S4nul5wsdAVLrMQ(KwUgt34nNlQSBUSbdkYe(VXKDPs4n87ERETA2MWl1(new OptionXmlCommon(), HiddenString(184792))));
            QW5hFV4npaY3pZmR30ZZ(KwUgt34nNlQSBUSbdkYe(VXKDPs4n87ERETA2MWl1(new OptionXmlCommon(), HiddenString(184886))));
            OCt1UA4nfJLPSfI56pZg(KwUgt34nNlQSBUSbdkYe(VXKDPs4n87ERETA2MWl1(new OptionXmlCommon(), HiddenString(184980))));

            // The default title images are loaded only when IsYxtsVersion is false; the Yxts
            // branch below sets its own TitleICONSource.
            if (!GlobalSystemParam.IsYxtsVersion)
            {
                TitleSource = new BitmapImage(new Uri("Resources/alvorio_horizontal_1.0.PNG", UriKind.Relative));
                TitleICONSource = new BitmapImage(new Uri("Resources/Alvorio.png", UriKind.Relative));
            }

            if (GlobalSystemParam.CAGJCompanyUsing)
            {
                D8a2LV4nTdcalrSODGpK(HiddenString(185224));
            }

            // This runs after the CAGJCompanyUsing check, so when both flags are true
            // D8a2LV4nTdcalrSODGpK is called a second time, now with the YXTSMain name.
            if (GlobalSystemParam.IsYxtsVersion)
            {
                D8a2LV4nTdcalrSODGpK(TitleNameEnum.YXTSMain.ToString()); //云协通主页的标题
                Ccix5N4nbheTT6brsn95(HiddenString(185256));
                TitleICONSource = new BitmapImage(new Uri("Resources/Alvorio.png", UriKind.Relative));
                WizardVisibility = Visibility.Collapsed;
                BtnFeedbackVisibility = Visibility.Collapsed;
                YearEndSettlementVisibility = Visibility.Collapsed;
                YxtsVisibility = Visibility.Visible;
                XTtsVisibility = Visibility.Collapsed;
                ContactUSVisibility = Visibility.Collapsed;
                KfrxVisibility = Visibility.Collapsed;
            }

            CopyRight = string.Concat(HiddenString(154836), BT44lE4nsE5JdpJJ78xC(), HiddenString(154850));
            QyTGiH4ngJAT8Kh1MBTZ();

            // Without EncryptInfo, startup shows a message, calls BU1db04ne6X1bqNmLxR9(0) and
            // returns, so no LoginViewModel is assigned.
            if (GlobalSystemParam.EncryptInfo == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, string.Concat(HiddenString(185286), yy3kRf4nBYelVhMSgASv(), HiddenString(185324)), ETRIMP_MessageBoxCaption.Administrator, ETRIMP_MessageBoxIcon.Message, ETRIMP_MessageBoxButtons.OK);
                BU1db04ne6X1bqNmLxR9(0);
                return;
            }

            // A null result makes NetState Visible; on a first start that value is passed to the
            // registration view model below.
            if (CJf8yI4nj5yOZfTrustu(new InterfaceClassLibrary(), HiddenString(57944)) == null)
            {
                NetState = Visibility.Visible;
            }

            _FristStart = bjCJij4nmFetY8wG88Rw(new OptionXMLManager(), HiddenString(185330));
            GlobalSystemParam.IsAnyCompanyLogin = KwUgt34nNlQSBUSbdkYe(VXKDPs4n87ERETA2MWl1(new OptionXmlCommon(), HiddenString(60846)));

            // A first start returns inside this block, so the login-status, user-right, update and
            // WCF steps below are all skipped.
            if (_FristStart)
            {
                xnb9FQ4nv60a7Req35hG();
                UserCtrlNewRegisterVM _loginViewModel = new UserCtrlNewRegisterVM();
                LoginViewModel = _loginViewModel;

                // When SJZS is set, the registration view model goes to EypKWx4nYo68UHKOAl8d
                // instead of the two calls below.
                if (StatrUpWithArgs.SJZS)
                {
                    EypKWx4nYo68UHKOAl8d(_loginViewModel);
                    return;
                }

                QC3xow4nQE4GvQEvTLWy(_loginViewModel, true);
                RSx8cR4nL296qSh5GyIr(_loginViewModel, NetState);
                return;
            }

            uks6ROpH5BD();
            OptionXmlCommon _optionXmlCommon = new OptionXmlCommon();
            //读取配置文件中的上次最后一次登陆状态
            if (!Enum.TryParse(_optionXmlCommon.GetNodeValue("//GlobalLoginInformation//LoginStatus"), out GlobalSystemParam.CurrentLoginStatus))
            {
                // A missing or unparsable stored status falls back to Login, and that default is
                // passed back through _optionXmlCommon with hNAIS54d8p21xET7Nk5j.
                GlobalSystemParam.CurrentLoginStatus = LoginStatus.Login;
                hNAIS54d8p21xET7Nk5j(_optionXmlCommon, HiddenString(180232), HiddenString(185402), GlobalSystemParam.CurrentLoginStatus.ToString());
            }

            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Login || GlobalSystemParam.CurrentLoginStatus == LoginStatus.Continue)
            {
                // Checked only for Login or Continue; when both conditions hold, startup ends with
                // the same message-and-exit path used for a missing EncryptInfo.
                if (LBrT8V47YeqCeNikZyo6(Ry4GRN47vkXtww7mHQgN(bPDD0B47mNtP8ycm225p(I2IKPx47jB9BqELdIobY()), GlobalSystemParam.LocalBaseName))
                    && !RlZcwP4nVIYKkrbw9PYF(c2l6LOjAqb6, ""))
                {
                    ETRIMP_MessageBoxWPF.Show(null, string.Concat(HiddenString(185428), yy3kRf4nBYelVhMSgASv(), HiddenString(185324)), ETRIMP_MessageBoxCaption.Administrator, ETRIMP_MessageBoxIcon.Message, ETRIMP_MessageBoxButtons.OK);
                    BU1db04ne6X1bqNmLxR9(0);
                    return;
                }
            }

            i24SjG4cdEDwaNQKk6u6();
            // If UserRight can't be parsed, registration verification runs and the parse is
            // retried once. The retry's result isn't checked, so on a second failure Enum.TryParse
            // leaves UserRight at the enum's default value.
            if (!Enum.TryParse(new OptionXmlCommon().GetNodeValue("//GlobalLoginInformation//UserRight"), out GlobalSystemParam.UserRight))
            {
                try
                {
                    if (SysInformation.SysInfo != null)
                    {
                        string registrationSerial;
                        new InterfaceClassLibrary().RegistrationVerificationSerial(ArZ6pC4nZyKkkwVal09g(SysInformation.SysInfo), zLo3ST4ntGSA92RZTCY9(SysInformation.SysInfo), UhMKDK4nX9BG2VTf0exN(SysInformation.SysInfo), out registrationSerial);
                        Enum.TryParse(new OptionXmlCommon().GetNodeValue("//GlobalLoginInformation//UserRight"), out GlobalSystemParam.UserRight);
                    }
                }
                catch
                {
                    // Any exception during verification is only passed to Y5Eewq4nCklwwQDiND4m, so
                    // startup carries on.
                    Y5Eewq4nCklwwQDiND4m(HiddenString(185458));
                }
            }

            // The serial certificate list is loaded only for a full Login status and only when
            // SysInfo is present; the serial returned by reference is not used afterwards.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Login)
            {
                string serial = string.Empty;
                if (SysInformation.SysInfo != null)
                {
                    GlobalSystemParam.SerialCertificateList = new InterfaceClassLibrary().GetVerificationSerial(ArZ6pC4nZyKkkwVal09g(SysInformation.SysInfo), zLo3ST4ntGSA92RZTCY9(SysInformation.SysInfo), UhMKDK4nX9BG2VTf0exN(SysInformation.SysInfo), ref serial);
                }
            }

            // When the remind flag is false and an update is flagged, the update view replaces the
            // login view and startup stops. When the flag is true, startup continues and the
            // remind is shown further down.
            bool showUpdateRemind = Fg26RPspka3();
            if (!showUpdateRemind && WelriVel.EnterpriceCheck.FrameworkInfomation.FlagIsUpdate)
            {
                LoginViewModel = new UserCtrlOnlineUpdateViewModel();
                return;
            }

            PlatformProcessing pc = new PlatformProcessing();
            string nodeText = (string)LMD44J4cGE6kbMwhapgJ(pc);
            // When EF6u0M4cPMGaqqeeXYJ3 accepts the platform value, an option-XML node is read in
            // its place.
            if (EF6u0M4cPMGaqqeeXYJ3(nodeText))
            {
                nodeText = (string)kilTqm4cq2uFE1CfgNGS(new OptionXMLManager(), HiddenString(59486));
            }
            Dg2jMf4nhl9InOTdfLTA(jMh6LcM46EN, nodeText);

            // The CEF manager and the WCF service are started only when IsServiceHostMissing
            // reports true.
            if (IsServiceHostMissing())
            {
                InitCefManager(CEFManger.Instance);
                //wcf服务的启动
                this.WCFServiceStart();
            }

            if (WelriVel.EnterpriceCheck.FrameworkInfomation.LowVarsion)
            {
                // The ThreadStart is created once and cached in q8l6OpoT3t4. Each call still
                // builds a new Thread around it.
                if (q8l6OpoT3t4 == null)
                {
                    q8l6OpoT3t4 = new ThreadStart(wBU6LSDcuPp);
                }
                N18gjo4nUtqud5U2V53U(new Thread(q8l6OpoT3t4));
            }

            if (showUpdateRemind)
            {
                ShowLowerRightMsgRemind();
            }

            // Reached on every path that did not return earlier.
            SetNewLoginViewModel();
        }

        /// <summary>
        /// 启动WCF服务 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WCFServiceStart()
        {
            // Collects each visited endpoint address so a failure message can list them.
            string endpoints = string.Empty;
            try
            {
                // 第一个参数，我们创建服务的实例
                LocalhostInterfaceService serviceInstance = new LocalhostInterfaceService();
                _serviceHost = new LocalhostServiceHost(serviceInstance);

                ServiceEndpointCollection seCol = _serviceHost.Description.Endpoints;

                //从配置文件中移除未使用的EndPoint
                List<int> _wrongStarted = new List<int>();

                // Walking backwards means removing seCol[i] never shifts the lower indexes that
                // have not been visited yet.
                for (int i = seCol.Count - 1; i >= 0; i--)
                {
                    ServiceEndpoint endpoint = seCol[i];
                    endpoints += endpoint.Address.ToString() + "；";

                    // Endpoints with this address path are dropped and recorded, and they are
                    // never opened.
                    if (endpoint.Address.ToString().Contains("/LocalhostService/Service"))
                    {
                        seCol.Remove(endpoint);
                        _wrongStarted.Add(i);
                        continue;
                    }

                    endpoint.Behaviors.Add(new MyEndPointBehavior());

                    try
                    {
                        // Every lower-indexed endpoint is removed, so the host opens with this
                        // endpoint alone. The loop therefore tries the endpoints from last to
                        // first and stops at the first one that opens.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            seCol.RemoveAt(j);
                        }

                        if (_serviceHost.State != CommunicationState.Opened)
                        {
                            _serviceHost.Open();
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // A host whose Open throws cannot be reused, so a fresh host is built on
                        // the same service instance. Indexes that already failed or were filtered
                        // out are recorded so they can be removed again from the new host's
                        // endpoint list.
                        _wrongStarted.Add(i);
                        //重新创建一个host实例以避免“xxxHostServiceHost” 无效。状态必须为已创建的错误
                        _serviceHost = new LocalhostServiceHost(serviceInstance);
                        seCol = _serviceHost.Description.Endpoints;

                        // Indexes are recorded in descending order, so removing them one after
                        // another keeps them valid. With three endpoints where index 2 failed and
                        // index 1 failed next, removing 2 and then 1 leaves only endpoint 0 to
                        // try.
                        foreach (var item in _wrongStarted)
                        {
                            seCol.RemoveAt(item);
                        }

                        continue;
                    }
                }

                // An empty collection means every endpoint was filtered out or failed, and that
                // case is reported like a thrown exception.
                if (seCol.Count == 0)
                {
                    HandleException(new Exception(GlobalEnumHelp.EnumHelper.GetDescription(ResourceSource.WCFPoint2)), endpoints);
                }
            }
            catch (AddressAlreadyInUseException aex)
            {
                HandleException(aex, endpoints);
            }
            catch (Exception ex)
            {
                HandleException(ex, endpoints);
            }
        }

        /// <summary>
        /// 异常处理通用方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleException(Exception ex, string endpoints)
        {
            // Logs first, then shows the failure on the application dispatcher. Invoke waits until
            // the UI call finishes, so this can be called from a non-UI thread.
            WriteExceptionLog(ex, HiddenString(185548));

            Application.Current.Dispatcher.Invoke(new Action(() => ShowServiceStartFailure(endpoints)), new object[0]);
        }

        /// <summary>
        /// 切换到新的登录视图
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetNewLoginViewModel()
        {
            // Each call builds a fresh login view model, so earlier login state is not kept.
            UserCtrlNewLoginVM  _loginViewModel = new UserCtrlNewLoginVM();

            LoginViewModel = _loginViewModel;
        }

        /// <summary>
        /// 继续登录：风控检测、业务评分检测与自动下载
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ContinueLogin()
        {
            // Risk control runs only for a full Login, not for Continue, and it is passed to
            // StartNew instead of being called inline.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Login)
            {
                RiskControlBizLogic riskControl = new RiskControlBizLogic();
                // The RiskControlBizLogic instance is created on the calling thread and captured
                // by the delegate.
                StartNew(GetTaskFactory(), new Action(() => RunRiskControl(riskControl)));
            }

            try
            {
                // The balance-sheet check runs only when the database minimum-version comparison
                // passes. isValueGot records whether the string comparison matched and is passed
                // to Js6mLa4661pO0JejfiJi.
                if (GetDbMinimumVersionCompare())
                {
                    bool isValueGot;
                    if (!c2l6LOjAqb6.IsExistStatementOfBalanceSheet((string)HiddenString(185582), "1.0"))
                    {
                        isValueGot = false;
                        if (Ah0Qd64c1ByTBCiV445Z(SGGlB346n7flMlYMs9bg(c2l6LOjAqb6, ""), HiddenString(182134)))
                        {
                            isValueGot = true;
                        }

                        Js6mLa4661pO0JejfiJi(new PlatformProcessing(), isValueGot);
                    }
                }
            }
            catch (Exception)
            {
            }

            StartCheckingBussinessScore();

            //自动下载当天所需文档
            StartAutoMaticDownload();

            // Takes the shared AuditingFeedbackViewModel.instance instead of creating a new one.
            AuditingFeedbackChild = AuditingFeedbackViewModel.instance;
        }

        /// <summary>
        /// ICommand修改企业
        /// </summary>
        public ICommand ChangeCompanyCommand
        {
            // The getter builds a new RelayCommand around Hfv6LANv8nh on every read.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return new RelayCommand(Hfv6LANv8nh); }
        }
    }
}
