/*
 * Holds the general options as one flat set of bindable properties, plus two small nested settings
 * objects. Every setter stores the value without checks and then calls RaisePropertyChanged with
 * the property's name as a literal, so a rename must change both. Visibility properties default to
 * Visible, numbers to 0, flags to false and most text to null; only RequestTimeout and
 * SummaryStatisticsDate start as empty text, and BackupSetting and StartupSetting start as fresh
 * objects. The nested objects are plain classes, so editing their members raises no notification
 * here; only replacing the whole object does.
 */
using System.Windows;
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：常规设置（OptionViewModel.GeneralSettingsModel）
    /// </summary>
    public class GeneralSettingsOptionModel : ObservableObject
    {
        private bool _SbCmcode;
        public bool SbCmcode
        {
            get { return _SbCmcode; }
            set { _SbCmcode = value; RaisePropertyChanged("SbCmcode"); }
        }
        /// <summary>
        /// The decimal bounds are kept independently: nothing here keeps ReasonableMinimum at or
        /// below ReasonableMaximum, so a pair such as 10 and 5 is stored as given.
        /// </summary>
        private decimal _ReasonableMaximum;
        public decimal ReasonableMaximum
        {
            get { return _ReasonableMaximum; }
            set { _ReasonableMaximum = value; RaisePropertyChanged("ReasonableMaximum"); }
        }
        private decimal _ReasonableMinimum;
        public decimal ReasonableMinimum
        {
            get { return _ReasonableMinimum; }
            set { _ReasonableMinimum = value; RaisePropertyChanged("ReasonableMinimum"); }
        }
        /// <summary>
        /// Stored and returned as the plain string that was set; no hashing or masking happens in
        /// this model.
        /// </summary>
        private string _TheDevicePassword;
        public string TheDevicePassword
        {
            get { return _TheDevicePassword; }
            set { _TheDevicePassword = value; RaisePropertyChanged("TheDevicePassword"); }
        }
        private bool _DigitalSignature;
        public bool DigitalSignature
        {
            get { return _DigitalSignature; }
            set { _DigitalSignature = value; RaisePropertyChanged("DigitalSignature"); }
        }
        /// <summary>
        /// DigitalSignature and DigitalSignatureEnable are separate flags; setting one never
        /// updates the other here.
        /// </summary>
        private bool _DigitalSignatureEnable;
        public bool DigitalSignatureEnable
        {
            get { return _DigitalSignatureEnable; }
            set { _DigitalSignatureEnable = value; RaisePropertyChanged("DigitalSignatureEnable"); }
        }
        private bool _IsHaveShangDong;
        public bool IsHaveShangDong
        {
            get { return _IsHaveShangDong; }
            set { _IsHaveShangDong = value; RaisePropertyChanged("IsHaveShangDong"); }
        }
        /// <summary>
        /// This Visibility is separate from IsHaveShangDong: changing the flag does not show or
        /// hide anything unless this property is also set.
        /// </summary>
        private Visibility _ShangDongSettingVisibility;
        public Visibility ShangDongSettingVisibility
        {
            get { return _ShangDongSettingVisibility; }
            set { _ShangDongSettingVisibility = value; RaisePropertyChanged("ShangDongSettingVisibility"); }
        }
        /// <summary>
        /// Address text stored as given; no URL or host check is done here.
        /// </summary>
        private string _ErpAddress;
        public string ErpAddress
        {
            get { return _ErpAddress; }
            set { _ErpAddress = value; RaisePropertyChanged("ErpAddress"); }
        }
        /// <summary>
        /// Paths are stored as typed; nothing here checks that a directory exists or normalises
        /// separators.
        /// </summary>
        private string _ExportPath;
        public string ExportPath
        {
            get { return _ExportPath; }
            set { _ExportPath = value; RaisePropertyChanged("ExportPath"); }
        }
        private string _DeclareSystemExportPath;
        public string DeclareSystemExportPath
        {
            get { return _DeclareSystemExportPath; }
            set { _DeclareSystemExportPath = value; RaisePropertyChanged("DeclareSystemExportPath"); }
        }
        /// <summary>
        /// DeclareSystemExportPathCopy is a separate string; setting DeclareSystemExportPath does
        /// not copy into it.
        /// </summary>
        private string _DeclareSystemExportPathCopy;
        public string DeclareSystemExportPathCopy
        {
            get { return _DeclareSystemExportPathCopy; }
            set { _DeclareSystemExportPathCopy = value; RaisePropertyChanged("DeclareSystemExportPathCopy"); }
        }
        /// <summary>
        /// RemoteDeclaration is a string, not a flag; any text is accepted.
        /// </summary>
        private string _RemoteDeclaration;
        public string RemoteDeclaration
        {
            get { return _RemoteDeclaration; }
            set { _RemoteDeclaration = value; RaisePropertyChanged("RemoteDeclaration"); }
        }
        /// <summary>
        /// The three login strings are stored separately; nothing here compares LoginUserPassWord
        /// with LoginUserPassWordNew or copies one into the other.
        /// </summary>
        private string _LoginUsername;
        public string LoginUsername
        {
            get { return _LoginUsername; }
            set { _LoginUsername = value; RaisePropertyChanged("LoginUsername"); }
        }
        private string _LoginUserPassWord;
        public string LoginUserPassWord
        {
            get { return _LoginUserPassWord; }
            set { _LoginUserPassWord = value; RaisePropertyChanged("LoginUserPassWord"); }
        }
        private string _LoginUserPassWordNew;
        public string LoginUserPassWordNew
        {
            get { return _LoginUserPassWordNew; }
            set { _LoginUserPassWordNew = value; RaisePropertyChanged("LoginUserPassWordNew"); }
        }
        /// <summary>
        /// AreaName is free text with no lookup against a list here.
        /// </summary>
        private string _AreaName;
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; RaisePropertyChanged("AreaName"); }
        }
        /// <summary>
        /// IsOnline holds a Visibility, not a bool, so it binds straight to an element's
        /// Visibility; it starts as Visible.
        /// </summary>
        private Visibility _IsOnline;
        public Visibility IsOnline
        {
            get { return _IsOnline; }
            set { _IsOnline = value; RaisePropertyChanged("IsOnline"); }
        }
        /// <summary>
        /// Like the other Visibility properties it starts as Visible, so the element it drives is
        /// shown until Collapsed or Hidden is set.
        /// </summary>
        private Visibility _IsSDepartNumberVisibility;
        public Visibility IsSDepartNumberVisibility
        {
            get { return _IsSDepartNumberVisibility; }
            set { _IsSDepartNumberVisibility = value; RaisePropertyChanged("IsSDepartNumberVisibility"); }
        }
        /// <summary>
        /// Times such as AutoDeclareTime and CloseTime are kept as raw strings; no format is
        /// checked here.
        /// </summary>
        private string _AutoDeclareTime;
        public string AutoDeclareTime
        {
            get { return _AutoDeclareTime; }
            set { _AutoDeclareTime = value; RaisePropertyChanged("AutoDeclareTime"); }
        }
        /// <summary>
        /// RecoveryDirEntity holds text only; nothing here creates or checks the folder.
        /// </summary>
        private string _RecoveryDirEntity;
        public string RecoveryDirEntity
        {
            get { return _RecoveryDirEntity; }
            set { _RecoveryDirEntity = value; RaisePropertyChanged("RecoveryDirEntity"); }
        }
        /// <summary>
        /// A day count held as text; a value like "7" or "" is stored unchanged and never converted
        /// to a number here.
        /// </summary>
        private string _OperationLogUploadDays;
        public string OperationLogUploadDays
        {
            get { return _OperationLogUploadDays; }
            set { _OperationLogUploadDays = value; RaisePropertyChanged("OperationLogUploadDays"); }
        }
        /// <summary>
        /// Whole-number limits such as this and MaxNumData start at 0 and accept negatives; the
        /// setter does no range check.
        /// </summary>
        private int _MaximumMatchingItems;
        public int MaximumMatchingItems
        {
            get { return _MaximumMatchingItems; }
            set { _MaximumMatchingItems = value; RaisePropertyChanged("MaximumMatchingItems"); }
        }
        private int _MaxNumData;
        public int MaxNumData
        {
            get { return _MaxNumData; }
            set { _MaxNumData = value; RaisePropertyChanged("MaxNumData"); }
        }
        /// <summary>
        /// ImsSwitch and the Ims connection fields below are independent; turning the switch off
        /// keeps the address, port, user and password values as they were.
        /// </summary>
        private bool _ImsSwitch;
        public bool ImsSwitch
        {
            get { return _ImsSwitch; }
            set { _ImsSwitch = value; RaisePropertyChanged("ImsSwitch"); }
        }
        private string _ImsIPAddress;
        public string ImsIPAddress
        {
            get { return _ImsIPAddress; }
            set { _ImsIPAddress = value; RaisePropertyChanged("ImsIPAddress"); }
        }
        private string _ImsPort;
        public string ImsPort
        {
            get { return _ImsPort; }
            set { _ImsPort = value; RaisePropertyChanged("ImsPort"); }
        }
        private string _ImsUser;
        public string ImsUser
        {
            get { return _ImsUser; }
            set { _ImsUser = value; RaisePropertyChanged("ImsUser"); }
        }
        /// <summary>
        /// Held as plain text like the other password fields in this model.
        /// </summary>
        private string _ImsPwd;
        public string ImsPwd
        {
            get { return _ImsPwd; }
            set { _ImsPwd = value; RaisePropertyChanged("ImsPwd"); }
        }
        /// <summary>
        /// ImsApiUrl is separate from ImsIPAddress and ImsPort; nothing here builds one from the
        /// other two.
        /// </summary>
        private string _ImsApiUrl;
        public string ImsApiUrl
        {
            get { return _ImsApiUrl; }
            set { _ImsApiUrl = value; RaisePropertyChanged("ImsApiUrl"); }
        }
        private bool _TkmsSwitch;
        public bool TkmsSwitch
        {
            get { return _TkmsSwitch; }
            set { _TkmsSwitch = value; RaisePropertyChanged("TkmsSwitch"); }
        }
        /// <summary>
        /// TkmsApiUrl is kept as text whether or not TkmsSwitch is on.
        /// </summary>
        private string _TkmsApiUrl;
        public string TkmsApiUrl
        {
            get { return _TkmsApiUrl; }
            set { _TkmsApiUrl = value; RaisePropertyChanged("TkmsApiUrl"); }
        }
        private bool _TraceStatus;
        public bool TraceStatus
        {
            get { return _TraceStatus; }
            set { _TraceStatus = value; RaisePropertyChanged("TraceStatus"); }
        }
        /// <summary>
        /// SelectTrace is an int with no range and no link to TraceStatus enforced here.
        /// </summary>
        private int _SelectTrace;
        public int SelectTrace
        {
            get { return _SelectTrace; }
            set { _SelectTrace = value; RaisePropertyChanged("SelectTrace"); }
        }
        /// <summary>
        /// ClosingStatus and CloseTime are separate; enabling the flag sets no time.
        /// </summary>
        private bool _ClosingStatus;
        public bool ClosingStatus
        {
            get { return _ClosingStatus; }
            set { _ClosingStatus = value; RaisePropertyChanged("ClosingStatus"); }
        }
        private string _CloseTime;
        public string CloseTime
        {
            get { return _CloseTime; }
            set { _CloseTime = value; RaisePropertyChanged("CloseTime"); }
        }
        /// <summary>
        /// Starts as Visible like every Visibility here, so the button shows unless it is set to
        /// Hidden or Collapsed.
        /// </summary>
        private Visibility _ImportAndExportManagementButtonVisibility;
        public Visibility ImportAndExportManagementButtonVisibility
        {
            get { return _ImportAndExportManagementButtonVisibility; }
            set { _ImportAndExportManagementButtonVisibility = value; RaisePropertyChanged("ImportAndExportManagementButtonVisibility"); }
        }
        /// <summary>
        /// Text, not a flag or a list; any content is stored as set.
        /// </summary>
        private string _CanNotDeleteCompany;
        public string CanNotDeleteCompany
        {
            get { return _CanNotDeleteCompany; }
            set { _CanNotDeleteCompany = value; RaisePropertyChanged("CanNotDeleteCompany"); }
        }
        /// <summary>
        /// EmailOptionSwitch and EmailOptionTls are independent flags; Tls can stay true while the
        /// switch is off.
        /// </summary>
        private bool _EmailOptionSwitch;
        public bool EmailOptionSwitch
        {
            get { return _EmailOptionSwitch; }
            set { _EmailOptionSwitch = value; RaisePropertyChanged("EmailOptionSwitch"); }
        }
        private bool _EmailOptionTls;
        public bool EmailOptionTls
        {
            get { return _EmailOptionTls; }
            set { _EmailOptionTls = value; RaisePropertyChanged("EmailOptionTls"); }
        }
        /// <summary>
        /// BackupDays is an int separate from the BackupSetting object and from IsAutoBackup; none
        /// of them updates the others.
        /// </summary>
        private int _BackupDays;
        public int BackupDays
        {
            get { return _BackupDays; }
            set { _BackupDays = value; RaisePropertyChanged("BackupDays"); }
        }
        /// <summary>
        /// Starts as a new BackupSettingModel, so reading BackupSetting.BackupPath does not throw
        /// until null is assigned; changing BackupPath in place raises no notification because
        /// BackupSettingModel has plain auto-properties.
        /// </summary>
        private BackupSettingModel _BackupSetting = new BackupSettingModel();
        public BackupSettingModel BackupSetting
        {
            get { return _BackupSetting; }
            set { _BackupSetting = value; RaisePropertyChanged("BackupSetting"); }
        }
        /// <summary>
        /// Another export path stored unchecked, apart from ExportPath and the declare-system
        /// paths.
        /// </summary>
        private string _CountingPlatformExportPath;
        public string CountingPlatformExportPath
        {
            get { return _CountingPlatformExportPath; }
            set { _CountingPlatformExportPath = value; RaisePropertyChanged("CountingPlatformExportPath"); }
        }
        /// <summary>
        /// IsAutoBackup, IsAutoBlabber and IsAutoUpdate are separate flags starting false; none of
        /// them triggers any work from this model.
        /// </summary>
        private bool _IsAutoBackup;
        public bool IsAutoBackup
        {
            get { return _IsAutoBackup; }
            set { _IsAutoBackup = value; RaisePropertyChanged("IsAutoBackup"); }
        }
        private bool _IsAutoBlabber;
        public bool IsAutoBlabber
        {
            get { return _IsAutoBlabber; }
            set { _IsAutoBlabber = value; RaisePropertyChanged("IsAutoBlabber"); }
        }
        private bool _IsAutoUpdate;
        public bool IsAutoUpdate
        {
            get { return _IsAutoUpdate; }
            set { _IsAutoUpdate = value; RaisePropertyChanged("IsAutoUpdate"); }
        }
        private bool _IsBasedOnTax;
        public bool IsBasedOnTax
        {
            get { return _IsBasedOnTax; }
            set { _IsBasedOnTax = value; RaisePropertyChanged("IsBasedOnTax"); }
        }
        /// <summary>
        /// Named like a flag but typed as string, so a binding or caller must supply text.
        /// </summary>
        private string _IsDefaultDeclarationSlightly;
        public string IsDefaultDeclarationSlightly
        {
            get { return _IsDefaultDeclarationSlightly; }
            set { _IsDefaultDeclarationSlightly = value; RaisePropertyChanged("IsDefaultDeclarationSlightly"); }
        }
        private bool _IsInnerDeclare;
        public bool IsInnerDeclare
        {
            get { return _IsInnerDeclare; }
            set { _IsInnerDeclare = value; RaisePropertyChanged("IsInnerDeclare"); }
        }
        private bool _IsSubscribe;
        public bool IsSubscribe
        {
            get { return _IsSubscribe; }
            set { _IsSubscribe = value; RaisePropertyChanged("IsSubscribe"); }
        }
        private bool _IsUseCommonParam;
        public bool IsUseCommonParam
        {
            get { return _IsUseCommonParam; }
            set { _IsUseCommonParam = value; RaisePropertyChanged("IsUseCommonParam"); }
        }
        private bool _IsValidSJXY;
        public bool IsValidSJXY
        {
            get { return _IsValidSJXY; }
            set { _IsValidSJXY = value; RaisePropertyChanged("IsValidSJXY"); }
        }
        /// <summary>
        /// JbrbgId is kept as text; empty and null are both accepted.
        /// </summary>
        private string _JbrbgId;
        public string JbrbgId
        {
            get { return _JbrbgId; }
            set { _JbrbgId = value; RaisePropertyChanged("JbrbgId"); }
        }
        /// <summary>
        /// NoDeclareToBlabber and IsAutoBlabber are separate flags; nothing here keeps them from
        /// both being true.
        /// </summary>
        private bool _NoDeclareToBlabber;
        public bool NoDeclareToBlabber
        {
            get { return _NoDeclareToBlabber; }
            set { _NoDeclareToBlabber = value; RaisePropertyChanged("NoDeclareToBlabber"); }
        }
        /// <summary>
        /// Both are short, so values beyond -32768 to 32767 cannot be stored; any narrower rule for
        /// digit or mode is not enforced here.
        /// </summary>
        private short _OwjyConvertCarryDigit;
        public short OwjyConvertCarryDigit
        {
            get { return _OwjyConvertCarryDigit; }
            set { _OwjyConvertCarryDigit = value; RaisePropertyChanged("OwjyConvertCarryDigit"); }
        }
        private short _OwjyConvertCarryMode;
        public short OwjyConvertCarryMode
        {
            get { return _OwjyConvertCarryMode; }
            set { _OwjyConvertCarryMode = value; RaisePropertyChanged("OwjyConvertCarryMode"); }
        }
        // No view or option-file entry fills RequestTimeout and SummaryStatisticsDate; the save hands them to 008
        // DataOperate.Update (BaseData_SetOption), which calls ToString on each value, so they start as empty text.
        private string _RequestTimeout = string.Empty;
        public string RequestTimeout
        {
            get { return _RequestTimeout; }
            set { _RequestTimeout = value; RaisePropertyChanged("RequestTimeout"); }
        }
        /// <summary>
        /// SavePath, ServerExportPath and SharePath are three independent strings, each null until
        /// set.
        /// </summary>
        private string _SavePath;
        public string SavePath
        {
            get { return _SavePath; }
            set { _SavePath = value; RaisePropertyChanged("SavePath"); }
        }
        private string _ServerExportPath;
        public string ServerExportPath
        {
            get { return _ServerExportPath; }
            set { _ServerExportPath = value; RaisePropertyChanged("ServerExportPath"); }
        }
        private string _SharePath;
        public string SharePath
        {
            get { return _SharePath; }
            set { _SharePath = value; RaisePropertyChanged("SharePath"); }
        }
        /// <summary>
        /// Created up front like BackupSetting; setting StartupSetting.IsEnabled directly raises
        /// nothing, and only replacing the object raises StartupSetting.
        /// </summary>
        private StartupSettingModel _StartupSetting = new StartupSettingModel();
        public StartupSettingModel StartupSetting
        {
            get { return _StartupSetting; }
            set { _StartupSetting = value; RaisePropertyChanged("StartupSetting"); }
        }
        private string _SummaryStatisticsDate = string.Empty;
        public string SummaryStatisticsDate
        {
            get { return _SummaryStatisticsDate; }
            set { _SummaryStatisticsDate = value; RaisePropertyChanged("SummaryStatisticsDate"); }
        }
        /// <summary>
        /// UserCode is text held as set; it starts null.
        /// </summary>
        private string _UserCode;
        public string UserCode
        {
            get { return _UserCode; }
            set { _UserCode = value; RaisePropertyChanged("UserCode"); }
        }
        /// <summary>
        /// ErpVisibility and ErpAddress are not linked here; changing one leaves the other as it
        /// was.
        /// </summary>
        private Visibility _ErpVisibility;
        public Visibility ErpVisibility
        {
            get { return _ErpVisibility; }
            set { _ErpVisibility = value; RaisePropertyChanged("ErpVisibility"); }
        }
    }

    /// <summary>
    /// 常规设置：备份（备份路径）
    /// </summary>
    public class BackupSettingModel
    {
        /// <summary>
        /// Plain auto-property with no change notification; null until a path is assigned.
        /// </summary>
        public string BackupPath { get; set; }
    }

    /// <summary>
    /// 常规设置：开机启动
    /// </summary>
    public class StartupSettingModel
    {
        /// <summary>
        /// Plain auto-property defaulting to false, with no change notification.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
