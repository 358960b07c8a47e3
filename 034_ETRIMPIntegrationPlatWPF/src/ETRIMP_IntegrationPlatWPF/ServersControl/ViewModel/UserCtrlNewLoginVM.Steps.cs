using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using DDIT.OnlineDeclare;
using DradaZo;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// The login steps the other pieces of this view model call and the first commit declares
    /// nowhere, written from their callers: start of the client/server login, loading the saved
    /// login, the server checks of a sign-in, and the hand-over to the main window after a login.
    /// </summary>
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        /// <summary>
        /// Account and CA-password checks of the local login.
        /// </summary>
        private readonly UserAccountLogic HYtv7UBcla = new UserAccountLogic();

        /// <summary>
        /// Platform logic handed to the main window's SetCommonInfo and asked for the software
        /// code and the declaration-system version.
        /// </summary>
        private readonly PlatformProcessing KEWvmw63tW = new PlatformProcessing();

        /// <summary>
        /// Address of the e-tax platform.
        /// </summary>
        private object sEYvP8ROOb
        {
            get { return interfaceClassLibrary.ETaxInterface_URL; }
        }

        /// <summary>
        /// The e-tax platform of the company now loaded (its login checks).
        /// </summary>
        private ETaxPlatformInterface kd6veACSxS
        {
            get { return GetinreeceInitData(); }
        }

        private Visibility framVisibility = Visibility.Visible;

        /// <summary>
        /// The login frame (the main window shows it again on a change of company).
        /// </summary>
        public Visibility FramVisibility
        {
            get { return framVisibility; }
            set { framVisibility = value; RaisePropertyChanged("FramVisibility"); }
        }

        private string phone = string.Empty;

        /// <summary>
        /// Phone number of a tax-bureau account login (cleared on a change of company).
        /// </summary>
        public string Phone
        {
            get { return phone; }
            set { phone = value; RaisePropertyChanged("Phone"); }
        }

        private static DispatcherObject LC
        {
            get { return Application.Current; }
        }

        private static void UI_Thread(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        private bool IsETaxPlatformEnabled()
        {
            return GlobalSystemParam.IsETaxDeclare;
        }

        private void EnsureCompanyManage()
        {
            if (CompanyManageVM == null)
            {
                CompanyManageVM = new UserCtrlCompanyManageVM();
            }
        }

        /// <summary>
        /// IP and port of the mode chosen (client of a server, or this machine).
        /// </summary>
        public void GetServerIPAndPost()
        {
            IP = string.IsNullOrEmpty(GlobalSystemParam.IP) ? "" : GlobalSystemParam.IP;
            if (GlobalSystemParam.IsDLClientLogin)
            {
                Port = string.IsNullOrEmpty(GlobalSystemParam.CPAPortNumberTest) ? "2016" : GlobalSystemParam.CPAPortNumberTest;
            }
            else
            {
                Port = string.IsNullOrEmpty(GlobalSystemParam.PortNumber) ? "2014" : GlobalSystemParam.PortNumber;
            }
        }

        /// <summary>
        /// Start of the login on this machine: the login controls of the login status, then the
        /// serial certificates (sign-in stays off without one).
        /// </summary>
        private void LoadClientLogin()
        {
            EnsureCompanyManage();
            InitServersControl();
            Init();
            LoginVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Start of the login in server mode: as the client login, with the server/client choice shown.
        /// </summary>
        private void LoadServerLogin()
        {
            ServerClientRadioButtonVisibility = Visibility.Visible;
            LoadClientLogin();
        }

        /// <summary>
        /// Server mode with a company login: the company list to choose from, then the login.
        /// </summary>
        private void ShowCompanyLogin(List<string> companyList)
        {
            EnsureCompanyManage();
            CompanyManageVM.SearchQyItemsSource.Clear();
            CompanyManageVM.SearchQyItemsSource.AddRange(companyList);
            LoadServerLogin();
        }

        /// <summary>
        /// The login saved at the last sign-in (user name, port) and the login controls.
        /// </summary>
        private void LoadLoginInfo()
        {
            EnsureCompanyManage();
            OptionXMLManager manager = new OptionXMLManager();
            string savedUser = manager.GetOptionValue(OptionXMLForWPF.UserName);
            if (!string.IsNullOrEmpty(savedUser))
            {
                UserName = savedUser;
            }
            InitServersControl();
            string savedPort = manager.GetOptionValue(OptionXMLForWPF.Port);
            if (!string.IsNullOrEmpty(savedPort))
            {
                Port = savedPort;
            }
            Init();
        }

        /// <summary>
        /// Start with arguments (SJZS): the account of the start arguments logs in at once.
        /// </summary>
        private void StartWithArgs()
        {
            StartAssistantLogin();
        }

        private void StartAssistantLogin()
        {
            EnsureCompanyManage();
            LoginVisibility = Visibility.Visible;
            if (StatrUpWithArgs.SysStartPam != null && StatrUpWithArgs.SysStartPam.ContainsKey("LoginName"))
            {
                UserName = StatrUpWithArgs.SysStartPam["LoginName"];
            }
            Login("");
        }

        /// <summary>
        /// Login on this machine (no server): the saved login and the login controls.
        /// </summary>
        private void InitOfflineLogin()
        {
            LoadLoginInfo();
        }

        /// <summary>
        /// The update log was read: on to the login.
        /// </summary>
        private void UpdateOK()
        {
            k9qv05EDmX.Stop();
            ProgressBarVisibility = Visibility.Collapsed;
            UpdateVisibility = Visibility.Collapsed;
            LoginVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Server settings: the IP and port fields.
        /// </summary>
        private void OperateSetting()
        {
            IPVisibility = IPVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The server settings name a server: a port from 1 to 65535 and, for a client login, a host name or address in IP.
        /// </summary>
        private bool ValidationServer()
        {
            int port;
            return int.TryParse(Port, out port) && port > 0 && port <= 65535
                && (!GlobalSystemParam.IsDLClientLogin || Uri.CheckHostName((IP ?? string.Empty).Trim()) != UriHostNameType.Unknown);
        }

        /// <summary>
        /// The server answers on the chosen port at the login's server setting IP (GlobalSystemParam.IP, which the local
        /// host OpenHost also opens on, so for a local server it points at this machine). A local login (the data layer's
        /// isNotServers) opens that server itself after this check: its server answers already (opened by an earlier login)
        /// or can open there, the IP naming this machine and the port free.
        /// </summary>
        private bool CheckingServerConnectionStatus()
        {
            if (GlobalSystemParam.isNotServers && !GlobalSystemParam.IsDLClientLogin)
            {
                return PortDetecting(IP, Port) || PortOpenable(IP, Port);
            }
            return PortDetecting(IP, Port);
        }

        private static bool PortOpenable(string ip, string port)
        {
            try
            {
                System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.Dns.GetHostAddresses(ip ?? string.Empty)[0], Convert.ToInt32(port));
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool PortDetecting(string ip, string port)
        {
            try
            {
                using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
                {
                    IAsyncResult connect = client.BeginConnect(ip, Convert.ToInt32(port), null, null);
                    bool connected = connect.AsyncWaitHandle.WaitOne(3000) && client.Connected;
                    return connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ResetSignIn()
        {
            SignInEnabled = true;
        }

        /// <summary>
        /// The server host started: the login goes on with the account.
        /// </summary>
        private void OnServerStarted()
        {
            Login("");
        }

        /// <summary>
        /// Clears the server error text before a login.
        /// </summary>
        private void QlXvSXKS0s()
        {
            ClearErrServersMessage();
        }

        /// <summary>
        /// The account of this login is known (user sign-in).
        /// </summary>
        private bool wofvqOWp2Y()
        {
            return UserSignIn();
        }

        /// <summary>
        /// Login against the platform server: user sign-in, then the main window.
        /// </summary>
        private void CheckServerLoginSuccess()
        {
            if (!UserSignIn())
            {
                ErrorText = string.IsNullOrEmpty(GlobalSystemParam.ErrServersMessage) ? "用户名或密码错误" : GlobalSystemParam.ErrServersMessage;
                GlobalSystemParam.ErrServersMessage = "";
                return;
            }
            SetMainWindowInfo();
        }

        /// <summary>
        /// Login against the tax bureau's server (dl_yhda account by phone and password).
        /// </summary>
        private void CheckDLServerLoginSuccess()
        {
            System.Data.DataSet ds = P3Dv5SpsmQ.GetDLServerLogin(UserName, Password);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                ErrorText = "用户名或密码错误";
            }
        }

        /// <summary>
        /// After a successful login: the company of the login, the user's settings, and the main
        /// window (main page shown, login loading closed).
        /// </summary>
        private void SetMainWindowInfo()
        {
            PlatformProcessing.SetCommonSysinfo();
            GetServerConectionSettingList();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                HideLoginModel();
                CloseLoginLoading();
            }));
        }
    }
}
