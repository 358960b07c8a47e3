using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DetailEntities.SC;
using DradaZo;
using ElraDor.CEF;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFWindow;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_BusinessLogic.WCF;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Members of the main window's view model that its pieces use and the first commit declares
    /// nowhere, written from their uses. The obfuscator's one-line proxies (the long names) call
    /// the helper of IntegrationPlatViewModel.StaticHelpers or the library member that their arguments and
    /// their use show; fields are typed as their uses need. Commands whose action carries another
    /// name than the method that does the work (IntegrationPlatViewModel.QuickDeclarationAndPorts/.CmcodeAndMessages) call that method.
    /// </summary>
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region fields

        private ObservableCollection<shyd_fk> _currentObject;
        private Dictionary<string, string> _currFKColumns;
        private Action WizardShowAction;
        private Action UploadLogAction;
        private Action HelpAction;
        private Action FeedbackAction;
        private Action MsgAction;
        private Action ReturnAction;
        private Action EnterpriseInformationAction;
        private LocalhostServiceHost _serviceHost;
        private ThreadStart q8l6OpoT3t4;
        private Visibility _framVisibility2;
        private bool _showMsg;
        private string KsM6Lgy763Q;
        private Action _onOpenedApplicationExited;
        private Dictionary<string, string> _dataCodeByText;
        private readonly PlatformProcessing jMh6LcM46EN = new PlatformProcessing();
        private readonly IntelligentReportDataCheckLogic c2l6LOjAqb6 = new IntelligentReportDataCheckLogic();
        private readonly OptionXmlCommon g786LUyuNZx = new OptionXmlCommon();
        private Func<Entities.PlatFormEntities.PortDetectingEntity, bool> _isPortUnreachable;

        /// <summary>
        /// A port that could not be reached is reminded of.
        /// </summary>
        private static bool IsPortUnreachable(Entities.PlatFormEntities.PortDetectingEntity entity)
        {
            return !entity.CheckResult;
        }

        /// <summary>
        /// The port reminder shown on the UI thread (IntegrationPlatViewModel.QuickDeclarationAndPorts CheckPortAndRemind).
        /// </summary>
        private sealed class PortReminder
        {
            public LowerRightMsgRemindViewModel RemindViewModel;

            public void ShowWindow()
            {
                WinLowerRightMsgRemind window = new WinLowerRightMsgRemind();
                window.DataContext = RemindViewModel;
                window.Show();
            }
        }

        /// <summary>
        /// Option flags read at the start whose global the code does not show; kept here.
        /// </summary>
        private static bool xrE37Flag, qW5hFlag, oCt1Flag;

        /// <summary>
        /// Backing fields of Sbym, Sbpc, TextMessage, ProcessNum and PcTextMessage (IntegrationPlatViewModel.Commands).
        /// </summary>
        private string lUM6LmeHV1Q;
        private string UMO6L7JRUGJ;
        private string _textMessage;
        private string _processNum;
        private string _pcTextMessage;

        /// <summary>
        /// Risk-control start under way; the risk-control and foreign-trade service windows once opened;
        /// the declare state before the last change (IntegrationPlatViewModel.OpenWebPages/.RapidDeclareAndPrint).
        /// </summary>
        private bool _riskControlStarting;
        private Window _riskControlWindow;
        private Window _foreignTradeServiceWindow;
        private string _previousCancelOrDeclare;

        /// <summary>
        /// Automatic download settings (read from AutoMaticDownloadBgd.xml), the downloader, the code-table queries.
        /// </summary>
        private readonly AutoMaticDownloadSetting _autoMaticDownloadSetting = new AutoMaticDownloadSetting();
        private readonly AutoMaticDownloadBgd _autoMaticDownloadBgd = new AutoMaticDownloadBgd();
        private readonly CodeTableLogic _codeTableLogic = new CodeTableLogic();

        private Visibility _loadingVisibility = Visibility.Collapsed;
        private Visibility _historyZBVisibility = Visibility.Collapsed;

        #endregion

        #region start

        /// <summary>
        /// Set-up of a new main window: the platform settings, then the login (or registration) view.
        /// </summary>
        private void InitializeViewModel()
        {
            InitializePlatform();
        }

        /// <summary>
        /// The automatic-check setting is read first of all options.
        /// </summary>
        private void cfU6RdACQsD()
        {
            LoadAutoCheckSetting();
        }

        private void uks6ROpH5BD()
        {
            WriteDefaultSetting();
        }

        private bool Fg26RPspka3()
        {
            return LoadeNeedToUpdateStatus();
        }

        /// <summary>
        /// The body of the low-version thread InitializePlatform starts: the new-version notice is a window
        /// (and its timer closes it through the application's dispatcher), so CheckNewVersion runs on the UI thread.
        /// </summary>
        private void wBU6LSDcuPp()
        {
            Application.Current.Dispatcher.Invoke(new Action(CheckNewVersion));
        }

        /// <summary>
        /// The local WCF service is started once per main window.
        /// </summary>
        private bool IsServiceHostMissing()
        {
            return _serviceHost == null;
        }

        private static string HiddenString(int id)
        {
            return (string)GetString(id);
        }

        private static bool N4NMig4nDxeZqE7R6wTU(OptionXmlCommon option, string nodePath)
        {
            return option.GetContainsBool(nodePath);
        }

        private static object VXKDPs4n87ERETA2MWl1(OptionXmlCommon option, string nodeName)
        {
            return GetOptionNodeValue(option, nodeName);
        }

        private static bool KwUgt34nNlQSBUSbdkYe(object value)
        {
            bool.TryParse(Convert.ToString(value), out bool result);
            return result;
        }

        private static void wIp44Q4nHakl6tFCKTef(bool value)
        {
            SetIsStartInvoiceInherit(value);
        }

        private static void xrE37S4nul5wsdAVLrMQ(bool value)
        {
            xrE37Flag = value;
        }

        private static void QW5hFV4npaY3pZmR30ZZ(bool value)
        {
            qW5hFlag = value;
        }

        private static void OCt1UA4nfJLPSfI56pZg(bool value)
        {
            oCt1Flag = value;
        }

        private static void D8a2LV4nTdcalrSODGpK(string value)
        {
            SetSysName(value);
        }

        private static void Ccix5N4nbheTT6brsn95(string value)
        {
            SetCopyRight(value);
        }

        private static string BT44lE4nsE5JdpJJ78xC()
        {
            return GetCopyRight();
        }

        private static void QyTGiH4ngJAT8Kh1MBTZ()
        {
            InitInfomation();
        }

        private static string yy3kRf4nBYelVhMSgASv()
        {
            return GetSysName();
        }

        private static void BU1db04ne6X1bqNmLxR9(int exitCode)
        {
            ExitApplication(exitCode);
        }

        private static object CJf8yI4nj5yOZfTrustu(InterfaceClassLibrary library, string code)
        {
            return GetYcsbYZInfo(library, code);
        }

        private static bool bjCJij4nmFetY8wG88Rw(OptionXMLManager manager, string key)
        {
            return GetTheFirstValidation(manager, key);
        }

        private static void xnb9FQ4nv60a7Req35hG()
        {
            CheckVersion();
        }

        private static void EypKWx4nYo68UHKOAl8d(UserCtrlNewRegisterVM register)
        {
            DirectRegister(register);
        }

        private static void QC3xow4nQE4GvQEvTLWy(UserCtrlNewRegisterVM register, bool value)
        {
            SetHistoricalDataImport(register, value);
        }

        private static void RSx8cR4nL296qSh5GyIr(UserCtrlNewRegisterVM register, Visibility value)
        {
            SetRegisterNetState(register, value);
        }

        private static void hNAIS54d8p21xET7Nk5j(OptionXmlCommon option, string parentNode, string nodeName, string nodeValue)
        {
            CreateOptionNode(option, parentNode, nodeName, nodeValue);
        }

        private static object I2IKPx47jB9BqELdIobY()
        {
            return AppDomain.CurrentDomain;
        }

        private static string bPDD0B47mNtP8ycm225p(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        private static string Ry4GRN47vkXtww7mHQgN(string directory, string fileName)
        {
            return Path.Combine(directory, fileName);
        }

        private static bool LBrT8V47YeqCeNikZyo6(string path)
        {
            return File.Exists(path);
        }

        private static bool RlZcwP4nVIYKkrbw9PYF(IntelligentReportDataCheckLogic logic, string schemaName)
        {
            return ViewSchema(logic, schemaName);
        }

        /// <summary>
        /// The system information of the company (newest systeminfo row) before the serial checks read it.
        /// </summary>
        private static void i24SjG4cdEDwaNQKk6u6()
        {
            PlatformProcessing.SetCommonSysinfo();
        }

        private static void Y5Eewq4nCklwwQDiND4m(string message)
        {
            WriteTestLog(message);
        }

        private static string ArZ6pC4nZyKkkwVal09g(SystemInfoEntity sysInfo)
        {
            return GlobalSystemParam.TheAreaCode;
        }

        private static string zLo3ST4ntGSA92RZTCY9(SystemInfoEntity sysInfo)
        {
            return sysInfo.Nsrdj_no;
        }

        private static string UhMKDK4nX9BG2VTf0exN(SystemInfoEntity sysInfo)
        {
            return sysInfo.Nsrdj_no;
        }

        private static object LMD44J4cGE6kbMwhapgJ(PlatformProcessing processing)
        {
            return processing.GetSoftwareCode();
        }

        private static bool EF6u0M4cPMGaqqeeXYJ3(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        private static object kilTqm4cq2uFE1CfgNGS(OptionXMLManager manager, string name)
        {
            return manager.GetValue(name);
        }

        private static void Dg2jMf4nhl9InOTdfLTA(PlatformProcessing processing, string value)
        {
            SetIsETaxDeclare(processing, value);
        }

        private static void InitCefManager(CEFManger manager)
        {
            InitCef(manager);
        }

        private static void N18gjo4nUtqud5U2V53U(Thread thread)
        {
            StartThread(thread);
        }

        private static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        private static void ShowServiceStartFailure(string endpoints)
        {
            ETRIMP_MessageBoxWPF.Show(null, "本地服务启动失败：" + endpoints, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        private static TaskFactory GetTaskFactory()
        {
            return Task.Factory;
        }

        private static void StartNew(TaskFactory factory, Action action)
        {
            factory.StartNew(action);
        }

        private static void RunRiskControl(RiskControlBizLogic riskControl)
        {
            riskControl.CheckRisk();
        }

        private static object SGGlB346n7flMlYMs9bg(IntelligentReportDataCheckLogic logic, string nodeName)
        {
            return IsManufacturingOrForeignTrade(logic, nodeName);
        }

        private static bool Ah0Qd64c1ByTBCiV445Z(object value, string text)
        {
            return string.Equals(Convert.ToString(value), text);
        }

        private static void Js6mLa4661pO0JejfiJi(PlatformProcessing processing, bool value)
        {
            UpdateTssbSqlBgdDown(processing, value);
        }

        #endregion

        #region login hand-over (UserCtrlNewLoginVM)

        private static void SetProgressValue(UserCtrlNewLoginVM login, int value)
        {
            login.ProgressValue = value;
        }

        private static void SetZsqyshlNum(UserCtrlNewLoginVM login, int value)
        {
            if (login.CompanyManageVM != null)
            {
                login.CompanyManageVM.ZsqyshlNum = value;
            }
        }

        private static void GetServerIPAndPost(UserCtrlNewLoginVM login)
        {
            login.GetServerIPAndPost();
        }

        private static OptionXmlCommon CreateOptionXmlCommon()
        {
            return new OptionXmlCommon();
        }

        private static void SaveXml(OptionXmlCommon option, object nodeName, object value)
        {
            option.SaveXml(Convert.ToString(nodeName), Convert.ToString(value));
        }

        /// <summary>
        /// Change of company: back to the login of a company.
        /// </summary>
        public void ChangeEnterprice()
        {
            InitConfigFile();
        }

        private void Hfv6LANv8nh()
        {
            ChangeEnterprice();
        }

        public Visibility LoadingVisibility
        {
            get { return _loadingVisibility; }
            set { _loadingVisibility = value; RaisePropertyChanged("LoadingVisibility"); }
        }

        public Visibility HistoryZBVisibility
        {
            get { return _historyZBVisibility; }
            set { _historyZBVisibility = value; RaisePropertyChanged("HistoryZBVisibility"); }
        }

        /// <summary>
        /// The login is done: the login frame goes and the main page shows.
        /// </summary>
        public void ShowMainPage()
        {
            FramVisibility = Visibility.Collapsed;
            LoadingVisibility = Visibility.Collapsed;
            Mainstate = ETRIMP_IntegrationPlatWPF.Model.MainState.Default;
            SetMainWindow();
            ContinueLogin();
        }

        #endregion

        /// <summary>
        /// Settings of the tax declaration after a login: the area code the options hold.
        /// </summary>
        public void SetTaxSetting()
        {
            string areaCode = new OptionXMLManager().GetOptionValue("TheAreaCode");
            if (!string.IsNullOrEmpty(areaCode))
            {
                GlobalSystemParam.TheAreaCode = areaCode;
            }
        }

        public void ChangeCompanyText(string companyName)
        {
            Cpname = companyName;
        }

        public void ChangeFrameText(string version)
        {
            PlatVersion = version;
        }

        /// <summary>
        /// Reminders shown after a login (the expiry reminder).
        /// </summary>
        public void PromptWindow()
        {
            ExpirationReminder();
        }

        /// <summary>
        /// The company number and the change of company show for a company login only.
        /// </summary>
        public void CompanyDisplayControl()
        {
            QyxxNsrdj_noVisibility = GlobalSystemParam.IsAnyCompanyLogin ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The network settings button of the offline login.
        /// </summary>
        public bool ShowNetworkConfigBtn { get; set; }

        /// <summary>
        /// The local WCF service is open.
        /// </summary>
        public bool IsServiceStarted
        {
            get { return _serviceHost != null && _serviceHost.State == CommunicationState.Opened; }
        }

        /// <summary>
        /// The code-table version shown after a login (IntegrationPlatViewModel.CommonInfo starts it).
        /// </summary>
        private void LoadCmCodeVesion()
        {
            UpdateCmcodeVersion();
        }

        /// <summary>
        /// The enterprise id the company's interface information is asked by: the registered software code.
        /// </summary>
        private static string GetEnterpriseID(PlatformProcessing processing)
        {
            return processing.GetRdxxSwcode();
        }

        private readonly InterfaceClassLibrary xiaoyananqtkCom = new InterfaceClassLibrary();

        /// <summary>
        /// Option element of the exchange-rate source; the module switch of the foreign-trade
        /// service for every window; the flag of the error-feedback download reminder.
        /// </summary>
        private const string ExchangeRateType_String = "ExchangeRateType";
        private static Visibility GlobalForeignServiceVisibility = Visibility.Collapsed;
        private bool bool_Single_DataCorrectionAndFaultyMatched;

        private Visibility _wechatServiceVisibility = Visibility.Collapsed;

        public Visibility WechatServiceVisibility
        {
            get { return _wechatServiceVisibility; }
            set { _wechatServiceVisibility = value; RaisePropertyChanged("WechatServiceVisibility"); }
        }

        private static void WriteLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        private static void WarningException(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>
        /// A fresh instance of the declaring system (the customs declaration launcher the caller starts next): a running
        /// copy of that name is closed first, as the declaration system's restart (EvenMoreViewModel) does, so that only
        /// one copy runs.
        /// </summary>
        private static void StartInstance(string name)
        {
            DradaZo.SysLogic.CloseProcess(name);
        }

        #region commands whose action has another name

        private void Redetect()
        {
            RetryAction();
        }

        private void TextChanged()
        {
            RapidDeclareDateOfIssue();
        }

        private void BatchTextChanged()
        {
            RapidPrintDateOfIssue();
        }

        private void BatchLostFocus()
        {
            RapidPrintDeclareDateOfIssue();
        }

        private void Table_SelectionChanged(ExCommandParameter parameter)
        {
            TGridSelectionChanged(parameter);
        }

        private void PrintExcels(Window window)
        {
            GetEXCelData(window);
        }

        private void ExpertPrint(Window window)
        {
            PrintTable(window);
        }

        private void NetWork_Detection()
        {
            ShowNetCheck();
        }

        private void StatisticAnalysis()
        {
            openMonthly();
        }

        private void Back()
        {
            backToProduce();
        }

        private void BackTwo()
        {
            cancelDeclare();
        }

        private void ResetScoreAction()
        {
            StartMonitoringScore();
        }

        private static void WizardShow()
        {
            WizardDirectoryWiznrd();
        }

        private static void UploadLog()
        {
            OpenWinUpdateLog();
        }

        private void ClickBtnMessage(ContentControl content)
        {
            MessageRemind(content);
        }

        private static void Help()
        {
            ShowUserNotice();
        }

        private static void Setting()
        {
            ShowEnterpriseInfo();
        }

        private static void Feedback()
        {
            ShowFeedback();
        }

        private void FeedBack()
        {
            ShowAuditFeedback();
        }

        private static void CloudBackup()
        {
            ShowCloudBackup();
        }

        private static void Msg()
        {
            ShowNotifyMessage();
        }

        private void Return()
        {
            ChangeEnterprice();
        }

        private static void EnterpriseInformation()
        {
            ShowEnterpriseInfo();
        }

        private static void OpenWorkRegion()
        {
            OpenServicePortal();
        }

        private void QuickDeclarationMouseOver()
        {
            FramVisibility2 = Visibility.Visible;
        }

        private void QuickDeclarationMouseLeave()
        {
            FramVisibility2 = Visibility.Collapsed;
        }

        #endregion
    }
}

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Exception log of the main window's program starts (IntegrationPlatViewModel.Commands OpenApplication).
    /// </summary>
    public static class LogHandle
    {
        public static void WriteException(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Settings of the automatic declaration download (CustomsOption element of AutoMaticDownloadBgd.xml):
    /// type 1 daily, 2 weekly, 3 monthly, at the hour given.
    /// </summary>
    public class AutoMaticDownloadSetting
    {
        public bool ToastSwitch { get; set; }
        public bool AutoMaticSwitch { get; set; }
        public bool AutomaticStatus { get; set; }
        public bool IsMonthlyDownload { get; set; }
        public bool IsWeeklyDownload { get; set; }
        public int AutomaticDownloadTimeType { get; set; }
        public int AutomaticDownloadDay { get; set; }
        public int AutomaticDownloadWeek { get; set; }
        public int AutomaticDownloadTimeTimeOfDay { get; set; }
    }

    /// <summary>
    /// Code-table queries of the main window: the commodity code list built from the caller's parts
    /// (parts[0] the source, parts[2] the columns) and the mapping of a table to entities.
    /// </summary>
    public class CodeTableLogic
    {
        private readonly DataOperate dataOperate = new DataOperate();

        /// <summary>the columns parts[2] of the source parts[0], narrowed by where when given (its callers give none, so no value goes into the text)</summary>
        public System.Data.DataTable CommodityCodeDisplayForGoodsdesc(string[] parts, string where)
        {
            string sql = "select " + parts[2] + " from " + parts[0] + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where);
            System.Data.DataSet ds = dataOperate.QueryDataSet(sql);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        public IList<T> DataTableToList<T>(System.Data.DataTable table)
        {
            return dataOperate.DataTableToList<T>(table);
        }

        /// <summary>the role of the user with this login name (user_info.Role_ID), or null</summary>
        public object GetUserRightRoleCodesBylogincode(string logincode)
        {
            IList<user_info> users = dataOperate.Query<user_info>("user_info",
                new[] { Tuple.Create("User_LogName", QueryCondition.等于, (object)logincode) });
            return users != null && users.Count > 0 ? (object)users[0].Role_ID : null;
        }

        /// <summary>
        /// the messages waiting for the user: the rows of push_msg not yet processed (push_flag, 处理状态, unset or 0).
        /// Nothing in the code ties a stored message to a login (the hub asks the server for them by role and area,
        /// GetMsgWithServer, and push_msg's UpdateUserID is only the 修改人), so the login code narrows nothing.
        /// </summary>
        public object GetNumOfWaitingProcess(string logincode)
        {
            System.Data.DataSet ds = dataOperate.QueryData("select count(*) from push_msg where ifnull(push_flag, '') in ('', '0')");
            return ds == null || ds.Tables.Count == 0 ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }
    }

    /// <summary>
    /// Tables kept in memory under a key (the commodity code list).
    /// </summary>
    public static class DataHelper
    {
        internal static readonly Dictionary<string, object> Cache = new Dictionary<string, object>();

        public static void CacheData(string key, object value)
        {
            lock (Cache)
            {
                Cache[key] = value;
            }
        }
    }

    public static class CacheHelper
    {
        public static T GetFromCache<T>(string key)
        {
            lock (DataHelper.Cache)
            {
                return DataHelper.Cache.TryGetValue(key, out object value) ? (T)value : default(T);
            }
        }
    }

    public static class SystemDataPath
    {
        /// <summary>
        /// Folder of the customs options (beside the program).
        /// </summary>
        public static string GetCustomsOptionPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }

    public static class PlatformStringExtensions
    {
        public static void Log(this string source, Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }

        /// <summary>
        /// Day of the week by its English name: Monday 1 ... Sunday 7.
        /// </summary>
        public static int ToWeekInt(this string dayName)
        {
            DayOfWeek day;
            if (!Enum.TryParse(dayName, out day))
            {
                return 0;
            }
            return day == DayOfWeek.Sunday ? 7 : (int)day;
        }

        public static bool IsEquals(this string value, string other)
        {
            return string.Equals(value, other);
        }
    }

    public static class InterfaceQueryExtensions
    {
        /// <summary>
        /// Interface information of an enterprise by its id (the company's YCSB information).
        /// </summary>
        public static object QueryQYXX_ByEnterpriseID(this InterfaceClassLibrary library, string enterpriseId)
        {
            return library.GetYcsbYZInfo(enterpriseId);
        }
    }

    /// <summary>
    /// A message alone in the platform's message box.
    /// </summary>
    public static class MessageBoxWindow
    {
        public static void Show(string message)
        {
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(message);
        }
    }

    public static class DataLogHelp
    {
        public static void Error(string message)
        {
            CommonFunctions.WriteLog(message);
        }
    }

    /// <summary>
    /// Programs of the suite closed by name before an update package runs, then the follow-up.
    /// </summary>
    public static class StartupHelper
    {
        public static void KillProcess(string processName, Action next)
        {
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, processName);
                }
            }
            if (next != null)
            {
                next();
            }
        }
    }

    /// <summary>
    /// Where a program of the declaring system is installed: an environment variable named after it.
    /// </summary>
    public enum LogIdEnvVars
    {
        Item
    }

    public static class EvnVarHelper
    {
        public static object GetEnvironmentVariable<T>(LogIdEnvVars kind, T defaultValue, string name)
        {
            string value = string.IsNullOrEmpty(name) ? null : Environment.GetEnvironmentVariable(name);
            return value == null ? (object)defaultValue : value;
        }
    }

    /// <summary>
    /// Sources of the platform's own messages (the WCF start reports WCFPoint2 when no endpoint opened).
    /// </summary>
    public enum ResourceSource
    {
        WCFPoint2
    }

    public static class GlobalEnumHelp
    {
        public static class EnumHelper
        {
            /// <summary>
            /// The Description attribute of an enum value, or its name when it has none.
            /// </summary>
            public static string GetDescription(Enum value)
            {
                System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
                System.ComponentModel.DescriptionAttribute attribute = field == null ? null
                    : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
                return attribute == null ? value.ToString() : attribute.Description;
            }
        }
    }
}
