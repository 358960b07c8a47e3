/*
 * Runs a declaration dialog: the view binds to the notifying properties and commands here, and the
 * main button validates input and settles the certificate step on the UI thread before handing the
 * filing to a background task. Setting DAsEntity first chooses the declaration type,
 * attached-information table and language key that later steps read. DataDeclarationExecute clears
 * earlier results, then calls DeclarationData and DeclarationDataCreatValue in that order and maps
 * the returned object array onto path, count and visibility properties. _IsDeclaring blocks
 * overlapping runs and is cleared through SetDeclarationResultState. The password, detail,
 * attached-information and folder commands act on the state a run leaves behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.ViewModel;
using Entities.YCSBEntities;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    public partial class DataDeclarationViewModel : ObservableObject
    {
        /// <summary>
        /// Business-logic object that does the filing: DataDeclarationExecute calls DeclarationData
        /// and then DeclarationDataCreatValue on it, and the certificate query and password update
        /// also go through it.
        /// </summary>
        private readonly DeclarationDataLogic _BizLogic;
        /// <summary>
        /// Used only after DeclarationData succeeds, to look up the code for DAsEntity and to count
        /// records that block the run.
        /// </summary>
        private readonly FlzlLogic flzlLogic;
        /// <summary>
        /// Password and certificate checks go through BizCheckCaPwd on this object, both inside a
        /// run and from the password dialog.
        /// </summary>
        public readonly PlatformProcessing _platformProcessing;
        /// <summary>
        /// 是否已经上传
        /// </summary>
        private bool _IsHaveUpLoad;

        /// <summary>
        /// 已上传信息
        /// </summary>
        private string _IsHaveUpLoadMsg;

        /// <summary>
        /// 数据实体
        /// </summary>
        private string _DAsEntity;

        /// <summary>
        /// 收寄件类型
        /// </summary>
        private SbType _SbTypeThis;

        /// <summary>
        /// slzl页面对应的枚举表值
        /// </summary>
        private CommonEnum.SlzlTableNameEnum _AttachedInformationTableEnum;

        /// <summary>
        /// 申报年份
        /// </summary>
        private string _YearOfDeclaration;

        /// <summary>
        /// 按钮显示文本
        /// </summary>
        private string _TableText;

        /// <summary>
        /// 收寄件ID
        /// </summary>
        public string SbId = string.Empty;

        /// <summary>
        /// 收寄件路径
        /// </summary>
        private string _SbPath;

        /// <summary>
        /// 申报结果按钮选中框
        /// </summary>
        private Visibility _BorderThicknessVisibility;

        /// <summary>
        /// 是否申报完成
        /// </summary>
        private bool _IsOpenFlySuccess;

        /// <summary>
        /// 申报路径
        /// </summary>
        private string _DeclarationPath;

        /// <summary>
        /// 是否申报失败
        /// </summary>
        private bool _IsOpenFlyFail;

        /// <summary>
        /// 失败原因
        /// </summary>
        private string _ErrorText;

        /// <summary>
        /// 失败原因详情框显示状态
        /// </summary>
        private Visibility _ErrowDetailVisibility;

        /// <summary>
        /// CA证书密码
        /// </summary>
        public string _ca_pwd;

        /// <summary>
        /// 是否需要添加加密信息
        /// </summary>
        public bool AddCrypt;

        /// <summary>
        /// 是否申报时添加加密信息
        /// </summary>
        private bool _IsOpenFlyAddCrypt;

        /// <summary>
        /// CA证书密码剩余可尝试次数
        /// </summary>
        private int _PwdRemainingTimes;

        /// <summary>
        /// 添加加密信息失败原因
        /// </summary>
        private string _AddCryptErrorText;

        /// <summary>
        /// CA证书密码
        /// </summary>
        private string _CaPwd;

        /// <summary>
        /// 是否正在申报
        /// </summary>
        private bool _IsDeclaring;

        /// <summary>
        /// 选择申报窗口显示框
        /// </summary>
        private Visibility _YCSBVisibility;

        /// <summary>
        /// 逐条申报窗口显示框
        /// </summary>
        private Visibility _ZXSBVisibility;

        /// <summary>
        /// 申报结果反馈框
        /// </summary>
        private Visibility _ResultPicVisibility;

        /// <summary>
        /// 筛选数据错误提示
        /// </summary>
        private string _ErrorTextCheck;

        /// <summary>
        /// 筛选数据统计
        /// </summary>
        private string _CountTextCheck;

        /// <summary>
        /// 需要申报数据的个数
        /// </summary>
        private int _DataCount;

        /// <summary>
        /// 是否根据选择的数据进行申报
        /// </summary>
        private bool _IsDeclarationBySelectedData;

        /// <summary>
        /// 选中数据的主键id的列表
        /// </summary>
        private List<string> _SelectDataIds;

        /// <summary>
        /// 选中数据的主键名称
        /// </summary>
        private string _PrimaryKeyName;

        /// <summary>
        /// 是否含有多种收寄件
        /// </summary>
        private bool _IsHaveNotOnlyOneSsym;

        /// <summary>
        /// 勾选到的收寄件
        /// </summary>
        private string _SelectSsym;

        /// <summary>
        /// 预览按钮的显示状态
        /// </summary>
        private Visibility _PdfPreviewVisibility;

        /// <summary>
        /// 预览文件目录
        /// </summary>
        private string _PdfFolderPath;

        /// <summary>
        /// 是否自动按顺序选择数据进行申报
        /// </summary>
        private bool _IsAutomaticSorting;

        /// <summary>
        /// 附注输入框的显示状态
        /// </summary>
        private Visibility _FlzlVisibility;

        /// <summary>
        /// 语言类别
        /// </summary>
        private string _LcId;

        /// <summary>
        /// 用于判断是否有自备备录的数据
        /// </summary>
        private bool _HasSelfBb;

        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of a command property builds a new RelayCommand, so the view gets a fresh
            // wrapper over the same handler every time it binds.
            get { return new RelayCommand<Window>(CancelCommandButtonClicked); }
        }

        /// <summary>
        /// 确认申报
        /// </summary>
        public ICommand DataDeclarationCommand
        {
            get { return new RelayCommand(DataDeclarationButtonClicked); }
        }

        /// <summary>
        /// 确认 CA证书密码
        /// </summary>
        public ICommand ConfirmCryptPwdCommand
        {
            get
            {
                return new RelayCommand<Window>(ConfirmCryptPwdButtonClicked);
            }
        }

        /// <summary>
        /// 打开申报目录
        /// </summary>
        public ICommand OpenDeclarationPathCommand
        {
            get { return new RelayCommand(OpenDeclarationPathButtonClicked); }
        }

        /// <summary>
        /// 申报窗口：确认选择
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                // Closes the hosting window by setting DialogResult to false; no other state of
                // the view model changes.
                return new RelayCommand<Window>((e) =>
                 {
                     e.DialogResult = false;
                 });
            }
        }

        /// <summary>
        /// 打开查看详情
        /// </summary>
        public ICommand DetailMouseClickCommands
        {
            get { return new RelayCommand(OpenDetailMouseClicks); }
        }

        /// <summary>
        /// 返回申报结果
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(BackDetailsMouseClicks); }
        }

        /// <summary>
        /// 查看申报结果详情
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand<Window>(ViewDetailsExecute);
            }
        }

        /// <summary>
        /// 预览报文
        /// </summary>
        public ICommand PdfPreviewCommand
        {
            get { return new RelayCommand(PdfPreviewMethod); }
        }

        /// <summary>
        /// 附注
        /// </summary>
        public ICommand FlzlCommand
        {
            get { return new RelayCommand(FlzlMethod); }
        }

        /// <summary>
        /// 是否已经上传
        /// </summary>
        public bool IsHaveUpLoad
        {
            // Plain field wrapper with no change notification; DataDeclarationExecute resets it to
            // true at the start of a run, and the non-certificate branch may set it to false.
            get { return _IsHaveUpLoad; }
            set { _IsHaveUpLoad = value; }
        }

        /// <summary>
        /// 已上传信息
        /// </summary>
        public string IsHaveUpLoadMsg
        {
            get { return _IsHaveUpLoadMsg; }
            set { _IsHaveUpLoadMsg = value; }
        }

        /// <summary>
        /// 数据实体
        /// </summary>
        public string DAsEntity
        {
            // Setting this runs CreatAttachedInforamtionTableEnum, so SbTypeThis, TableText,
            // AttachedInformationTableEnum and LcID follow whichever entity name is assigned.
            get { return _DAsEntity; }
            set
            {
                _DAsEntity = value;
                CreatAttachedInforamtionTableEnum();
            }
        }

        /// <summary>
        /// 收寄件类型
        /// </summary>
        public SbType SbTypeThis
        {
            get { return _SbTypeThis; }
            set { _SbTypeThis = value; }
        }

        /// <summary>
        /// slzl页面对应的枚举表值
        /// </summary>
        public CommonEnum.SlzlTableNameEnum AttachedInformationTableEnum
        {
            get { return _AttachedInformationTableEnum; }
            set { _AttachedInformationTableEnum = value; }
        }

        /// <summary>
        /// 申报年份
        /// </summary>
        public string YearOfDeclaration
        {
            get { return _YearOfDeclaration; }
            set
            {
                // Assigning a new period also hides the failure-detail panel, so an error from an
                // earlier run does not stay on screen.
                _YearOfDeclaration = value;
                ErrowDetailVisibility = Visibility.Collapsed;
                this.RaisePropertyChanged("YearOfDeclaration");
            }
        }

        /// <summary>
        /// 按钮显示文本
        /// </summary>
        public string TableText
        {
            get { return _TableText; }
            set
            {
                _TableText = value;
                this.RaisePropertyChanged("TableText");
            }
        }

        /// <summary>
        /// 收寄件路径
        /// </summary>
        public string SbPath
        {
            get { return _SbPath; }
            set { _SbPath = value; }
        }

        /// <summary>
        /// 申报结果按钮选中框
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return _BorderThicknessVisibility; }
            set
            {
                _BorderThicknessVisibility = value;
                this.RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        /// <summary>
        /// 是否申报完成
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return _IsOpenFlySuccess; }
            set
            {
                _IsOpenFlySuccess = value;
                this.RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// 申报路径
        /// </summary>
        public string DeclarationPath
        {
            get { return _DeclarationPath; }
            set
            {
                _DeclarationPath = value;
                this.RaisePropertyChanged("DeclarationPath");
            }
        }

        /// <summary>
        /// 是否申报失败
        /// </summary>
        public bool IsOpenFlyFail
        {
            get { return _IsOpenFlyFail; }
            set
            {
                _IsOpenFlyFail = value;
                this.RaisePropertyChanged("IsOpenFlyFail");
            }
        }

        /// <summary>
        /// 失败原因
        /// </summary>
        public string ErrorText
        {
            get { return _ErrorText; }
            set
            {
                _ErrorText = value;
                this.RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// 失败原因详情框显示状态
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return _ErrowDetailVisibility; }
            set
            {
                _ErrowDetailVisibility = value;
                this.RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        /// <summary>
        /// 是否申报时添加加密信息
        /// </summary>
        public bool IsOpenFlyAddCrypt
        {
            get { return _IsOpenFlyAddCrypt; }
            set
            {
                _IsOpenFlyAddCrypt = value;
                this.RaisePropertyChanged("IsOpenFlyAddCrypt");
            }
        }

        /// <summary>
        /// 添加加密信息失败原因
        /// </summary>
        public string AddCryptErrorText
        {
            get { return _AddCryptErrorText; }
            set
            {
                _AddCryptErrorText = value;
                this.RaisePropertyChanged("AddCryptErrorText");
            }
        }

        /// <summary>
        /// CA证书密码
        /// </summary>
        public string CaPwd
        {
            get { return _CaPwd; }
            set
            {
                _CaPwd = value;
                this.RaisePropertyChanged("CaPwd");
            }
        }

        /// <summary>
        /// 选择申报窗口显示框
        /// </summary>
        public Visibility YCSBVisibility
        {
            get { return _YCSBVisibility; }
            set
            {
                _YCSBVisibility = value;
                this.RaisePropertyChanged("YCSBVisibility");
            }
        }

        /// <summary>
        /// 逐条申报窗口显示框
        /// </summary>
        public Visibility ZXSBVisibility
        {
            get { return _ZXSBVisibility; }
            set
            {
                _ZXSBVisibility = value;
                this.RaisePropertyChanged("ZXSBVisibility");
            }
        }

        /// <summary>
        /// 申报结果反馈框
        /// </summary>
        public Visibility ResultPicVisibility
        {
            get { return _ResultPicVisibility; }
            set
            {
                _ResultPicVisibility = value;
                this.RaisePropertyChanged("ResultPicVisibility");
            }
        }

        /// <summary>
        /// 筛选数据错误提示
        /// </summary>
        public string ErrorTextCheck
        {
            get { return _ErrorTextCheck; }
            set
            {
                _ErrorTextCheck = value;
                this.RaisePropertyChanged("ErrorTextCheck");
            }
        }

        /// <summary>
        /// 筛选数据统计
        /// </summary>
        public string CountTextCheck
        {
            get { return _CountTextCheck; }
            set
            {
                _CountTextCheck = value;
                this.RaisePropertyChanged("CountTextCheck");
            }
        }

        /// <summary>
        /// 需要申报数据的个数
        /// </summary>
        public int DataCount
        {
            get { return _DataCount; }
            set
            {
                _DataCount = value;
                this.RaisePropertyChanged("DataCount");
            }
        }

        /// <summary>
        /// 是否根据选择的数据进行申报
        /// </summary>
        public bool IsDeclarationBySelectedData
        {
            get { return _IsDeclarationBySelectedData; }
            set
            {
                _IsDeclarationBySelectedData = value;
                // The texts shown depend on the mode and on the current selection: a null list
                // gives neither text, an empty list gives the prompt, and a list of three ids
                // gives the count text "3".
                if (value && SelectDataIds != null && SelectDataIds.Count == 0)
                {
                    ErrorTextCheck = "请选择数据";
                    CountTextCheck = string.Empty;
                }
                else if (value && SelectDataIds != null && SelectDataIds.Count > 0)
                {
                    CountTextCheck = string.Format("{0}", SelectDataIds.Count);
                    ErrorTextCheck = string.Empty;
                }
                else
                {
                    ErrorTextCheck = string.Empty;
                    CountTextCheck = string.Empty;
                }
                // The change event for this flag is raised after both texts are set, so the view
                // reads the new texts together with the new flag.
                this.RaisePropertyChanged("IsDeclarationBySelectedData");
            }
        }

        /// <summary>
        /// 选中数据的主键id的列表
        /// </summary>
        public List<string> SelectDataIds
        {
            get { return _SelectDataIds; }
            set
            {
                // The count text is refreshed only while selection mode is on and the list has
                // items; an empty or null list keeps whatever count text was there before.
                _SelectDataIds = value;
                if (_IsDeclarationBySelectedData && _SelectDataIds != null && _SelectDataIds.Count > 0)
                {
                    // The count is read through the property after the field is set, so it shows
                    // the length of the list just assigned.
                    CountTextCheck = string.Format("{0}", SelectDataIds.Count);
                }
            }
        }

        /// <summary>
        /// 选中数据的主键名称
        /// </summary>
        public string PrimaryKeyName
        {
            get { return _PrimaryKeyName; }
            set { _PrimaryKeyName = value; }
        }

        /// <summary>
        /// 是否含有多种收寄件
        /// </summary>
        public bool IsHaveNotOnlyOneSsym
        {
            get { return _IsHaveNotOnlyOneSsym; }
            set { _IsHaveNotOnlyOneSsym = value; }
        }

        /// <summary>
        /// 勾选到的收寄件
        /// </summary>
        public string SelectSsym
        {
            get { return _SelectSsym; }
            set { _SelectSsym = value; }
        }

        /// <summary>
        /// 预览按钮的显示状态
        /// </summary>
        public Visibility PdfPreviewVisibility
        {
            get { return _PdfPreviewVisibility; }
            set
            {
                _PdfPreviewVisibility = value;
                this.RaisePropertyChanged("PdfPreviewVisibility");
            }
        }

        /// <summary>
        /// 是否自动按顺序选择数据进行申报
        /// </summary>
        public bool IsAutomaticSorting
        {
            get { return _IsAutomaticSorting; }
            set
            {
                _IsAutomaticSorting = value;
                this.RaisePropertyChanged("IsAutomaticSorting");
            }
        }

        /// <summary>
        /// 附注输入框的显示状态
        /// </summary>
        public Visibility FlzlVisibility
        {
            get { return _FlzlVisibility; }
            set
            {
                _FlzlVisibility = value;
                this.RaisePropertyChanged("FlzlVisibility");
            }
        }

        /// <summary>
        /// 语言类别
        /// </summary>
        public string LcID
        {
            get { return _LcId; }
            set
            {
                // The value is stored without change notification;
                // CreatAttachedInforamtionTableEnum sets it through this property.
                _LcId = value;
            }
        }
        #region 数据声明
        /// <summary>
        /// 数据声明方法
        /// 检查加密信息后在后台执行申报
        /// </summary>
        private void DataDeclarationExecute()
        {
            // A second click while a background filing is still running is ignored; the flag is
            // set later in this method and cleared in SetDeclarationResultState.
            if (_IsDeclaring)
            {
                return;
            }
            // Clears the success, failure and upload-message state of the previous run before any
            // check can return, so a rejected attempt never shows the old outcome.
            ErrowDetailVisibility = Visibility.Collapsed;
            IsOpenFlyFail = false;
            IsOpenFlySuccess = false;
            ErrorText = "";
            IsHaveUpLoad = true;
            IsHaveUpLoadMsg = string.Empty;
            // In period mode the value must have at least six characters: a four-character value
            // such as "2024" is cleared through the property setter and nothing is filed, while a
            // six-character value goes on.
            if (!IsDeclarationBySelectedData && _YearOfDeclaration.Length < 6)
            {
                YearOfDeclaration = "";
                return;
            }
            // A selection that spans more than one period cannot be filed as one batch, so it
            // fails here with an error key, before anything is queried.
            if (IsDeclarationBySelectedData && _IsHaveNotOnlyOneSsym)
            {
                IsOpenFlyFail = true;
                ErrorText = "DataDeclarationViewModelError1";
                return;
            }
            _ca_pwd = "";
            // The certificate query runs only while this field still holds the value the
            // constructor assigned. After a run sets the field to empty or to a message, later
            // runs skip the query and keep the AddCrypt value already decided.
            if (_AddCryptErrorText == "数量")
            {
                AddCrypt = false;
                // Certificate is needed only when the first row of the first table has "GH" in its
                // CHARACTER column; a null set, no tables or no rows all leave AddCrypt false.
                DataSet dsCrypt = _BizLogic.GetCrypt_wzhqy();
                try
                {
                    if (dsCrypt != null && dsCrypt.Tables.Count > 0)
                    {
                        if (dsCrypt.Tables[0].Rows.Count > 0 && dsCrypt.Tables[0].Rows[0]["CHARACTER"].ToString() == "GH")
                        {
                            AddCrypt = true;
                        }
                    }
                }
                finally
                {
                    // The DataSet is disposed in finally, so it is released even if reading the
                    // row throws.
                    if (dsCrypt != null)
                    {
                        dsCrypt.Dispose();
                    }
                }
                if (AddCrypt)
                {
                    var errMsg = string.Empty;
                    // The same check runs in both branches with the flag inverted: false here
                    // because AddCrypt is true, and true in the else branch.
                    if (_platformProcessing.BizCheckCaPwd(!AddCrypt, ref errMsg))
                    {
                        _AddCryptErrorText = "";
                    }
                    else
                    {
                        // A message containing "错" opens the password prompt and ends the run
                        // there. The field keeps its initial value, so the next click repeats the
                        // certificate query after the user confirms a password.
                        if (errMsg.Contains("错"))
                        {
                            IsOpenFlyAddCrypt = true;
                            _IsDeclaring = false;
                            return;
                        }
                        // Any other failure message is kept and turns into the visible error in
                        // the AddCrypt block below.
                        _AddCryptErrorText = errMsg;
                    }
                }
                else
                {
                    _AddCryptErrorText = "";
                    var upLoadMsg = string.Empty;
                    if (!_platformProcessing.BizCheckCaPwd(!AddCrypt, ref upLoadMsg))
                    {
                        // A message containing "重复" is replaced by an error key before it is
                        // stored. The upload flags set below are passed on to DeclarationData
                        // instead of stopping the run.
                        if (upLoadMsg.Contains("重复"))
                        {
                            upLoadMsg = "DataDeclarationViewModelError16";
                        }
                        if (upLoadMsg.Length > 0)
                        {
                            IsHaveUpLoad = false;
                            IsHaveUpLoadMsg = upLoadMsg;
                        }
                    }
                }
            }
            if (AddCrypt)
            {
                // A stored message containing "报关单重复" is dropped whenever the login status is not
                // Online, so such a run goes on to filing.
                if (_AddCryptErrorText.Contains("报关单重复") && ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.Online)
                {
                    _AddCryptErrorText = "";
                }
                // Any remaining certificate message ends the run with the failure panel and detail
                // visible, showing that text as ErrorText.
                if (_AddCryptErrorText.Length > 0)
                {
                    ErrowDetailVisibility = Visibility.Visible;
                    IsOpenFlyFail = true;
                    ErrorText = _AddCryptErrorText;
                    _IsDeclaring = false;
                    return;
                }
            }
            else
            {
                // Without a certificate step the message is cleared, so a stale one cannot block a
                // later run that needs one.
                _AddCryptErrorText = "";
            }
            // From here on every path ends in SetDeclarationResultState, either inside the task or
            // in the fault continuation, which clears this flag again.
            _IsDeclaring = true;
            object[] declarationInfo = null;
            BorderThicknessVisibility = Visibility.Visible;
            string exportPath = new CommonXmlManager().GetExportPath();
            DateTime declarationTime = DateTime.Now;
            // Each run writes under the export path in its own folder, named by the start time as
            // a 14-digit yyyyMMddHHmmss string, with a trailing backslash on the path.
            string timeFolder = declarationTime.ToString("yyyyMMddHHmmss");
            _SbPath = Path.Combine(exportPath, timeFolder) + "\\";
            Task.Factory.StartNew(() =>
            {
                var errMsg = string.Empty;
                // The signing component is checked first on the background thread; if it is
                // unavailable, its message becomes the error and nothing is filed.
                if (!new DeclareSignaturePDF().CheckPdfCom(ref errMsg))
                {
                    ErrorText = errMsg;
                    SetDeclarationResultState(false);
                    return;
                }
                // A global setting for the PDF type is changed here, before filing, so other code
                // that reads it sees this run's type.
                GlobalSystemParam.PDF_TYPE = CommonEnum.YcsbYwlxEnum.YCSB001.ToString();
                var sbSelectedIds = new StringBuilder();
                string ssym = _YearOfDeclaration;
                if (_IsDeclarationBySelectedData)
                {
                    // Builds a quoted, comma-separated id list: ids a and b give ",'a','b'", and
                    // removing the first character leaves "'a','b'". With no ids the builder stays
                    // empty and nothing is removed.
                    _SelectDataIds.ForEach(str => sbSelectedIds.AppendFormat(",'{0}'", str));
                    DataCount = _SelectDataIds.Count;
                    if (sbSelectedIds.Length > 0)
                    {
                        sbSelectedIds.Remove(0, 1);
                    }
                    // In selection mode the period comes from the selected records instead of the
                    // period field.
                    ssym = _SelectSsym;
                }
                // The cast requires DeclarationData to return an object array or null. Null and a
                // one-element array are the two failure forms; any longer array lets the run go
                // on.
                declarationInfo = (object[])_BizLogic.DeclarationData(IsAutomaticSorting, SbTypeThis, ssym, _SbPath, AddCrypt, _ca_pwd, _PrimaryKeyName, sbSelectedIds.ToString(), _FlzlVisibility == Visibility.Visible, _LcId, IsHaveUpLoad, IsHaveUpLoadMsg);
                if (declarationInfo == null)
                {
                    ErrorText = "DataDeclarationViewModelError2";
                    SetDeclarationResultState(false);
                    return;
                }
                if (declarationInfo.Length == 1)
                {
                    // A one-element result carries its own error text, which is shown as it is.
                    ErrorText = declarationInfo[0].ToString();
                    SetDeclarationResultState(false);
                    return;
                }
                // When the attached-information panel is visible for this entity, its dialog is
                // opened on the UI thread before values are created. Invoke blocks this task until
                // the modal window closes, so the checks below see what the user entered.
                if (GlobalSystemParam.IsNeedFlzl && _FlzlVisibility == Visibility.Visible && GlobalSystemParam.FlzlTableNameDic.ContainsKey(GlobalSystemParam.YcsbTabName))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        FlzlCommand.Execute(null);
                    }), new object[0]);
                    string slzlCode = flzlLogic.FlzlGetSlzlCode(DAsEntity);
                    if (!string.IsNullOrEmpty(slzlCode))
                    {
                        // A positive count from this lookup, or a true result from the next one,
                        // stops the run with its own error key before DeclarationDataCreatValue is
                        // called.
                        if (flzlLogic.FlzlBbflagSelect(ssym, "", slzlCode, "") > 0)
                        {
                            IsOpenFlyFail = true;
                            ErrorText = "DataDeclarationViewModelError17";
                            SetDeclarationResultState(false);
                            return;
                        }
                        if (flzlLogic.FlzlIsHaveNoJqflag(ssym, "", slzlCode, ""))
                        {
                            IsOpenFlyFail = true;
                            ErrorText = "DataDeclarationViewModelError18";
                            SetDeclarationResultState(false);
                            return;
                        }
                    }
                }
                // The second step returns its own array. A true first element means failure,
                // element 4 is the record count, element 2 is a flag, elements 1 and 3 are the
                // result paths, 5 is the preview folder and 6 the id used for attached
                // information.
                declarationInfo = (object[])_BizLogic.DeclarationDataCreatValue();
                if (declarationInfo == null)
                {
                    ErrorText = "DataDeclarationViewModelError2";
                    SetDeclarationResultState(false);
                    return;
                }
                if ((bool)declarationInfo[0])
                {
                    ErrorText = "DataDeclarationViewModelError2";
                    SetDeclarationResultState(false);
                    return;
                }
                DataCount = (int)declarationInfo[4];
                // With WebApi the result picture and selection panel follow flag element 2. In
                // every other mode only the result picture is shown, whatever the flag says.
                if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebApi)
                {
                    if ((bool)declarationInfo[2])
                    {
                        ResultPicVisibility = Visibility.Visible;
                        YCSBVisibility = Visibility.Visible;
                    }
                    else
                    {
                        ResultPicVisibility = Visibility.Collapsed;
                        YCSBVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    ResultPicVisibility = Visibility.Visible;
                }
                _PdfFolderPath = (string)declarationInfo[5];
                // The preview button is shown only when the global preview setting is on and the
                // returned folder exists on disk.
                if (GlobalSystemParam.PDF_IsShowPreview && Directory.Exists(_PdfFolderPath))
                {
                    //显示预览按钮
                    PdfPreviewVisibility = Visibility.Visible;
                }
                else
                {
                    PdfPreviewVisibility = Visibility.Collapsed;
                }
                // This replaces the timestamped path built before the task, so Open Declaration
                // Path opens the folder the business logic reports.
                _SbPath = declarationInfo[1].ToString();
                DeclarationPath = declarationInfo[3].ToString();
                SetDeclarationResultState(true);
                // The success state is set before this block. When the panel was not shown earlier
                // and flag element 2 is true, the attached-information dialog opens now for the
                // returned id, and an empty or null id skips it.
                if (GlobalSystemParam.IsNeedFlzl && (bool)declarationInfo[2] && _FlzlVisibility != Visibility.Visible && GlobalSystemParam.FlzlTableNameDic.ContainsKey(GlobalSystemParam.YcsbTabName))
                {
                    SbId = declarationInfo[6] == null ? "" : declarationInfo[6].ToString();
                    if (!string.IsNullOrEmpty(SbId))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            FlzlCommand.Execute(null);
                        }), new object[0]);
                    }
                }
            }).ContinueWith(t =>
            {
                // The continuation runs only when the task throws; it logs the exception and shows
                // the generic error key, which also clears _IsDeclaring.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(t.Exception, "申报异常！");
                ErrorText = "DataDeclarationViewModelError2";
                SetDeclarationResultState(false);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataDeclarationViewModel()
        {
            // Each instance creates its own business-logic, attached-information and platform
            // helpers; nothing is shared between dialogs.
            _BizLogic = new DeclarationDataLogic();
            flzlLogic = new FlzlLogic();
            _platformProcessing = new PlatformProcessing();
            _IsHaveUpLoad = true;
            _IsHaveUpLoadMsg = string.Empty;
            _DAsEntity = string.Empty;
            _SbTypeThis = SbType.其他;
            _YearOfDeclaration = "";
            _SbPath = @"\被删除";
            _BorderThicknessVisibility = Visibility.Collapsed;
            _ErrowDetailVisibility = Visibility.Collapsed;
            _ca_pwd = string.Empty;
            // Overwritten by the certificate query of the first run, so this initial value is
            // never used for filing.
            AddCrypt = true;
            // Allowed wrong-password attempts: each wrong entry decrements this in
            // ConfirmCryptPwdButtonClicked. After six wrong entries it reaches -1 and further
            // confirms are refused.
            _PwdRemainingTimes = 5;
            // This initial value makes the first run perform the certificate query in
            // DataDeclarationExecute.
            _AddCryptErrorText = "数量";
            _CaPwd = "";
            _YCSBVisibility = Visibility.Collapsed;
            _ZXSBVisibility = Visibility.Collapsed;
            _ResultPicVisibility = Visibility.Collapsed;
            _PrimaryKeyName = string.Empty;
            _SelectSsym = string.Empty;
            _PdfPreviewVisibility = Visibility.Collapsed;
            _PdfFolderPath = string.Empty;
            // Automatic ordering is on by default and is passed to DeclarationData as its first
            // argument.
            _IsAutomaticSorting = true;
            _FlzlVisibility = Visibility.Collapsed;
            _LcId = string.Empty;
            // Passed to the attached-information window; only the Entity05 case sets it to false.
            _HasSelfBb = true;
        }
        #endregion
        #region 申报结果
        /// <summary>
        /// 按申报结果设置界面的显示状态
        /// </summary>
        /// <param name="success">是否申报成功</param>
        private void SetDeclarationResultState(bool success)
        {
            // Both outcomes hide the in-progress border and clear _IsDeclaring, so another run can
            // start. Only the failure branch shows the error-detail panel.
            switch (success)
            {
                case true:
                    {
                        IsOpenFlyFail = false;
                        BorderThicknessVisibility = Visibility.Collapsed;
                        // IsOpenFlyFail is lowered before IsOpenFlySuccess is raised, so the view
                        // never has both flags true at the same time.
                        IsOpenFlySuccess = true;
                    }
                    break;
                default:
                    {
                        BorderThicknessVisibility = Visibility.Collapsed;
                        ErrowDetailVisibility = Visibility.Visible;
                        IsOpenFlySuccess = false;
                        IsOpenFlyFail = true;
                    }
                    break;
            }
            _IsDeclaring = false;
        }
        #endregion
        /// <summary>
        /// 根据数据实体设置收寄件类型、附注表及语言类别
        /// </summary>
        private void CreatAttachedInforamtionTableEnum()
        {
            // Entity names come in A/B pairs that map alike. A name not listed leaves SbTypeThis
            // and the table enum as they were. Entity02, 08, 10 and 11 set no table enum, so any
            // earlier value stays.
            switch (_DAsEntity)
            {
                case "Entity01A":
                case "Entity01B":
                    SbTypeThis = SbType.集中申报清单;
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB003_Concentrate_Data;
                    break;
                case "Entity02A":
                case "Entity02B":
                    TableText = "返回查询结果";
                    SbTypeThis = SbType.入境者个人披露信息申报;
                    break;
                case "Entity03A":
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB007_baggage_Info;
                    SbTypeThis = SbType.行邮信息申报;
                    break;
                case "Entity04A":
                case "Entity04B":
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB004_Post_Detail_Info;
                    SbTypeThis = SbType.邮政企业分拨封发任务申报;
                    break;
                case "Entity05A":
                case "Entity05B":
                    TableText = "返回查询结果";
                    if (GlobalSystemParam.IsNeedFlzl)
                    {
                        // Only this case can show the attached-information input, and only when
                        // the global setting asks for it; it also turns off the self-entry flag
                        // passed to that window.
                        FlzlVisibility = Visibility.Visible;
                        _HasSelfBb = false;
                    }
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB001_General_Toward_Info;
                    SbTypeThis = SbType.一般进出口货物报关录入;
                    break;
                case "Entity06A":
                case "Entity06B":
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB002_Anti_Dumping_Info;
                    SbTypeThis = SbType.反倾销税申报;
                    break;
                case "Entity07A":
                case "Entity07B":
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB009_maintain_Info;
                    SbTypeThis = SbType.保理信息申报;
                    break;
                case "Entity08A":
                    TableText = "返回查询结果";
                    SbTypeThis = SbType.报关单录入;
                    break;
                case "Entity09A":
                case "Entity09B":
                    TableText = "返回查询结果";
                    AttachedInformationTableEnum = CommonEnum.SlzlTableNameEnum.YCSB006_Ecommerce_Info;
                    SbTypeThis = SbType.跨境电子商务商品申报;
                    break;
                case "Entity10A":
                case "Entity10B":
                    TableText = "返回查询结果";
                    SbTypeThis = SbType.展示信息申报;
                    break;
                case "Entity11A":
                case "Entity11B":
                    TableText = "返回查询结果";
                    SbTypeThis = SbType.物流企业联网申报;
                    break;
            }
            // LcID is taken from another name in the language enum that shares this type's value.
            // If type T maps to value v and name U also maps to v, LcID becomes U, the first such
            // match in enumeration order. If T has no entry, or nothing else shares v, LcID keeps
            // its previous value.
            var slist = CommonFunctions.GetEnumItemValue(typeof(CommonEnum.YcsbYwlxLCIDEnum));
            if (!slist.ContainsKey(SbTypeThis.ToString()))
            {
                return;
            }
            var value = slist[SbTypeThis.ToString()];
            var sameLcIds = slist.Where(item => item.Value == value && item.Key != SbTypeThis.ToString());
            if (sameLcIds.Any())
            {
                LcID = sameLcIds.First().Key;
            }
        }

        #region 取消
        /// <summary>
        /// 关闭窗口并删除预览文件目录
        /// </summary>
        /// <param name="window"></param>
        private void CancelCommandButtonClicked(Window window)
        {
            try
            {
                // The dialog result is set before the preview folder is deleted recursively. Any
                // exception from either step is swallowed, so cancel never raises an error.
                window.DialogResult = false;
                if (Directory.Exists(_PdfFolderPath))
                {
                    Directory.Delete(_PdfFolderPath, true);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 查询筛选申报
        /// <summary>
        /// 查询筛选申报
        /// </summary>
        private void DataDeclarationButtonClicked()
        {
            // In selection mode a null or empty selection returns before any panel changes; the
            // setter of IsDeclarationBySelectedData has already put up the prompt text.
            if (IsDeclarationBySelectedData)
            {
                if (SelectDataIds == null || SelectDataIds.Count <= 0)
                {
                    return;
                }
            }
            // WebApi mode shows the selection panel and every other mode the step-by-step panel;
            // exactly one of the two is visible when the run starts.
            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebApi)
            {
                YCSBVisibility = Visibility.Visible;
                ZXSBVisibility = Visibility.Collapsed;
            }
            else
            {
                ZXSBVisibility = Visibility.Visible;
                YCSBVisibility = Visibility.Collapsed;
            }
            DataDeclarationExecute();
        }
        #endregion

        #region 确认证书密码
        /// <summary>
        /// 确认CA证书密码
        /// </summary>
        /// <param name="window"></param>
        private void ConfirmCryptPwdButtonClicked(Window window)
        {
            // Once the counter has gone below zero, every later confirm only shows the lockout key
            // and never checks the password.
            if (_PwdRemainingTimes < 0)
            {
                AddCryptErrorText = "DataDeclarationViewModelError30";
                return;
            }
            AddCryptErrorText = "";
            // An empty password is rejected without using up an attempt.
            if (string.IsNullOrEmpty(CaPwd))
            {
                AddCryptErrorText = "DataDeclarationViewModelError29";
                return;
            }
            // The field itself is passed by ref, so the call writes its message straight into
            // _AddCryptErrorText without a change notification. The next check and
            // DataDeclarationExecute read that field.
            if (_platformProcessing.BizCheckCaPwd(false, ref _AddCryptErrorText))
            {
                _AddCryptErrorText = "";
                // On success the entered password is saved and the prompt closes; the cleared
                // message lets the next run skip the certificate query and go ahead with AddCrypt
                // still true.
                _BizLogic.UpdateCaPwd(CaPwd);
                IsOpenFlyAddCrypt = false;
            }
            else
            {
                // Only a message containing "错" costs an attempt and keeps the prompt open.
                if (_AddCryptErrorText.Contains("错"))
                {
                    --_PwdRemainingTimes;
                    AddCryptErrorText = string.Format("DataDeclarationViewModelError28", _PwdRemainingTimes);
                    return;
                }
                // Any other failure still saves the password and closes the prompt. The message
                // stays in the field and stops the next run in DataDeclarationExecute until the
                // field is cleared.
                _BizLogic.UpdateCaPwd(CaPwd);
                IsOpenFlyAddCrypt = false;
            }
        }
        #endregion

        #region 打开申报目录
        /// <summary>
        /// 打开申报目录
        /// </summary>
        private void OpenDeclarationPathButtonClicked()
        {
            // Before a successful run this is the timestamped path built at start or the
            // constructor's initial value; after one it is the path the business logic returned.
            // The shell opens it only if the directory exists.
            if (!string.IsNullOrEmpty(_SbPath) && Directory.Exists(_SbPath))
            {
                Process.Start(_SbPath);
            }
        }
        #endregion

        #region 申报结果详情操作

        /// <summary>
        /// 打开详情
        /// </summary>
        private void OpenDetailMouseClicks()
        {
            // These two handlers only switch IsOpenFlyFail, moving the view between the failure
            // detail and the result summary.
            IsOpenFlyFail = true;
        }

        /// <summary>
        /// 返回详情
        /// </summary>
        private void BackDetailsMouseClicks()
        {
            IsOpenFlyFail = false;
        }

        /// <summary>
        /// 查看申报详情
        /// </summary>
        /// <param name="window"></param>
        private void ViewDetailsExecute(Window window)
        {
            // General goods entry and customs-form entry open the detailed result view; every
            // other type opens the summary view. Both get the "DataDeclaration" source tag and the
            // current period.
            string switchKey = "DeclarationResult";
            if (SbTypeThis == SbType.一般进出口货物报关录入 || SbTypeThis == SbType.报关单录入)
            {
                switchKey = "DeclarationResultDetail";
            }
            string[] switchParams = new string[2];
            switchParams[0] = "DataDeclaration";
            switchParams[1] = _YearOfDeclaration;
            CertificationCollectingViewModel.instance.OpenApplication("报文预览", () => WindowSwitcher.Do(switchKey, switchParams));
            // The window is closed with DialogResult false only after OpenApplication has been
            // called with the switch action.
            window.DialogResult = false;
        }
        #endregion

        #region 附注
        /// <summary>
        /// 选择附注方法
        /// </summary>
        private void FlzlMethod()
        {
            try
            {
                // With no period set, nothing opens; the dialog can appear only after a period has
                // been entered.
                if (!string.IsNullOrEmpty(YearOfDeclaration))
                {
                    ElraDor.WPFCommonWindow.AttachedInformationWindow _attachedInformationWindow;
                    _attachedInformationWindow = new ElraDor.WPFCommonWindow.AttachedInformationWindow();
                    // The active window becomes the owner; if no window is active, FirstOrDefault
                    // yields null and the dialog opens without an owner.
                    _attachedInformationWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    ((ElraDor.ViewModel.AttachedInformationViewModel)_attachedInformationWindow.DataContext).Index = 5;
                    ((ElraDor.ViewModel.AttachedInformationViewModel)_attachedInformationWindow.DataContext).tableEnum = AttachedInformationTableEnum;
                    ((ElraDor.ViewModel.AttachedInformationViewModel)_attachedInformationWindow.DataContext).IsHaveSelfZl = _HasSelfBb;
                    // The record passed to InitCheck carries only the language key and period;
                    // batch, id and GUID are empty strings, and SbId is passed separately.
                    var _YcsblshInfo = new YcsblshInfo();
                    _YcsblshInfo.lcID = LcID;
                    _YcsblshInfo.sb_ym = YearOfDeclaration;
                    _YcsblshInfo.sb_pc = "";
                    _YcsblshInfo.zssb_id = "";
                    _YcsblshInfo.GUID = "";
                    ((ElraDor.ViewModel.AttachedInformationViewModel)_attachedInformationWindow.DataContext).InitCheck(YearOfDeclaration, "", SbId, _YcsblshInfo);
                    // ShowDialog blocks until the window closes, which is why the background task
                    // waits when this runs through Dispatcher.Invoke.
                    _attachedInformationWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Errors from building or showing the window are logged and not rethrown, so a
                // failure here never ends a declaration run.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "打开附注页面异常！");
            }
        }
        #endregion

        #region 采集界面传入 (set by the collection screen before the window opens)
        /// <summary>采集界面的数据类型名</summary>
        public string ViewTypeName { get; set; }
        /// <summary>按所选数据申报 (the title shows the selection)</summary>
        public bool IsQueryTitle { get; set; }
        /// <summary>所选数据含多个报关单号</summary>
        public bool IsQueryName { get; set; }
        /// <summary>所选的第一条数据</summary>
        public CertificationEntities.IDataInfo SelectedDataInfo { get; set; }
        /// <summary>报关单号 of the first selected record</summary>
        public string DeclarationNo { get; set; }
        /// <summary>查询关键字</summary>
        public string QueryKeyword { get; set; }
        /// <summary>从采集界面打开</summary>
        public bool IsFromCollecting { get; set; }
        #endregion

        /// <summary>预览报文: the run's preview folder opened in the shell</summary>
        private void PdfPreviewMethod()
        {
            // The folder comes from element 5 of the last successful run and starts empty, so
            // before any run nothing opens; cancel deletes it afterwards.
            if (Directory.Exists(_PdfFolderPath))
            {
                Process.Start(_PdfFolderPath);
            }
        }
    }
}
