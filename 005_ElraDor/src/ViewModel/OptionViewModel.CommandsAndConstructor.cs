/*
 * Wires the options window's WPF commands to handler methods and triggers settings loading when
 * the view model is built, then supplies a large set of static helpers. Most helpers take their
 * arguments as object, cast them to one concrete type (a settings model,
 * GuideBillingSettingsViewModel, DataOperate, OptionXmlCommon, a string or a collection) and
 * perform exactly one property read, property write or forwarded call. The constructor must assign
 * the commands before calling SettingInitialize. The XMLCommon instance and the
 * GuideBillingSettings property are the state this part of the partial class holds.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 选项VModel
    /// </summary>
    public partial class OptionViewModel : ObservableObject
    {
        #region ICommand（命令）

        /// <summary>
        /// 命令 - 预约指定日期回传定时任务切换
        /// </summary>
        public ICommand FocusDayClickCommand { get; set; }
        /// <summary>
        /// Like FocusDayClickCommand above, this and the next command are not assigned in the
        /// constructor below, so they read as null unless something sets them through the public
        /// setter.
        /// </summary>
        public ICommand IsFocusByCodeClickCommand { get; set; }
        public ICommand IsTaxRebateByTdcodesCommand { get; set; }

        public ICommand SaveParameterCommand { get; set; }
        /// <summary>
        /// 命令 - 窗体关闭事件
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        /// <summary>
        /// These five commands, together with SaveParameterCommand and WinCloseCommand, are each
        /// given a RelayCommand in the constructor; a XAML binding must use the property name
        /// exactly, including UpdateChoiceNumber, which has no Command suffix.
        /// </summary>
        public ICommand SelectDataClickCommand { get; set; }
        public ICommand UpdateDataClickCommand { get; set; }
        public ICommand AssociationClickCommand { get; set; }
        public ICommand UpdateChoiceNumber { get; set; }
        public ICommand NumeratorActiveCommand { get; set; }

        #endregion

        #region 方法重载
        /// <summary>
        /// 构造函数
        /// </summary>
        public OptionViewModel()
        {
            #region Event(事件)
            // Each RelayCommand<object> wraps a handler that accepts a single object argument, so
            // every handler must cast that argument to whatever type it needs.
            SaveParameterCommand = new RelayCommand<object>(SaveParameter);
            WinCloseCommand = new RelayCommand<object>(WinClose);
            SelectDataClickCommand = new RelayCommand<object>(SelectData);
            UpdateDataClickCommand = new RelayCommand<object>(UpdateData);
            AssociationClickCommand = new RelayCommand<object>(AssociationData);
            UpdateChoiceNumber = new RelayCommand<object>(UpdateChoiceNumberClik);
            NumeratorActiveCommand = new RelayCommand<object>(NumeratorActiveClik);


            #endregion

            // Runs after all seven command assignments, so anything it calls can already see those
            // command properties set; moving it above the block would expose null commands during
            // initialization.
            SettingInitialize();
        }
        #endregion

        #region 配置
        /// <summary>
        /// 配置xml文件公用类
        /// </summary>
        OptionXmlCommon XMLCommon = new OptionXmlCommon();

        #endregion
        
        /// <summary>
        /// Auto-property with no initializer, so it stays null until assigned; passing it to a
        /// helper below that casts to GuideBillingSettingsViewModel while it is still null makes
        /// the property read throw NullReferenceException.
        /// </summary>
        public GuideBillingSettingsViewModel GuideBillingSettings
        {
            get;set;
        }

        #region 辅助方法

        /// <summary>
        /// NoInlining asks the JIT to keep this helper as a separate call rather than folding it
        /// into callers; the same attribute is on every helper in this region. The cast throws
        /// InvalidCastException for any type other than GeneralSettingsOptionModel, and a null
        /// model throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSbCmcode(object model, bool value)
        {
            ((GeneralSettingsOptionModel)model).SbCmcode = value;
        }

        /// <summary>
        /// value is cast with (string), so null passes and is stored as null, while a non-string
        /// object such as a boxed number throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetICPassword(object model, object value)
        {
            ((CustomsOptionXmlModel)model).ICPassword = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ConvertToDecimal(object text)
        {
            // Only the cast to string happens here; the conversion rule, including what an empty
            // or non-numeric text turns into, is decided by CommonFunctions.ToDecimal.
            return CommonFunctions.ToDecimal((string)text);
        }

        /// <summary>
        /// This and SetReasonableMinimum write the two bounds separately, and nothing here compares
        /// them, so keeping the minimum at or below the maximum is up to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReasonableMaximum(object model, decimal value)
        {
            ((GeneralSettingsOptionModel)model).ReasonableMaximum = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReasonableMinimum(object model, decimal value)
        {
            ((GeneralSettingsOptionModel)model).ReasonableMinimum = value;
        }

        /// <summary>
        /// The Association* setters from here on all target MatchingDocumentsOptionModel; flag
        /// setters take a bool, whereas text setters such as SetAssociationDp take object and cast
        /// it to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfSbym(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfSbym = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfSbpc(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfSbpc = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfZero(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfZero = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfDp(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfDp = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfOne(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfOne = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfCustom(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfCustom = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ConvertToInt(object text)
        {
            // Same pattern as ConvertToDecimal: the string cast is the only step done here and the
            // parsing rules belong to CommonFunctions.ToInt.
            return CommonFunctions.ToInt((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyText(object text)
        {
            // A null argument returns true because (string)null is null; a non-string argument
            // throws InvalidCastException instead of returning false.
            return string.IsNullOrEmpty((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PadLeftText(object text, int totalWidth, char paddingChar)
        {
            // PadLeft only adds characters when totalWidth exceeds the current length: "7" with
            // width 3 and '0' gives "007", while "1234" with width 3 comes back unchanged. A
            // negative totalWidth throws ArgumentOutOfRangeException and a null text throws
            // NullReferenceException.
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationDp(object model, object value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationDp = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfCustomText(object model, object value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfCustomText = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationOfDepart(object model, bool value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationOfDepart = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAssociationDepart(object model, object value)
        {
            ((MatchingDocumentsOptionModel)model).AssociationDepart = (string)value;
        }

        /// <summary>
        /// Stores the text as given, with no trimming or validation; GetTheDevicePassword reads it
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTheDevicePassword(object model, object value)
        {
            ((GeneralSettingsOptionModel)model).TheDevicePassword = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDataAmount(object dataOperate, object tableName, object condition)
        {
            // Table name and condition are forwarded as plain strings, so the count depends
            // entirely on how DataOperate.GetDataAmount combines them.
            return ((DataOperate)dataOperate).GetDataAmount((string)tableName, (string)condition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDigitalSignature(object model, bool value)
        {
            ((GeneralSettingsOptionModel)model).DigitalSignature = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            // Returns local time, so two calls in a row can differ and the result follows the
            // machine's time zone and clock changes.
            return DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTexts(object texts)
        {
            // texts must be a string array; null elements count as empty, so {"A", null, "B"}
            // yields "AB", while a null array throws ArgumentNullException.
            return string.Concat((string[])texts);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDigitalSignatureEnable(object model, bool value)
        {
            ((GeneralSettingsOptionModel)model).DigitalSignatureEnable = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZdkpSettingModels(object viewModel, object value)
        {
            ((GuideBillingSettingsViewModel)viewModel).ZdkpSettingModels = (ZdkpSettingModel)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryData(object dataOperate, object sql)
        {
            // The SQL text is forwarded unchanged, so whatever the caller builds is exactly what
            // is queried; the result comes back as object and must be cast by the caller.
            return ((DataOperate)dataOperate).QueryData((string)sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object collection)
        {
            // InternalDataCollectionBase is the System.Data base of collections such as
            // DataTable.Rows, DataTable.Columns and DataSet.Tables, so this one helper counts
            // rows, columns or tables; zero means the collection is empty.
            return ((InternalDataCollectionBase)collection).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZdkpSettingModels(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).ZdkpSettingModels;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCpname(object model, object value)
        {
            ((ZdkpSettingModel)model).cpname = (string)value;
        }

        /// <summary>
        /// Pairs with SetZcAdd so a caller can read the current zc_add text, change it and store it
        /// back on the same model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZcAdd(object model)
        {
            return ((ZdkpSettingModel)model).zc_add;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZcAdd(object model, object value)
        {
            ((ZdkpSettingModel)model).zc_add = (string)value;
        }

        /// <summary>
        /// Throws InvalidCastException if the object does not implement IDisposable and
        /// NullReferenceException for null, so callers must check before disposing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsHaveShangDong(object model, bool value)
        {
            ((GeneralSettingsOptionModel)model).IsHaveShangDong = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteConsole(object value)
        {
            // Console.WriteLine(object) writes the value's ToString result and a line break, and
            // only the line break for null; when no console is attached the output goes nowhere
            // visible.
            Console.WriteLine(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object value)
        {
            // Ordinal, case-sensitive test: "ABC" contains "B" but not "b". A null value throws
            // ArgumentNullException and an empty value always returns true.
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// Many of the Get* helpers from here read back properties that the Set* helpers above
        /// write; bool and decimal properties come back as value types, others as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetSbCmcode(object model)
        {
            return ((GeneralSettingsOptionModel)model).SbCmcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTheDevicePassword(object model)
        {
            return ((GeneralSettingsOptionModel)model).TheDevicePassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetICPassword(object model)
        {
            return ((CustomsOptionXmlModel)model).ICPassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetReasonableMaximum(object model)
        {
            return ((GeneralSettingsOptionModel)model).ReasonableMaximum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetReasonableMinimum(object model)
        {
            return ((GeneralSettingsOptionModel)model).ReasonableMinimum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfSbpc(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfSbpc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfZero(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfZero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfDp(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfDp;
        }

        /// <summary>
        /// Returns the text stored by SetAssociationDp, as object, so callers cast it back to
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssociationDp(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationDp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfOne(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfOne;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfCustom(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfCustom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssociationOfCustomText(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfCustomText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAssociationOfDepart(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationOfDepart;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssociationDepart(object model)
        {
            return ((MatchingDocumentsOptionModel)model).AssociationDepart;
        }

        /// <summary>
        /// The getters from here to GetSpbmbbh each cast model to ZdkpSettingModel and return one
        /// field, so any other model type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKhyh(object model)
        {
            return ((ZdkpSettingModel)model).khyh;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBank(object model)
        {
            return ((ZdkpSettingModel)model).bank;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSwift(object model)
        {
            return ((ZdkpSettingModel)model).swift;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAccount(object model)
        {
            return ((ZdkpSettingModel)model).account;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddress(object model)
        {
            return ((ZdkpSettingModel)model).address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTel(object model)
        {
            return ((ZdkpSettingModel)model).tel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFax(object model)
        {
            return ((ZdkpSettingModel)model).fax;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKpr(object model)
        {
            return ((ZdkpSettingModel)model).kpr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSkr(object model)
        {
            return ((ZdkpSettingModel)model).skr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFhr(object model)
        {
            return ((ZdkpSettingModel)model).fhr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYwcpname(object model)
        {
            return ((ZdkpSettingModel)model).ywcpname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetTopamtFlag(object model)
        {
            // Flag fields such as topamt_flag come back as bool and need no unboxing by the
            // caller; GetTopamt below reads the decimal amount beside it.
            return ((ZdkpSettingModel)model).topamt_flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetTopamt(object model)
        {
            return ((ZdkpSettingModel)model).topamt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetSsflbmFlag(object model)
        {
            return ((ZdkpSettingModel)model).ssflbm_flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpbmbbh(object model)
        {
            return ((ZdkpSettingModel)model).spbmbbh;
        }

        /// <summary>
        /// The getters from here to GetIsHaveCIF each cast viewModel to
        /// GuideBillingSettingsViewModel, so a null argument, such as an unassigned
        /// GuideBillingSettings, throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHangXin(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsHangXin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsBaiWang(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsBaiWang;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsTypeShow(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsTypeShow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsInterfaceDzfp(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsInterface_Dzfp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsInterfaceZzsfp(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsInterface_Zzsfp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHaveGgxh(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsHaveGgxh;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsQyxxType(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsQyxxType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBwVersion(object viewModel)
        {
            // Unlike the neighbouring flag getters, BwVersion is returned as object, so callers
            // must cast it to its real type before use.
            return ((GuideBillingSettingsViewModel)viewModel).BwVersion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsFDunit(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsFDunit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHaveFob(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsHaveFob;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHaveCIF(object viewModel)
        {
            return ((GuideBillingSettingsViewModel)viewModel).IsHaveCIF;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShangHaiEdition(object model)
        {
            // Reads from CustomsOptionXmlModel, the same type used by SetICPassword and
            // GetICPassword, not from GeneralSettingsOptionModel.
            return ((CustomsOptionXmlModel)model).IsShangHaiEdition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsComparisonOfSmall(object model)
        {
            return ((CustomsOptionXmlModel)model).IsComparisonOfSmall;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDigitalSignature(object model)
        {
            return ((GeneralSettingsOptionModel)model).DigitalSignature;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Visibility GetShangDongSettingVisibility(object model)
        {
            // Returns the WPF Visibility enum held on the model, so binding code can use it
            // directly without converting a bool.
            return ((GeneralSettingsOptionModel)model).ShangDongSettingVisibility;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHaveShangDong(object model)
        {
            return ((GeneralSettingsOptionModel)model).IsHaveShangDong;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteExceptionLog(object exception, object message)
        {
            // Both arguments are cast first, so a non-Exception first argument throws
            // InvalidCastException before anything is logged; a null message passes the cast as
            // null.
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SaveOptionXml(object xmlCommon, object models)
        {
            // models must be an object[]; through array covariance a string[] also passes the
            // cast. The bool from SaveOptionXml is returned unchanged, leaving the reaction to a
            // failed save to the caller.
            return ((OptionXmlCommon)xmlCommon).SaveOptionXml((object[])models);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetErpAddress(object model)
        {
            return ((GeneralSettingsOptionModel)model).ErpAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsWelviZoSwitch(bool value)
        {
            // Writes a static member of GlobalSystemParam, so the change is seen process-wide at
            // once, not just by this view model instance.
            GlobalSystemParam.IsWelviZoSwitch = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object text)
        {
            // Counts UTF-16 code units, so a character outside the Basic Multilingual Plane counts
            // as two; null text throws NullReferenceException.
            return ((string)text).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringText(object text, int startIndex)
        {
            // startIndex equal to the length returns an empty string, for example "abcd" from 4
            // gives ""; a larger or negative index throws ArgumentOutOfRangeException.
            return ((string)text).Substring(startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool EqualsText(object text, object value)
        {
            // Ordinal, case-sensitive comparison: "Abc" does not equal "abc". A null value returns
            // false, but a null text throws NullReferenceException because Equals is called on it.
            return ((string)text).Equals((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWelviZoErpAddress(object value)
        {
            // Like SetIsWelviZoSwitch this writes process-wide static state; null is stored as
            // null and a non-string value throws InvalidCastException.
            GlobalSystemParam.WelviZoErpAddress = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTwoTexts(object first, object second)
        {
            // Null parts count as empty, so ("ab", null) gives "ab" and (null, null) gives an
            // empty string rather than null.
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSelnoLixAI()
        {
            return GlobalSystemParam.IsSelnoLixAI;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRateCheck(object model)
        {
            return ((RateOptionModel)model).rateCheck;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExchangeRate(object xmlCommon, object value)
        {
            ((OptionXmlCommon)xmlCommon).SetExchangeRate((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFocusDay(object model)
        {
            return ((RateOptionModel)model).FocusDay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFocusDay(object xmlCommon, object value)
        {
            ((OptionXmlCommon)xmlCommon).SetFocusDay((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElementName(object element)
        {
            // FrameworkElement.Name is an empty string when no name was set, so callers comparing
            // names must expect "" rather than null.
            return ((FrameworkElement)element).Name;
        }

        /// <summary>
        /// Both code and value are passed as strings, so the caller must turn a flag into its text
        /// form first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsFocusByCode(object xmlCommon, object code, object value)
        {
            ((OptionXmlCommon)xmlCommon).SetIsFocusByCode((string)code, (string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object enumerator)
        {
            // Non-generic IEnumerator.MoveNext returns false once the sequence is exhausted; while
            // it returns true, the current item is read through the enumerator's Current property.
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// These three getters cast model to DataCheckTdcodeModel; tdcode comes back as object,
        /// while isSetting and IsTaxRebate come back as bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSetting(object model)
        {
            return ((DataCheckTdcodeModel)model).isSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTdcode(object model)
        {
            return ((DataCheckTdcodeModel)model).tdcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsTaxRebate(object model)
        {
            return ((DataCheckTdcodeModel)model).IsTaxRebate;
        }

        /// <summary>
        /// Both tdcodes and value are passed as strings, so callers convert any flag to text before
        /// the call; a non-string argument throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsTaxRebateByTdcodes(object xmlCommon, object tdcodes, object value)
        {
            ((OptionXmlCommon)xmlCommon).SetIsTaxRebateByTdcodes((string)tdcodes, (string)value);
        }

        #endregion

    }
}
