/*
 * Holds the bindable state of a login screen: credentials, server address and port, certificate
 * choices, update progress, an error message, a logo, and a set of Visibility flags that switch
 * panels on and off. Each property setter stores the new value and raises a change notification
 * carrying the property's own name, so WPF bindings refresh. OperateText is the exception and
 * raises none. ServerOrClientRadioChecked does more than store state: it writes the choice into
 * GlobalSystemParam.IsDLClientLogin and calls GetServerIPAndPost before notifying, so toggling it
 * changes global settings and the server address.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;
using System.Windows.Media;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 新的登录窗口
    /// </summary>
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        /// <summary>
        /// Shared static reference that starts as null, so any reader must handle null until
        /// something assigns it.
        /// </summary>
        public static UserCtrlNewLoginVM instance = null;
        /// <summary>
        /// Service and logic objects are created when the view model is constructed, one set per
        /// instance.
        /// </summary>
        PlatformProcessing PP = new PlatformProcessing();
        private readonly IntelligentReportDataCheckLogic iDataCheckServer = new IntelligentReportDataCheckLogic();
        private readonly PlatformDataLogic PDL = new PlatformDataLogic();
        private readonly InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();
        /// <summary>
        /// Declared without an initializer, so it stays null until it is assigned.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer mDispatcherTimer;
        /// <summary>
        /// Readonly and created at construction, so the same timer object is kept for the life of
        /// the view model.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer k9qv05EDmX = new System.Windows.Threading.DispatcherTimer();
        private readonly PlatformDataLogic P3Dv5SpsmQ = new PlatformDataLogic();
        private readonly EnterpriceBusiness enterprice = new EnterpriceBusiness();
        #region 定义

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private DLSeverRegistInfo diLianServerInfo;

        private string userName = string.Empty;
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly, or bound
        /// controls stop updating.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, so a view bound to it sees programmatic
        /// clears as well as typed input.
        /// </summary>
        private string password = string.Empty;
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        private string operateText = string.Empty;
        /// <summary>
        /// The setter raises no change notification, so a bound view does not see later
        /// assignments.
        /// </summary>
        public string OperateText
        {
            get { return operateText; }
            set { operateText = value; }
        }

        private Visibility loading = Visibility.Hidden;
        /// <summary>
        /// The property is spelled Loding while its field is loading, and the notification string
        /// uses the property spelling, which bindings must match. It starts Hidden.
        /// </summary>
        public Visibility Loding
        {
            get { return loading; }
            set
            {
                loading = value;
                this.RaisePropertyChanged("Loding");
            }
        }

        private string errorText = string.Empty;
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// Starts Hidden.
        /// </summary>
        private Visibility updateVisibility = Visibility.Hidden;
        public Visibility UpdateVisibility
        {
            get { return updateVisibility; }
            set
            {
                updateVisibility = value;
                this.RaisePropertyChanged("UpdateVisibility");
            }
        }

        private string versionInfo = string.Empty;
        public string VersionInfo
        {
            get { return versionInfo; }
            set
            {
                versionInfo = value;
                RaisePropertyChanged("VersionInfo");
            }
        }

        /// <summary>
        /// Null until assigned. Assigning a new collection raises this notification, while adding
        /// or removing items is reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<string> updateInfoCollection;
        public ObservableCollection<string> UpdateInfoCollection
        {
            get { return updateInfoCollection; }
            set
            {
                updateInfoCollection = value;
                RaisePropertyChanged("UpdateInfoCollection");
            }
        }


        /// <summary>
        /// Stored as given, without a range check, and starts at 0.
        /// </summary>
        private double progressValue;
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                this.RaisePropertyChanged("ProgressValue");
            }
        }

        private Visibility progressBarVisibility = Visibility.Hidden;
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// The only Visibility field here initialized to Visible, alongside others initialized to
        /// Hidden, so at start the login panel shows and the loading, update, progress and skip
        /// panels do not.
        /// </summary>
        private Visibility loginVisibility = Visibility.Visible;
        public Visibility LoginVisibility
        {
            get { return loginVisibility; }
            set
            {
                loginVisibility = value;
                RaisePropertyChanged("LoginVisibility");
            }
        }

        private UserCtrlCompanyManageVM companyManageVM;
        public UserCtrlCompanyManageVM CompanyManageVM
        {
            get { return companyManageVM; }
            set
            {
                companyManageVM = value;
                this.RaisePropertyChanged("CompanyManageVM");
            }
        }

        private Visibility skipLogVisibility = Visibility.Hidden;
        public Visibility SkipLogVisibility
        {
            get { return skipLogVisibility; }
            set
            {
                skipLogVisibility = value;
                this.RaisePropertyChanged("SkipLogVisibility");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at the enum default, which is Visibility.Visible (value
        /// 0), not Hidden.
        /// </summary>
        private Visibility authenticationShow;
        public Visibility AuthenticationShow
        {
            get { return authenticationShow; }
            set
            {
                authenticationShow = value;
                this.RaisePropertyChanged("AuthenticationShow");
            }
        }

        private CertificateResult selectSerialCertificate;

        /// <summary>
        /// Null until the user or code picks a certificate.
        /// </summary>
        public CertificateResult SelectSerialCertificate
        {
            get { return selectSerialCertificate; }
            set
            {
                selectSerialCertificate = value;
                this.RaisePropertyChanged("SelectSerialCertificate");
            }
        }

        /// <summary>
        /// 用户密码登录界面是否显示
        /// </summary>
        private Visibility userNameVisibility;
        /// <summary>
        /// With no initializer it starts Visible, the Visibility default.
        /// </summary>
        public Visibility UserNameVisibility
        {
            get
            {
                return userNameVisibility;
            }
            set
            {
                userNameVisibility = value;
                this.RaisePropertyChanged("UserNameVisibility");
            }
        }

        /// <summary>
        /// 数字证书登录界面是否显示
        /// </summary>
        private Visibility cardTextVisibility;
        /// <summary>
        /// Also starts Visible by default, so both this and the user name panel show until one of
        /// them is changed.
        /// </summary>
        public Visibility CardTextVisibility
        {
            get
            {
                return cardTextVisibility;
            }
            set
            {
                cardTextVisibility = value;
                this.RaisePropertyChanged("CardTextVisibility");
            }
        }

        /// <summary>
        /// Null by default.
        /// </summary>
        private string swcode;

        /// <summary>
        /// 登录IP地址
        /// </summary>
        private string ip;
        /// <summary>
        /// Kept as free text and not validated here.
        /// </summary>
        public string IP
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
                this.RaisePropertyChanged("IP");
            }
        }
        /// <summary>
        /// 登录端口号
        /// </summary>
        private string port;
        /// <summary>
        /// Kept as a string and not parsed here, so a non-numeric value is stored as typed.
        /// </summary>
        public string Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
                this.RaisePropertyChanged("Port");
            }
        }

        /// <summary>
        /// ip地址栏显示
        /// </summary>
        private Visibility iPVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility IPVisibility
        {
            get 
            {
                return iPVisibility;
            }
            set
            {
                iPVisibility = value;
                this.RaisePropertyChanged("IPVisibility");
            }
        }

        /// <summary>
        /// 器具、配置是否显示
        /// </summary>
        private Visibility netConfigVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility NetConfigVisibility
        {
            get 
            {
                return netConfigVisibility;
            }
            set
            {
                netConfigVisibility = value;
                this.RaisePropertyChanged("NetConfigVisibility");
            }
        }

        /// <summary>
        /// 同步登陆的企业是否显示
        /// </summary>
        private Visibility enterPriseVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility EnterPriseVisibility
        {
            get 
            {
                return enterPriseVisibility;
            }
            set
            {
                enterPriseVisibility = value;
                this.RaisePropertyChanged("EnterPriseVisibility");
            }
        }

        /// <summary>
        /// 服务端/客户端登陆框是否显示
        /// </summary>
        private Visibility serverClientRadioButtonVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility ServerClientRadioButtonVisibility
        {
            get
            {
                return serverClientRadioButtonVisibility;
            }
            set
            {
                serverClientRadioButtonVisibility = value;
                this.RaisePropertyChanged("ServerClientRadioButtonVisibility");
            }
        }

        private bool serverOrClientRadioChecked;
        /// <summary>
        /// The order of steps matters. The field and global flag are set first, so
        /// GetServerIPAndPost reads the new mode, and the notification is raised last. There is no
        /// equality check, so assigning the same value still rewrites the global flag and reruns
        /// GetServerIPAndPost.
        /// </summary>
        public bool ServerOrClientRadioChecked
        {
            get
            {
                return serverOrClientRadioChecked;
            }
            set
            {
                serverOrClientRadioChecked = value;
                ETRIMP_Common.GlobalSystemParam.IsDLClientLogin = value;
                this.GetServerIPAndPost();
                RaisePropertyChanged("ServerOrClientRadioChecked");
            }
        }

        /// <summary>
        /// Null until assigned. Replacing it notifies the view, and item changes come from the
        /// collection itself.
        /// </summary>
        private ObservableCollection<CertificateResult> serialCertificateCollection;
        public ObservableCollection<CertificateResult> SerialCertificateCollection
        {
            get
            {
                return serialCertificateCollection;
            }
            set
            {
                serialCertificateCollection = value;
                RaisePropertyChanged("SerialCertificateCollection");
            }
        }

        private Visibility selectSerialCertificateVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility SelectSerialCertificateVisibility
        {
            get
            {
                return selectSerialCertificateVisibility;
            }
            set
            {
                selectSerialCertificateVisibility = value;
                this.RaisePropertyChanged("SelectSerialCertificateVisibility");
            }
        }

        /// <summary>
        /// 是否可点击确认登录（必须勾选设备）
        /// </summary>
        private bool signInEnabled = true;
        /// <summary>
        /// Starts true, so sign-in can be clicked until something sets it false.
        /// </summary>
        public bool SignInEnabled
        {
            get
            {
                return signInEnabled;
            }
            set
            {
                signInEnabled = value;
                this.RaisePropertyChanged("SignInEnabled");
            }
        }

        /// <summary>
        /// 证书登录错误提示
        /// </summary>
        private string showErrowText;
        /// <summary>
        /// Starts null, whereas ErrorText starts as an empty string, so a binding may see null here
        /// before the first assignment.
        /// </summary>
        public string ShowErrowText
        {
            get
            {
                return showErrowText;
            }
            set
            {
                showErrowText = value;
                this.RaisePropertyChanged("ShowErrowText");
            }
        }

        /// <summary>
        /// 企业LOGO图片
        /// </summary>
        private System.Windows.Media.ImageSource logoSource;
        /// <summary>
        /// Null until a logo image is assigned.
        /// </summary>
        public System.Windows.Media.ImageSource LogoSource
        {
            get
            {
                return logoSource;
            }
            set
            {
                logoSource = value;
                this.RaisePropertyChanged("LogoSource");
            }
        }

        /// <summary>
        /// 申请证书还是申请证书加介质时，按键显示
        /// </summary>
        private Visibility xTtsVisibility;
        /// <summary>
        /// Starts Visible by default.
        /// </summary>
        public Visibility XTtsVisibility
        {
            get
            {
                return xTtsVisibility;
            }
            set
            {
                xTtsVisibility = value;
                this.RaisePropertyChanged("XTtsVisibility");
            }
        }

        #endregion
    }
}
