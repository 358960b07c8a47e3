/*
 * Gathers one-statement static helpers that each pass a single call, property read or property
 * write through to another object, the framework or a library. Some read and write the shared
 * static GlobalSystemParam settings. Some walk a WCF service host's description down to an
 * endpoint's port, or set the text and flags of the lower-right popup view models before showing
 * their windows. Others control windows, external processes, directories, text encoding, number
 * parsing and DataTable columns. No helper keeps state of its own, and none requires calls in any
 * order beyond the order its arguments need.
 */
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    using Entities;
    using Entities.PlatFormEntities;

    using ETRIMP_BusinessLogic;

    using ETRIMP_Common;

    using ElraDor.CEF;
    using ElraDor.Helper;
    using ElraDor.Interactivity;
    using ElraDor.Model;
    using ElraDor.ResourceDic.Windows;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;

    using EvmeBex;

    using ETRIMP_InterfaceClassLibraryLogic;

    using DradaZo;
    using EnterpriceCheck = WelriVel.EnterpriceCheck;

    using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
    using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
    using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
    using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
    using FTCSViewModel = ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.FTCSViewModel;


    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// Writes static shared state: the value is seen by every later reader of GlobalSystemParam
        /// in the process, including GetSysName and GetCopyRight below.
        /// </summary>
        internal static void SetIsStartInvoiceInherit(bool value)
        {
            GlobalSystemParam.IsStartInvoiceInherit = value;
        }

        internal static void SetSysName(string value)
        {
            GlobalSystemParam.SysName = value;
        }

        internal static void SetCopyRight(string value)
        {
            GlobalSystemParam.CopyRight = value;
        }

        internal static string GetCopyRight()
        {
            return GlobalSystemParam.CopyRight;
        }

        internal static void InitInfomation()
        {
            CommonFunctions.InitInfomation();
        }

        internal static string GetSysName()
        {
            return GlobalSystemParam.SysName;
        }

        /// <summary>
        /// Environment.Exit ends the whole process with the given code and does not return, so
        /// nothing after the call runs.
        /// </summary>
        internal static void ExitApplication(int exitCode)
        {
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// The result comes back as object, so a caller must cast it or convert it before using it
        /// as a concrete type.
        /// </summary>
        internal static object GetYcsbYZInfo(InterfaceClassLibrary library, string code)
        {
            return library.GetYcsbYZInfo(code);
        }

        internal static bool GetTheFirstValidation(OptionXMLManager manager, string key)
        {
            return manager.GetTheFirstValidation(key);
        }

        internal static void CheckVersion()
        {
            EnterpriceCheck.CheckVer();
        }

        internal static void DirectRegister(UserCtrlNewRegisterVM register)
        {
            register.DirectRegister();
        }

        internal static void SetHistoricalDataImport(UserCtrlNewRegisterVM register, bool value)
        {
            register.HistoricalDataImport = value;
        }

        internal static void SetRegisterNetState(UserCtrlNewRegisterVM register, Visibility value)
        {
            register.NetState = value;
        }

        internal static object GetOptionNodeValue(OptionXmlCommon option, string nodeName)
        {
            return option.GetNodeValue(nodeName);
        }

        internal static bool ViewSchema(IntelligentReportDataCheckLogic logic, string schemaName)
        {
            return logic.Schema_Viewsc(schemaName);
        }

        internal static void WriteTestLog(string message)
        {
            CommonFunctions.WriterTestLog(message);
        }

        internal static void SetIsETaxDeclare(PlatformProcessing processing, string value)
        {
            processing.SetIsETaxDeclare(value);
        }

        internal static void InitCef(CEFManger manager)
        {
            manager.InitCEF();
        }

        /// <summary>
        /// A Thread can be started only once; calling this again on the same thread throws
        /// ThreadStateException.
        /// </summary>
        internal static void StartThread(Thread thread)
        {
            thread.Start();
        }

        /// <summary>
        /// Together with the next helpers, this walks a WCF host step by step: host.Description
        /// gives Endpoints, each endpoint gives Address, the address gives Uri, and the Uri gives
        /// Port.
        /// </summary>
        internal static ServiceDescription GetServiceDescription(ServiceHostBase host)
        {
            return host.Description;
        }

        internal static ServiceEndpointCollection GetEndpoints(ServiceDescription description)
        {
            return description.Endpoints;
        }

        /// <summary>
        /// ServiceEndpointCollection derives from Collection&lt;ServiceEndpoint&gt;, so the result
        /// of GetEndpoints can be passed here and to RemoveEndpointAt directly.
        /// </summary>
        internal static int GetEndpointCount(Collection<ServiceEndpoint> endpoints)
        {
            return endpoints.Count;
        }

        internal static EndpointAddress GetEndpointAddress(ServiceEndpoint endpoint)
        {
            return endpoint.Address;
        }

        internal static Uri GetAddressUri(EndpointAddress address)
        {
            return address.Uri;
        }

        internal static int GetUriPort(Uri uri)
        {
            return uri.Port;
        }

        /// <summary>
        /// string.Concat on objects calls ToString on each argument and treats null as empty; for
        /// example ("Port ", 8080, " in use") gives "Port 8080 in use".
        /// </summary>
        internal static string ConcatText(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static bool IsPortInUse(int port)
        {
            return CommonFunctions.PortInUse(port);
        }

        /// <summary>
        /// RemoveAt shifts every later endpoint down one index, so in a forward indexed loop the
        /// next item lands on the current index; an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void RemoveEndpointAt(Collection<ServiceEndpoint> endpoints, int index)
        {
            endpoints.RemoveAt(index);
        }

        internal static CommunicationState GetCommunicationState(CommunicationObject communication)
        {
            return communication.State;
        }

        /// <summary>
        /// CommunicationObject.Open is valid only while the state is Created; an object that is
        /// already opened, closed or faulted throws, so GetCommunicationState lets a caller check
        /// first.
        /// </summary>
        internal static void OpenCommunication(CommunicationObject communication)
        {
            communication.Open();
        }

        internal static bool CheckColumnIsExist(IntelligentReportDataCheckLogic logic, string tableEntityName, string columnName)
        {
            return logic.CheckColumnIsExistFromTableEntityName(tableEntityName, columnName);
        }

        internal static object IsManufacturingOrForeignTrade(IntelligentReportDataCheckLogic logic, string nodeName)
        {
            return logic.IsManufacturingOrForeignTrade(nodeName);
        }

        internal static bool UpdateTssbSqlBgdDown(PlatformProcessing processing, bool value)
        {
            return processing.UpdateTssbSql_BgdDown(value);
        }

        internal static int GetSoonOverdueBgdCount(PlatformProcessing processing)
        {
            return processing.GetSoonOverdueBgdCount();
        }

        internal static bool GetPortCheckResult(PortDetectingEntity entity)
        {
            return entity.CheckResult;
        }

        /// <summary>
        /// Being a member of IntegrationPlatViewModel, this static helper can call CacheCodeTable
        /// on any instance whatever that method's accessibility.
        /// </summary>
        internal static void CallCacheCodeTable(IntegrationPlatViewModel viewModel)
        {
            viewModel.CacheCodeTable();
        }

        internal static void SetLowerRightMsgText(LowerRightMsgViewModel msg, string text)
        {
            msg.Text = text;
        }

        internal static void SetLowerRightMsgTitle(LowerRightMsgViewModel msg, string title)
        {
            msg.Title = title;
        }

        internal static void SetLowerRightMsgExplainText(LowerRightMsgViewModel msg, string explainText)
        {
            msg.ExplainText = explainText;
        }

        internal static void SetLowerRightMsgShowState(LowerRightMsgViewModel msg, ShowState state)
        {
            msg.ShowState = state;
        }

        internal static void SetLowerRightMsgEnableClick(LowerRightMsgViewModel msg, bool value)
        {
            msg.IsEnableClick = value;
        }

        internal static void ShowWinLowerRightMsg(WinLowerRightMsg window)
        {
            window.Show();
        }

        internal static object GetSclareData(RiskControlBizLogic logic, string type)
        {
            return logic.GetSclareData(type);
        }

        internal static void SetNotifyTitle(LowerRightMsgNotifyMsgViewModel msg, string title)
        {
            msg.Title = title;
        }

        internal static void SetNotifyFirstText(LowerRightMsgNotifyMsgViewModel msg, string text)
        {
            msg.FirstText = text;
        }

        internal static void SetNotifyColorFuleText(LowerRightMsgNotifyMsgViewModel msg, string text)
        {
            msg.ColorFuleText = text;
        }

        internal static void SetNotifySecondText(LowerRightMsgNotifyMsgViewModel msg, string text)
        {
            msg.SecondText = text;
        }

        internal static void SetNotifyClickText(LowerRightMsgNotifyMsgViewModel msg, string text)
        {
            msg.ClickText = text;
        }

        /// <summary>
        /// Each call adds another subscription, so passing the same handler twice makes it run
        /// twice per click event.
        /// </summary>
        internal static void AddNotifyClickEvent(LowerRightMsgNotifyMsgViewModel msg, EventHandler handler)
        {
            msg.ClickEvent += handler;
        }

        internal static void ShowLowerRightMsgWindow(LowerRightMsgWindow window)
        {
            window.Show();
        }

        internal static void SetContent(ContentControl control, object content)
        {
            control.Content = content;
        }

        internal static object GetDataContext(FrameworkElement element)
        {
            return element.DataContext;
        }

        internal static void SetSelectedOptionMenu(OptionViewModel option, OptionMenu menu)
        {
            option.SelectedOptionMenu = menu;
        }

        internal static void SetUserManagerVisibility(OptionViewModel option, Visibility value)
        {
            option.UserManagerVisibility = value;
        }

        /// <summary>
        /// Role_ID is returned boxed as object; two boxed values compared with == compare
        /// references, so Equals is what matches equal ids.
        /// </summary>
        internal static object GetUserRoleId(user_info user)
        {
            return user.Role_ID;
        }

        internal static object GetRoleId(role_info role)
        {
            return role.Role_ID;
        }

        internal static void ReadAuditDataList(AuditingFeedbackViewModel feedback)
        {
            feedback.ReadAuditDataList();
        }

        /// <summary>
        /// The switcher is a static shared by all ObservableObject instances and comes back as
        /// object; it must be cast to HomeWindowSwitcher before being passed to SwitchWindow.
        /// </summary>
        internal static object GetWindowSwitcher()
        {
            return ObservableObject.WindowSwitcher;
        }

        internal static void SwitchWindow(HomeWindowSwitcher switcher, string name, object parameter)
        {
            switcher.Do(name, parameter);
        }

        /// <summary>
        /// Process.Start with a file name can return null when no new process is started, and it
        /// throws Win32Exception when the file cannot be run or found.
        /// </summary>
        internal static Process RunProcess(string fileName)
        {
            return Process.Start(fileName);
        }

        internal static bool IsNodeNotExist(OptionXmlCommon option, string parentNode, string nodeName)
        {
            return option.IsNodeNotExist(parentNode, nodeName);
        }

        internal static WindowCollection GetApplicationWindows(Application application)
        {
            return application.Windows;
        }

        internal static void SetSkipCommandVisibility(OutsideDataDownloadViewModel download, Visibility value)
        {
            download.SkipCommandVsibility = value;
        }

        internal static void CreateOptionNode(OptionXmlCommon option, string parentNode, string nodeName, string nodeValue)
        {
            option.CreateNode(parentNode, nodeName, nodeValue);
        }

        internal static void SetOutsideDataVisibility(YearEndSettlementViewModel settlement, Visibility value)
        {
            settlement.OutsideDataVisibility = value;
        }

        /// <summary>
        /// IsActive is true only for the window that currently has foreground focus in this
        /// application.
        /// </summary>
        internal static bool IsWindowActive(Window window)
        {
            return window.IsActive;
        }

        internal static object GetDeclaringSysPath()
        {
            return SysLogic.GetDeclaringSysPath();
        }

        internal static void CloseSysProcess(string processName)
        {
            SysLogic.CloseProcess(processName);
        }

        internal static bool StartSysProcess(string path, object[] arguments)
        {
            return SysLogic.StartProcess(path, arguments);
        }

        internal static bool IsElementVisible(UIElement element)
        {
            return element.IsVisible;
        }

        internal static void RiskControlMethodNew()
        {
            RiskControlViewModel.MethodNew();
        }

        internal static WindowState GetWindowState(Window window)
        {
            return window.WindowState;
        }

        internal static void SetWindowState(Window window, WindowState state)
        {
            window.WindowState = state;
        }

        /// <summary>
        /// Activate tries to bring the window to the foreground and returns whether it succeeded.
        /// </summary>
        internal static bool ActivateWindow(Window window)
        {
            return window.Activate();
        }

        internal static bool IsOptionNodeNotExist(OptionXmlCommon option, string parentNode, string nodeName)
        {
            return option.IsNodeNotExist(parentNode, nodeName);
        }

        internal static void GetGlyyCount(RiskControlViewModel riskControl)
        {
            riskControl.GetGlyyCount();
        }

        internal static void FtcsMethodNew()
        {
            FTCSViewModel.MethodNew();
        }

        internal static void CloseAllProcess()
        {
            SysLogic.CloseAllProcess();
        }

        internal static void SetAuditFilePath(AuditingFeedbackViewModel feedback, string filePath)
        {
            feedback.FilePath = filePath;
        }

        internal static void SetOpenSuccessFlyoutPanel(AuditingFeedbackViewModel feedback, bool value)
        {
            feedback.IsOpenSuccessFlyoutPanel = value;
        }

        internal static void SetSecuessReadInFlyoutPanel(AuditingFeedbackViewModel feedback, bool value)
        {
            feedback.IsSecuessReadInFlyoutPanel = value;
        }

        internal static void SetZsFeedBackOpenFlyoutPanel(AuditingFeedbackViewModel feedback, bool value)
        {
            feedback.IsZsFeedBackOpenFlyoutPanel = value;
        }

        internal static void SetTheThickness(ProduceAutotrophyViewModel produce)
        {
            produce.SetTheThickness();
        }

        internal static Visibility GetPdfPreviewVisibility(PdfPreviewControl preview)
        {
            return preview.PdfPreviewVisibility;
        }

        /// <summary>
        /// Directory.Exists returns false rather than throwing for a null, empty or invalid path,
        /// for a path that names a file, or when access is denied.
        /// </summary>
        internal static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// With recursive false a directory that still holds files or subdirectories throws
        /// IOException; with true all contents go too. A missing directory throws
        /// DirectoryNotFoundException.
        /// </summary>
        internal static void DeleteDirectory(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }

        /// <summary>
        /// On .NET Framework Encoding.Default is the system's active ANSI code page; on .NET Core
        /// it is UTF-8, so byte counts depend on the runtime.
        /// </summary>
        internal static Encoding GetDefaultEncoding()
        {
            return Encoding.Default;
        }

        /// <summary>
        /// The byte count can exceed string.Length: under a double-byte code page "AB" plus one CJK
        /// character counts 4 bytes against a Length of 3. A null text throws
        /// ArgumentNullException.
        /// </summary>
        internal static int GetByteCount(Encoding encoding, string text)
        {
            return encoding.GetByteCount(text);
        }

        /// <summary>
        /// Regex.IsMatch succeeds if the pattern matches anywhere in the input unless it is
        /// anchored; "\d+" matches "a1" but "^\d+$" does not. A malformed pattern throws
        /// ArgumentException.
        /// </summary>
        internal static bool IsRegexMatch(string input, string pattern)
        {
            return Regex.IsMatch(input, pattern);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for null and parses with the current culture. Text such as
        /// "12.5" throws FormatException, and values outside the int range throw OverflowException.
        /// </summary>
        internal static int ToInt32(string value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Parsing uses the current culture's decimal separator, so "1,5" and "1.5" can read
        /// differently on different machines; null gives 0.
        /// </summary>
        internal static decimal ToDecimal(string value)
        {
            return Convert.ToDecimal(value);
        }

        /// <summary>
        /// The int converts to decimal implicitly and exactly; no rounding can occur.
        /// </summary>
        internal static decimal IntToDecimal(int value)
        {
            return value;
        }

        /// <summary>
        /// Both comparisons are strict, so equal values give false from IsGreater and from IsLess
        /// alike.
        /// </summary>
        internal static bool IsGreater(decimal left, decimal right)
        {
            return left > right;
        }

        internal static bool IsLess(decimal left, decimal right)
        {
            return left < right;
        }

        /// <summary>
        /// For example "7" padded to width 3 with '0' gives "007"; text already at or past the
        /// width comes back unchanged, never truncated, and a negative width throws.
        /// </summary>
        internal static string PadLeftText(string text, int totalWidth, char paddingChar)
        {
            return text.PadLeft(totalWidth, paddingChar);
        }

        internal static object GetCommandEventArgs(ExCommandParameter parameter)
        {
            return parameter.EventArgs;
        }

        /// <summary>
        /// OriginalSource is the element that first raised the event, which can be a child nested
        /// deeper than the element whose handler is running.
        /// </summary>
        internal static object GetOriginalSource(RoutedEventArgs args)
        {
            return args.OriginalSource;
        }

        /// <summary>
        /// Type equality is exact: a derived type does not equal its base type. IsDifferentType
        /// below is the negation.
        /// </summary>
        internal static bool IsSameType(Type left, Type right)
        {
            return left == right;
        }

        internal static DataColumnCollection GetColumns(DataTable table)
        {
            return table.Columns;
        }

        internal static void SetColumnName(DataColumn column, string name)
        {
            column.ColumnName = name;
        }

        /// <summary>
        /// A column's Caption defaults to its ColumnName until set, so setting it separately lets
        /// the displayed header differ from the name used in code.
        /// </summary>
        internal static void SetColumnCaption(DataColumn column, string caption)
        {
            column.Caption = caption;
        }

        /// <summary>
        /// Adding a column whose name already exists in the table, compared without case, throws
        /// DuplicateNameException, and a column that already belongs to another table throws
        /// ArgumentException.
        /// </summary>
        internal static void AddColumn(DataColumnCollection columns, DataColumn column)
        {
            columns.Add(column);
        }

        internal static bool IsDifferentType(Type left, Type right)
        {
            return left != right;
        }

        internal static void CheckNetwork(NetCheckViewModel netCheck)
        {
            netCheck.CheckNetwork();
        }
    }
}
