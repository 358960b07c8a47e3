/*
 * Holds the bindable state of a WPF registration screen as a partial view model: each public
 * property pairs with a private backing field, and its setter stores the value and then raises
 * OnPropertyChanged with the property's name so bound controls re-read it. Most setters do nothing
 * else. HistoricalDataImport is the exception: turning it on or off resets the error texts and the
 * radio-button border brush, and turning it off also clears the import path, the EnterpriseInfo
 * fields and both radio flags before it calls RefreshRegisterInfo. HistoricalDataImportPath makes
 * any non-empty path end with a backslash. The private fields at the end have no property
 * wrappers, so changing them raises no notification.
 */
using DradaZo;
using ElraDor.Helper;
using System.Windows;
using DDIT.OnlineDeclare;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using System.Net.Sockets;
using System.Threading;
using System.Data.SqlClient;
using EvmeBex;
using System.Windows.Media;
using System.Web.Script.Serialization;
using ETRIMP_Common;
using Entities;
using System.Timers;
using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// Field initializers run before any constructor body, so this object and the helpers below
        /// already exist before any property is set. Being readonly, each instance keeps the same
        /// helper objects for its whole life.
        /// </summary>
        readonly PlatformProcessing jsonAssembly = new PlatformProcessing();

        //创建报关单情报检查以及创建报关单检查数据处理类对象
        readonly IntelligentReportDataCheckLogic _intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// Like the field above, these three helpers are built eagerly, so constructing the view
        /// model also constructs each of them.
        /// </summary>
        readonly PlatformDataLogic _platformDataLogic = new PlatformDataLogic();
        readonly EnterpriceBusiness _enterpriceBusinessLogic = new EnterpriceBusiness();
        readonly DataOperationFunctions _dataOperationFunctions = new DataOperationFunctions();
        #region  属性
        /// <summary>
        /// ColorConverter.ConvertFromString parses these "#AARRGGBB" strings once per instance, and
        /// the result is cast to Color. The False brush is the one HistoricalDataImport assigns to
        /// RadioButtonBorderColor whenever that flag changes.
        /// </summary>
        private readonly SolidColorBrush _radioButtonBorderColorTrue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43B8E6"));
        private readonly SolidColorBrush _radioButtonBorderColorFalse = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFF2F2F2"));
        /// <summary>
        /// Unlike the pair above, these brushes are not readonly and can be replaced.
        /// _regesterStatus has no initializer, so it stays null until something assigns it.
        /// </summary>
        private SolidColorBrush _regester = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF33AD43"));
        private SolidColorBrush _noRegester = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Red"));
        private SolidColorBrush _regesterStatus;       
        //信息内容说明
        private string _currentType;
        public string CurrentType
        {
            get { return _currentType; }
            set
            {
                _currentType = value;
                // The string passed to OnPropertyChanged must match the property name exactly,
                // because bindings find the changed property by that name. A mismatch leaves the
                // UI showing the old value.
                this.OnPropertyChanged("CurrentType");
            }
        }
        //信息内容类型代码
        private string _registCode;
        public string RegistCode {
            get { return _registCode; }
            set
            {
                _registCode = value;
                this.OnPropertyChanged("RegistCode");
            }
        }
        //登录饭登录按钮显示与隐藏
        private Visibility _iOpenRegistDl;
        /// <summary>
        /// A Visibility field without an initializer starts at the enum's zero value,
        /// Visibility.Visible. So this control and the others like it start out shown, while fields
        /// given "= Visibility.Collapsed" start out hidden.
        /// </summary>
        public Visibility IsOpenRegistDL
        {
            get
            {
                return _iOpenRegistDl;
            }
            set
            {
                _iOpenRegistDl = value;
                this.OnPropertyChanged("IsOpenRegistDL");
            }
        }
        //修改企业操作界面登录按钮是否可用
        private Visibility _companyManagerVisibility = Visibility.Collapsed;
        public Visibility CompanyManagerVisibility
        {
            get
            {
                return _companyManagerVisibility;
            }
            set
            {
                _companyManagerVisibility = value;
                this.OnPropertyChanged("CompanyManagerVisibility");
            }
        }
        /// <summary>
        /// Starts Collapsed like CompanyManagerVisibility. The two are set separately, and nothing
        /// here ties one to the other.
        /// </summary>
        private Visibility _userManagerVisibility = Visibility.Collapsed;
        public Visibility UserManagerVisibility
        {
            get
            {
                return _userManagerVisibility;
            }
            set
            {
                _userManagerVisibility = value;
                OnPropertyChanged("UserManagerVisibility");
            }
        }
        //登录设置操作界面登录按钮是否可用

        private bool _loginSettingIsEnabled;
        /// <summary>
        /// A bool with no initializer starts false, so the login-setting control is disabled until
        /// something sets this to true.
        /// </summary>
        public bool LoginSettingIsEnabled
        {
            get
            {
                return _loginSettingIsEnabled;
            }

            set
            {
                _loginSettingIsEnabled = value;
                this.OnPropertyChanged("LoginSettingIsEnabled");
            }
        }

        //用于登录设置的MetroflyOut显示隐藏
        private Visibility _loginSettingVisibility = Visibility.Collapsed;
        public Visibility LoginSettingVisibility
        {
            get
            {
                return _loginSettingVisibility;
            }
            set
            {
                _loginSettingVisibility = value;
                this.OnPropertyChanged("LoginSettingVisibility");
            }
        }
        //用于快捷声明授权的MetroflyOut显示隐藏
        private Visibility _isOpenAuthenticationFlyDl;
        public Visibility IsOpenAuthenticationFlyDL
        {
            get
            {
                return _isOpenAuthenticationFlyDl;
            }
            set
            {
                _isOpenAuthenticationFlyDl = value;
                this.OnPropertyChanged("IsOpenAuthenticationFlyDL");
            }
        }
        //连接检测按钮显示隐藏
        private Visibility _authenticationShowDl;
        public Visibility AuthenticationShowDL
        {
            get
            {
                return _authenticationShowDl;
            }
            set
            {
                _authenticationShowDl = value;
                this.OnPropertyChanged("AuthenticationShowDL");
            }
        }
        //取消连接按钮显示隐藏
        private Visibility _isBtnCanelAuthenticationDl;
        public Visibility IsBtnCanelAuthenticationDL
        {
            get
            {
                return _isBtnCanelAuthenticationDl;
            }
            set
            {
                _isBtnCanelAuthenticationDl = value;
                this.OnPropertyChanged("IsBtnCanelAuthenticationDL");
            }
        }
        //端口文本框和IP文本框是否可用
        private bool _CompanyRegisterIsEnable;
        public bool CompanyRegisterIsEnable
        {
            get
            {
                return _CompanyRegisterIsEnable;
            }
            set
            {
                _CompanyRegisterIsEnable = value;
                this.OnPropertyChanged("CompanyRegisterIsEnable");
            }
        }
        private string _verificationDlFilePath;//生成授权文件路径
        public string VerificationDLFilePath
        {
            get
            {
                return _verificationDlFilePath;
            }
            set
            {
                _verificationDlFilePath = value;
                this.OnPropertyChanged("VerificationDLFilePath");
            }
        }
        private bool _licDlFilePathError;
        /// <summary>
        /// This flag and VerificationDLFilePathErrorText have separate setters. Nothing here keeps
        /// them in step, so whoever sets one should also set the other.
        /// </summary>
        public bool LicDLFilePathError
        {
            get
            {
                return _licDlFilePathError;
            }
            set
            {
                _licDlFilePathError = value;
                this.OnPropertyChanged("LicDLFilePathError");
            }
        }
        private string _verificationDlFilePathErrorText;
        public string VerificationDLFilePathErrorText
        {
            get
            {
                return _verificationDlFilePathErrorText;
            }
            set
            {
                _verificationDlFilePathErrorText = value;
                this.OnPropertyChanged("VerificationDLFilePathErrorText");
            }
        }
        //判断单选按钮是否被点击
        private bool _serverOrClientRadioButtonChecked;

        /// <summary>
        /// Starts false, like every bool backing field here that has no initializer.
        /// </summary>
        public bool ServerOrClientRadioButtonChecked
        {
            get
            {
                return _serverOrClientRadioButtonChecked;
            }

            set
            {
                _serverOrClientRadioButtonChecked = value;
                this.OnPropertyChanged("ServerOrClientRadioButtonChecked");
            }
        }
        private string _userName;
        /// <summary>
        /// 客户端登录用户名
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                this.OnPropertyChanged("UserName");
            }

        }
        private string _password;
        /// <summary>
        /// The setters store the text exactly as given. They neither trim it nor compare Password
        /// with CFPassWord.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.OnPropertyChanged("Password");
            }
        }
        private string _cfPassWord;
        public string CFPassWord
        {
            get { return _cfPassWord; }
            set
            {
                _cfPassWord = value;
                this.OnPropertyChanged("CFPassWord");
            }
        }
        private string _port;
        /// <summary>
        /// Port is kept as a string, so any text is stored and announced unchanged, including empty
        /// or non-numeric text. It has to be converted wherever a number is needed.
        /// </summary>
        public string Port
        {
            get { return _port; }
            set
            {
                _port = value;
                this.OnPropertyChanged("Port");
            }
        }
        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                this.OnPropertyChanged("ErrorText");
            }
        }
        private UserManageVM _userManageVm;
        /// <summary>
        /// 创建用户管理VM
        /// </summary>
        public UserManageVM UserManageVm
        {
            get { return _userManageVm; }
            set
            {
                _userManageVm = value;
                OnPropertyChanged("UserManageVm");
            }
        }

        private KhdaManageVM _khdaManageVm;

        /// <summary>
        /// 创建客户档案VM
        /// </summary>
        public KhdaManageVM KhdaManageVm
        {
            get { return _khdaManageVm; }
            set
            {
                _khdaManageVm = value;
                OnPropertyChanged("KhdaManageVm");
            }
        }

        private ColumnTemp _selectAreaCode;
        /// <summary>
        /// 地区选择绑定
        /// </summary>
        public ColumnTemp SelectAreaCode
        {
            // Null until the selector assigns it, so any code that reads it must allow for null.
            get { return _selectAreaCode; }
            set
            {
                _selectAreaCode = value;
                this.OnPropertyChanged("SelectAreaCode");
            }
        }
        private Visibility _isAnyCompanyLoginVisibility;
        /// <summary>
        /// 任意公司切换申报单位按钮
        /// </summary>
        public Visibility IsAnyCompanyLoginVisibility
        {
            get
            {
                return _isAnyCompanyLoginVisibility;
            }
            set
            {
                _isAnyCompanyLoginVisibility = value;
                OnPropertyChanged("IsAnyCompanyLoginVisibility");
            }
        }
        /// <summary>
        /// 控制新注册界面多单位注册界面的显示与隐藏
        /// </summary>
        private Visibility _multiUserRegisterVisibility;
        public Visibility MultiUserRegisterVisibility
        {
            get { return _multiUserRegisterVisibility; }
            set
            {
                _multiUserRegisterVisibility = value;
                OnPropertyChanged("MultiUserRegisterVisibility");
            }
        }

        private EnterpriseInfoEntity _enterpriseInfo;
        /// <summary>
        /// 授权人
        /// </summary>
        public EnterpriseInfoEntity EnterpriseInfo
        {
            get { return _enterpriseInfo; }
            set
            {
                _enterpriseInfo = value;
                OnPropertyChanged("EnterpriseInfo");
            }
        }

        private bool _historicalDataImport;
        /// <summary>
        /// 历史数据导入
        /// </summary>
        public bool HistoricalDataImport
        {
            get { return _historicalDataImport; }
            set
            {
                _historicalDataImport = value;
                // The notification goes out before the resets below. The resets then raise their
                // own notifications through their setters.
                OnPropertyChanged("HistoricalDataImport");

                // All four error texts are cleared and the border returns to the False brush in
                // both directions, so stale validation marks never outlive a toggle.
                CustomsCodeErrorText = "";
                EnterpriseNameErrorText = "";
                DutyParagraphErrorText = "";
                SocialCreditCodeErrorText = "";
                RadioButtonBorderColor = _radioButtonBorderColorFalse;

                // Reads the property, which already holds the value just stored above.
                if (HistoricalDataImport)
                {
                    PathWatermark = "请选择历史数据所在路径";
                }
                else
                {
                    PathWatermark = "";
                    HistoricalDataImportPath = "";

                    // EnterpriseInfo is dereferenced without a null check, so it must be assigned
                    // before this flag is turned off. Otherwise these assignments throw
                    // NullReferenceException.
                    EnterpriseInfo.EnterpriseName = "";
                    EnterpriseInfo.CustomsCode = "";
                    EnterpriseInfo.SocialCreditCode = "";
                    EnterpriseInfo.DutyParagraph = "";

                    // These setters raise a notification even when the value does not change. The
                    // guards skip the assignment when the flag is already false, which avoids a
                    // redundant notification.
                    if (ProductRadio)
                    {
                        ProductRadio = false;
                    }
                    if (ProductOrForeign)
                    {
                        ProductOrForeign = false;
                    }
                }
                // Runs last, after every field it might depend on has been reset, in both the on
                // and the off case.
                RefreshRegisterInfo();
            }
        }

        private string _pathWatermark;
        public string PathWatermark
        {
            get { return _pathWatermark; }
            set
            {
                _pathWatermark = value;
                OnPropertyChanged("PathWatermark");
            }
        }

        private string _historicalDataImportPath;
        /// <summary>
        /// 历史数据导入路径
        /// </summary>
        public string HistoricalDataImportPath
        {
            get { return _historicalDataImportPath; }
            set
            {

                _historicalDataImportPath = value;
                // Normalizes the stored path to end with a backslash. For example, "D:\data" is
                // stored as "D:\data\", while "D:\data\" is kept as is. Null and "" skip both
                // checks and are stored unchanged, which is how the HistoricalDataImport setter
                // clears the path.
                if (_historicalDataImportPath != null)
                {
                    if (_historicalDataImportPath.Length > 0)
                    {
                        // Takes the single last character. The Length > 0 check above keeps the
                        // start index from being -1.
                        var dr = _historicalDataImportPath.Substring(_historicalDataImportPath.Length - 1, 1);

                        if ((dr != @"\"))
                        {
                            _historicalDataImportPath = _historicalDataImportPath + @"\";
                        }
                    }
                }

                // Raised after the normalization, so the bound text box shows the appended
                // backslash.
                OnPropertyChanged("HistoricalDataImportPath");
            }
        }

        private bool _productRadio;
        /// <summary>
        /// 是否正式库
        /// </summary>
        public bool ProductRadio
        {
            get { return _productRadio; }
            set
            {
                _productRadio = value;
                this.OnPropertyChanged("ProductRadio");
            }
        }

        private bool _productOrForeign;
        /// <summary>
        /// 是否进口
        /// </summary>
        public bool ProductOrForeign
        {
            get { return _productOrForeign; }
            set
            {
                _productOrForeign = value;
                this.OnPropertyChanged("ProductOrForeign");
            }
        }

        private bool _isEnabled;
        /// <summary>
        /// A plain flag with no side effects, starting false.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }
        private string _multiUserRadioButton;
        /// <summary>
        /// 区分开启多单位注册还是客户端添加用户的值
        /// </summary>
        public string MultiUserRadioButton
        {
            get { return _multiUserRadioButton; }
            set
            {
                _multiUserRadioButton = value;
                OnPropertyChanged("MultiUserRadioButton");
            }
        }

        //用于快捷声明授权的MetroflyOut显示隐藏
        private Visibility _isOpenAuthenticationFly;
        /// <summary>
        /// Separate from IsOpenAuthenticationFlyDL, with its own backing field and notification
        /// name, so changing one never changes the other.
        /// </summary>
        public Visibility IsOpenAuthenticationFly
        {
            get
            {
                return _isOpenAuthenticationFly;
            }
            set
            {
                _isOpenAuthenticationFly = value;
                this.OnPropertyChanged("IsOpenAuthenticationFly");
            }
        }

        private Visibility _isOpenEnterpriseInfoFly;
        public Visibility IsOpenEnterpriseInfoFly
        {
            get
            {
                return _isOpenEnterpriseInfoFly;
            }
            set
            {
                _isOpenEnterpriseInfoFly = value;
                this.OnPropertyChanged("IsOpenEnterpriseInfoFly");
            }
        }

        //连接检测按钮显示隐藏
        private Visibility _authenticationShow;
        public Visibility AuthenticationShow
        {
            get
            {
                return _authenticationShow;
            }
            set
            {
                _authenticationShow = value;
                this.OnPropertyChanged("AuthenticationShow");
            }
        }
        private Visibility _isBtnAuthentication;
        public Visibility IsBtnAuthentication
        {
            get
            {
                return _isBtnAuthentication;
            }
            set
            {
                _isBtnAuthentication = value;
                this.OnPropertyChanged("IsBtnAuthentication");
            }
        }
        //取消连接按钮显示隐藏
        private Visibility _isBtnCanelAuthentication;
        public Visibility IsBtnCanelAuthentication
        {
            get
            {
                return _isBtnCanelAuthentication;
            }
            set
            {
                _isBtnCanelAuthentication = value;
                this.OnPropertyChanged("IsBtnCanelAuthentication");
            }
        }
        //关闭连接时显示错误提权隐藏
        private string _showErrowText;
        /// <summary>
        /// Null until assigned. Bound text shows empty for null.
        /// </summary>
        public string ShowErrowText
        {
            get
            {
                return _showErrowText;
            }
            set
            {
                _showErrowText = value;
                this.OnPropertyChanged("ShowErrowText");
            }
        }
        #endregion

        /// <summary>
        /// These fields have no property wrappers, so assigning them raises no change notification.
        /// Anything bound to their values must be refreshed through a property that does raise one.
        /// </summary>
        private string _registLicHelp;
        private DLSeverRegistInfo _dlSeverRegistInfo;
        private bool _isMultiUser;
        private string _multiUserText;
        private Visibility _helpVisibility;
        private string _helpText;
        private string _enterpriseCode;
        private bool _isRegistered;
        private bool _isConnected;
        private EnterpriseInfoEntity _oldEnterpriseInfo;
        /// <summary>
        /// The type is fully qualified because both System.Threading and System.Timers are
        /// imported, and each declares a Timer. The bare name would be ambiguous and would not
        /// compile. The field stays null until it is created.
        /// </summary>
        System.Timers.Timer _timer;
        int _i;
        /// <summary>
        /// Int fields without initializers start at 0, and bools start false.
        /// </summary>
        int _connectWorkUnitCompetence;
        int _connectTimeOut;
        bool _isSave;
        int _registStatus;
        private bool _radioButtonIsChecked;
        private Visibility _lederIdHelpVisibility;
        private bool _signOutEnable;
        private string _howToGetH;
        private string _macAddress;
        private string _enterpriseHelp;
        private string _dataSourceHelp;
        private string _userNameHelp;
        private SolidColorBrush _serverTypeMarkColor;
        private string _serverTypeMark;
        private string _conCompetenceState;
        private string _conConfigParaState;
        private string _conNetReadyState;
        private string _statementNumType;
        /// <summary>
        /// Unlike _serverTypeMarkColor, which starts null, this brush is created up front from a
        /// "#AARRGGBB" string.
        /// </summary>
        private System.Windows.Media.SolidColorBrush _statementNumBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF111111"));
    }
}
