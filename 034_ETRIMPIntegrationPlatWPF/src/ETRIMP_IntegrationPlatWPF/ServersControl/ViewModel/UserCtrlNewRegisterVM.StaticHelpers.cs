/*
 * Static pass-through helpers for the registration view model: each takes its targets as object,
 * casts them to a concrete platform, entity, dialog, window or string type, and forwards to one
 * member. Results come back boxed as object, or as a plain bool, int, Guid or DialogResult. No
 * helper keeps state; any shared state lives in the objects passed in and in the GlobalSystemParam
 * values that some helpers read. NoInlining keeps each helper as its own call frame instead of
 * letting the JIT fold it into its caller. Passing an object of the wrong type throws
 * InvalidCastException, and a null target throws NullReferenceException once its member is
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.IO;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.PlatFormEntities;
using Entities;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// Runs the backup synchronously on the calling thread, so any blocking or exceptions from
        /// SilentBackUp reach the caller unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SilentBackUp(object logic)
        {
            ((CloudBackupLogic)logic).SilentBackUp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartCheckingBussinessScore(object viewModel)
        {
            ((IntegrationPlatViewModel)viewModel).StartCheckingBussinessScore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartAutoMaticDownload(object viewModel)
        {
            ((IntegrationPlatViewModel)viewModel).StartAutoMaticDownload();
        }

        /// <summary>
        /// The child is cast to ObservableObject before assignment, so an object of any other type
        /// throws InvalidCastException, while null passes the cast and clears the child.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAuditingFeedbackChild(object viewModel, object child)
        {
            ((IntegrationPlatViewModel)viewModel).AuditingFeedbackChild = (ObservableObject)child;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetEnterpriceCount(object list)
        {
            // ICollection<T> is invariant, so the cast succeeds for a List<EnterpriceEntity> but
            // fails for a collection typed on a subclass or on object, even when every item is an
            // EnterpriceEntity.
            return ((ICollection<EnterpriceEntity>)list).Count;
        }

        /// <summary>
        /// This getter and the two after it each read one member of an EnterpriceEntity and return
        /// it as object, so callers must cast the result back before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCpcode(object enterprice)
        {
            return ((EnterpriceEntity)enterprice).cpcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNsrdjNo(object enterprice)
        {
            return ((EnterpriceEntity)enterprice).nsrdj_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetShxyNo(object enterprice)
        {
            return ((EnterpriceEntity)enterprice).shxy_no;
        }

        /// <summary>
        /// Stores the area code as a ColumnTemp; GetEnterpriseAreaCode reads the same property
        /// back, and its ColumnT text is changed through SetColumnT and read through GetColumnT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnterpriseAreaCode(object enterprise, object areaCode)
        {
            ((EnterpriseInfoEntity)enterprise).SelectAreaCode = (ColumnTemp)areaCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnterpriseAreaCode(object enterprise)
        {
            return ((EnterpriseInfoEntity)enterprise).SelectAreaCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnT(object column, object value)
        {
            ((ColumnTemp)column).ColumnT = (string)value;
        }

        /// <summary>
        /// string.Contains is ordinal and case-sensitive, so "ABC" does not contain "b"; a null
        /// value throws ArgumentNullException rather than returning false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// Execute is called without first checking CanExecute, so any guard must sit inside the
        /// command itself or be checked by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExecuteCommand(object command, object parameter)
        {
            ((ICommand)command).Execute(parameter);
        }

        /// <summary>
        /// The filter follows the FileDialog format of description and pattern pairs separated by
        /// bars; a badly formed string throws ArgumentException when it is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogFilter(object dialog, object filter)
        {
            ((System.Windows.Forms.FileDialog)dialog).Filter = (string)filter;
        }

        /// <summary>
        /// Blocks until the dialog closes. The result is OK only when the user confirmed; after
        /// Cancel the file name or selected path keeps its earlier value, so check the result
        /// before reading either.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowDialog(object dialog)
        {
            return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDialogFileName(object dialog)
        {
            return ((System.Windows.Forms.FileDialog)dialog).FileName;
        }

        /// <summary>
        /// The string cast lets null through, so a null serial number reaches Get_decode_serial_no
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeSerialNo(object serialNo)
        {
            return CommonFunctions.Get_decode_serial_no((string)serialNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFavoriteId()
        {
            return GlobalSystemParam.FavoriteId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetServerCpcode(object registInfo, object cpcode)
        {
            ((DLSeverRegistInfo)registInfo).m_ser_cpcode = (string)cpcode;
        }

        /// <summary>
        /// StartsWith(string) compares using the current culture; a null prefix throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringStartsWith(object text, object value)
        {
            return ((string)text).StartsWith((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTcName(object registInfo, object name)
        {
            ((DLSeverRegistInfo)registInfo).m_tc_name = (string)name;
        }

        /// <summary>
        /// TheFirstValidationUpdateAgain makes the identical call, so the two give the same result
        /// for the same arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TheFirstValidationUpdate(object manager, object name, object value)
        {
            return ((OptionXMLManager)manager).TheFirstValidationUpdate((string)name, (string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SaveXmlElementValue(object manager, object name, object value)
        {
            return ((OptionXMLManager)manager).SaveXmlElementValue((string)name, (string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoginViewModel(object viewModel, object loginViewModel)
        {
            ((IntegrationPlatViewModel)viewModel).LoginViewModel = loginViewModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Thread.Sleep blocks the caller, and on the UI thread it freezes the window for the whole
        /// delay. A value of 0 only gives up the rest of the time slice, -1 waits forever, and
        /// other negative values throw ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepThread(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SchemaViewsc(object logic, object name)
        {
            return ((IntelligentReportDataCheckLogic)logic).Schema_Viewsc((string)name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object IsManufacturingOrForeignTrade(object processing, object code)
        {
            return ((PlatformProcessing)processing).IsManufacturingOrForeignTrade((string)code);
        }

        /// <summary>
        /// The script and the five flags are passed in the order they arrive; XtExecuteScriptAgain
        /// forwards the same arguments to the same method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void XtExecuteScript(object business, bool first, bool second, object script, bool third, bool fourth, bool fifth)
        {
            ((EnterpriceBusiness)business).XtExecuteScript(first, second, (string)script, third, fourth, fifth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSysName()
        {
            return GlobalSystemParam.SysName;
        }

        /// <summary>
        /// string.Concat treats null parts as empty, so ("a", null, "c") yields "ac" rather than
        /// throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SDAddSaUser(object logic, object user, object password)
        {
            return ((PlatformDataLogic)logic).SDAddSaUser((string)user, (string)password);
        }

        /// <summary>
        /// The length is passed unchanged to CommonFunctions.StringToMD5Hash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StringToMD5Hash(object text, int length)
        {
            return CommonFunctions.StringToMD5Hash((string)text, length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ExecuteSqlBool(object operation, object sql)
        {
            return ((DataOperationFunctions)operation).ExecuteSqlBool((string)sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUserRightFunctionMoudleList(object processing)
        {
            ((PlatformProcessing)processing).SetUserRightFunctionMoudleList();
        }

        /// <summary>
        /// Each call yields a new random version-4 Guid, returned as a value rather than boxed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// With a null or empty array, TrimEnd removes trailing whitespace instead; otherwise it
        /// strips only the listed characters, so "12.500" trimmed of '0' and '.' becomes "12.5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimStringEnd(object text, object trimChars)
        {
            return ((string)text).TrimEnd((char[])trimChars);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SetVersionData(object logic, object version)
        {
            return ((PlatformDataLogic)logic).SetVersionData((string)version);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnT(object column)
        {
            return ((ColumnTemp)column).ColumnT;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SaveYcsbYZValue(object manager, object name, object value)
        {
            return ((OptionXMLManager)manager).SaveYcsbYZValue((string)name, (string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckPort(object logic, object port)
        {
            return ((PlatformDataLogic)logic).CheckPort((string)port);
        }

        /// <summary>
        /// Thread.Start(object) needs a thread built with a ParameterizedThreadStart, otherwise it
        /// throws InvalidOperationException; starting the same thread twice throws
        /// ThreadStateException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartThread(object thread, object parameter)
        {
            ((Thread)thread).Start(parameter);
        }

        /// <summary>
        /// WPF sets MainWindow to the first window the application creates, so it is null before
        /// any window exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMainWindow(object application)
        {
            return ((System.Windows.Application)application).MainWindow;
        }

        /// <summary>
        /// Hide only makes the window invisible: it stays open, so its bindings and view model stay
        /// alive and Show can bring it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideWindow(object window)
        {
            ((Window)window).Hide();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTypeOfEnterprise(object enterprise, object type)
        {
            ((EnterpriseInfoEntity)enterprise).TypeOfEnterprise = (string)type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool PlatformPluginProcessing(object processing, object name, bool flag, object value)
        {
            return ((PlatformProcessing)processing).PlatformPluginProcessing((string)name, flag, (string)value);
        }

        /// <summary>
        /// Calls SysLogic statically, so no instance is needed, and the bool it returns is passed
        /// on unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SaveDeclaringSysPath(object path)
        {
            return SysLogic.SaveDeclaringSysPath((string)path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void XtExecuteScriptAgain(object business, bool first, bool second, object script, bool third, bool fourth, bool fifth)
        {
            ((EnterpriceBusiness)business).XtExecuteScript(first, second, (string)script, third, fourth, fifth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ProcessingUpdateAllGhsInfo(object logic)
        {
            return ((RiskControlBizLogic)logic).ProcessingUpdateAllGhsInfo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TheFirstValidationUpdateAgain(object manager, object name, object value)
        {
            return ((OptionXMLManager)manager).TheFirstValidationUpdate((string)name, (string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsETaxDeclare(object processing, object value)
        {
            ((PlatformProcessing)processing).SetIsETaxDeclare((string)value);
        }

        /// <summary>
        /// Reads the global flag directly rather than going through a PlatformProcessing instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsETaxDeclare()
        {
            return GlobalSystemParam.IsETaxDeclare;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitCEF(object manager)
        {
            ((ElraDor.CEF.CEFManger)manager).InitCEF();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WCFServiceStart(object viewModel)
        {
            ((IntegrationPlatViewModel)viewModel).WCFServiceStart();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedPath(object dialog)
        {
            return ((System.Windows.Forms.FolderBrowserDialog)dialog).SelectedPath;
        }

        /// <summary>
        /// Directory.Exists returns false instead of throwing for null, empty or malformed paths
        /// and for paths the process cannot access, so false does not by itself prove the folder is
        /// absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return Directory.Exists((string)path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckTssbPath(object business, object path)
        {
            return ((EnterpriceBusiness)business).CheckTssbPath((string)path);
        }

        /// <summary>
        /// DataContext is inherited down the element tree, so the value may come from a parent
        /// element, or be null when no element above set one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataContext(object element)
        {
            return ((FrameworkElement)element).DataContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFramVisibility(object viewModel, Visibility value)
        {
            ((IntegrationPlatViewModel)viewModel).FramVisibility = value;
        }

        /// <summary>
        /// An owned window stays above its owner and closes with it; making a window its own owner
        /// throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWindowOwner(object window, object owner)
        {
            ((Window)window).Owner = (Window)owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsFirstStart(object optionViewModel, bool value)
        {
            ((ElraDor.ViewModel.OptionViewModel)optionViewModel).IsFirstStart = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMarkScore(object viewModel, int value)
        {
            ((IntegrationPlatViewModel)viewModel).MarkScore = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExpirationReminder(object viewModel)
        {
            ((IntegrationPlatViewModel)viewModel).ExpirationReminder();
        }
    }
}
