/*
 * Holds the state and commands behind a WPF window that loads one feedback record, shows its
 * feedback text and status, and offers a type dictionary to choose from. Each bindable property
 * stores a backing field and raises a change notification on every set, even when the value is
 * unchanged. The constructor fills DzTypeDic. The caller must set TheYzqFkTypeEnum before calling
 * InitUI and LoadData, because both read it: InitUI uses it to switch IsTS and the unit label, and
 * LoadData passes its enum name to fetch the record.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;

using System.Data;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using OnlineDeclarationAppAppBizLogic;
using System.Threading;
using Entities.YCSBEntities;
using ZaltaVik.Model;
using ETRIMP_Common;
using System.Timers;
using Microsoft.Win32;
using System.Web;
using System.Windows.Controls;




namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region  变量设计区

        /// <summary>
        /// 处理接品前置机数据
        /// </summary>
        private readonly PlatformProcessing _PlatProc = new PlatformProcessing();

        /// <summary>
        /// The logic object LoadData hands to GetYzqRecord when it fetches the current record.
        /// </summary>
        private readonly YZQFeedbackLogic _yzqFeedbackLogic = new YZQFeedbackLogic();

        /// <summary>
        /// 生成校验详细信息类
        /// </summary>
        private IntelligentBussinessInformationCheckScore
            IntelligentBussinessInformationCheckScoreManage = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// 证明自动化反馈信息
        /// </summary>
        private FeedBackClassLibrary libraryFeedBack = new FeedBackClassLibrary();

        /// <summary>
        /// 生成校验数据集合
        /// </summary>
        private IntelligentReportDataCheckLogic IntelligentReportDataCheckManage = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// Setting this always raises a notification, including when the new text equals the old
        /// one.
        /// </summary>
        public string QueryText
        {
            get
            {
                return _queryText;
            }

            set
            {
                _queryText = value;
                this.RaisePropertyChanged(() => this.QueryText);
            }
        }
        /// <summary>
        /// The starting text is read from GlobelClass once, when the view model is created, so
        /// later changes to that value do not reach this instance.
        /// </summary>
        private string _queryText = GlobelClass.QueryTextWidthTestGWService;



        public string SbYm
        {
            get
            {
                return _sbYm;
            }

            set
            {
                _sbYm = value;
                this.RaisePropertyChanged(() => this.SbYm);
            }
        }
        private string _sbYm = "";


        /// <summary>
        /// 承运舱单类型集合
        /// </summary>
        public Dictionary<string, string> DzTypeDic
        {
            get
            {
                return dzTypeDic;
            }

            set
            {
                dzTypeDic = value;
                this.RaisePropertyChanged(() => this.DzTypeDic);
            }
        }
        /// <summary>
        /// SetDzTypeDic replaces this whole dictionary through the property, which notifies the
        /// view. Adding or removing entries in place would not notify, because Dictionary raises no
        /// change events.
        /// </summary>
        private Dictionary<string, string> dzTypeDic = new Dictionary<string, string>();

        /// <summary>
        /// 舱单批文种类
        /// </summary>
        public KeyValuePair<string, string> DzTypeSelectedItem
        {
            get
            {
                return dzTypeSelectedItem;
            }

            set
            {
                dzTypeSelectedItem = value;
                this.RaisePropertyChanged(() => this.DzTypeSelectedItem);
            }
        }
        /// <summary>
        /// A default KeyValuePair of two strings has a null Key and a null Value until the view
        /// assigns a selection.
        /// </summary>
        private KeyValuePair<string, string> dzTypeSelectedItem = new KeyValuePair<string, string>();

        /// <summary>
        /// 进度条
        /// </summary>
        public bool IsRefresh
        {
            get
            {
                return _isRefresh;
            }
            set
            {
                _isRefresh = value;
                this.RaisePropertyChanged(() => this.IsRefresh);
            }
        }
        private bool _isRefresh = false;

        /// <summary>
        /// 反馈信息
        /// </summary>
        public string FkxxText
        {
            get
            {
                return _fkxxText;
            }

            set
            {
                _fkxxText = value;
                this.RaisePropertyChanged(() => this.FkxxText);
            }
        }
        private string _fkxxText = String.Empty;

        /// <summary>
        /// 证明材料状态
        /// </summary>
        public string ZtText
        {
            get
            {
                return _ztText;
            }

            set
            {
                _ztText = value;
                this.RaisePropertyChanged(() => this.ZtText);
            }
        }
        private string _ztText = String.Empty;

        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged(() => this.ProgressBarVisibility);
            }
        }
        /// <summary>
        /// Hidden keeps the bar's layout space while it is invisible. Collapsed, used for
        /// WzskfDataVisibility, gives that space up.
        /// </summary>
        private Visibility _progressBarVisibility = Visibility.Hidden;

        public Visibility ZtVisibility
        {
            get
            {
                return _ztVisibility;
            }
            set
            {
                _ztVisibility = value;
                this.RaisePropertyChanged(() => this.ZtVisibility);
            }
        }
        private Visibility _ztVisibility = Visibility.Hidden;

        /// <summary>
        /// 是否自动退出界面
        /// </summary>
        public bool IsOk
        {
            get
            {
                return _isOk;
            }
            set
            {
                _isOk = value;
                this.RaisePropertyChanged(() => this.IsOk);
            }
        }
        private bool _isOk = true;

        /// <summary>
        /// 是否本地申报（料品）
        /// </summary>
        public bool IsTS
        {
            get
            {
                return _isTS;
            }

            set
            {
                _isTS = value;
                this.RaisePropertyChanged(() => this.IsTS);
            }
        }
        /// <summary>
        /// Starts as true. InitUI overwrites it from TheYzqFkTypeEnum.
        /// </summary>
        private bool _isTS = true;

        public string LocalSbym
        {
            get
            {
                return _localSbym;
            }

            set
            {
                _localSbym = value;
                this.RaisePropertyChanged(() => this.LocalSbym);
            }
        }
        /// <summary>
        /// LoadData sets this only when the record mark matches, and never clears it, so a value
        /// from an earlier load stays when a later record does not match.
        /// </summary>
        private string _localSbym = string.Empty;

        /// <summary>
        /// 是否加载下载
        /// </summary>
        public bool IsDownLoading
        {
            get
            {
                return _isDownLoading;
            }

            set
            {
                _isDownLoading = value;
                this.RaisePropertyChanged(() => this.IsDownLoading);
            }
        }
        private bool _isDownLoading = false;

        /// <summary>
        /// 消息通知
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                this.RaisePropertyChanged(() => this.Message);
            }
        }
        private string _message = GlobelClass.MessageWidthTestGWService;


        /// <summary>
        /// Unlike the other properties, the backing field is declared before its property. Setting
        /// it still raises a notification.
        /// </summary>
        private bool _isDownLoadFinish = false;
        public bool IsDownLoadFinish
        {
            get
            {
                return _isDownLoadFinish;
            }

            set
            {
                _isDownLoadFinish = value;
                this.RaisePropertyChanged(() => this.IsDownLoadFinish);
            }
        }




        /// <summary>
        /// 反馈信息绑定
        /// </summary>
        public ObservableCollection<CertificationFeedBackEnties> FkDataTableText
        {
            get
            {
                return _fkDataTableText;
            }

            set
            {
                _fkDataTableText = value;
                this.RaisePropertyChanged(() => this.FkDataTableText);
            }
        }
        /// <summary>
        /// Items added to or removed from this collection notify the view through
        /// ObservableCollection. Assigning a new collection notifies through the setter.
        /// </summary>
        private ObservableCollection<CertificationFeedBackEnties> _fkDataTableText = new ObservableCollection<CertificationFeedBackEnties>();

        /// <summary>
        /// 反馈信息绑定
        /// </summary>
        public ObservableCollection<CertificationFeedBackDataColumn> ListShowHZ
        {
            get
            {
                return _listShowHZ;
            }

            set
            {
                _listShowHZ = value;
                this.RaisePropertyChanged(() => this.ListShowHZ);
            }
        }
        private ObservableCollection<CertificationFeedBackDataColumn> _listShowHZ = new ObservableCollection<CertificationFeedBackDataColumn>();

        /// <summary>
        /// 企业海关代码
        /// </summary>
        public string QyhgCodeText
        {
            get
            {
                return _qyhgCodeText;
            }

            set
            {
                _qyhgCodeText = value;
                this.RaisePropertyChanged(() => this.QyhgCodeText);
            }
        }
        private string _qyhgCodeText = "";
        /// <summary>
        /// 申报单位
        /// </summary>
        public string SbymText
        {
            get
            {
                return _sbymText;
            }

            set
            {
                _sbymText = value;
                this.RaisePropertyChanged(() => this.SbymText);
            }
        }
        /// <summary>
        /// Starts with the same label that InitUI assigns for the RYCHZQ type, so for other types
        /// the label stays at this default.
        /// </summary>
        private string _sbymText = "申报单位";

        /// <summary>
        /// 物资数据界面显示
        /// </summary>
        public Visibility WzskfDataVisibility
        {
            get
            {
                return _wzskfDataVisibility;
            }

            set
            {
                _wzskfDataVisibility = value;
                this.RaisePropertyChanged(() => this.WzskfDataVisibility);
            }
        }
        private Visibility _wzskfDataVisibility = Visibility.Collapsed;






        #endregion

        #region  成员
        private string _recordCode;
        private string _tempText = "";
        /// <summary>
        /// A plain public field with no notification. It must be set before InitUI or LoadData
        /// runs, because both read it.
        /// </summary>
        public CommonEnum.YZQFKTypeEnum TheYzqFkTypeEnum;

        public bool IsHavingNow;
        /// <summary>
        /// The counter starts at 20.
        /// </summary>
        private int _countDown = 20;
        private System.Timers.Timer _timer;
        private bool _timerFlag;

        /// <summary>
        /// Evaluated once when the field initializers run. Changing the system type afterwards does
        /// not update this flag.
        /// </summary>
        private bool _isJdcn = ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.JDCN ?
            true : false;
        /// <summary>
        /// The title text is chosen once, at construction, from the same system-type check as
        /// _isJdcn.
        /// </summary>
        private string _dataTitle = ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.JDCN ?
            "进出境舱单数据" : "进出口矿产品运力预案";

        private string _dataText = string.Empty;
        private string _localFolder = string.Empty;
        private string _basePath = string.Empty;
        private string _dzFileName = string.Empty;
        private decimal _amount;
        private string _sbdwCode = string.Empty;
        private string _customsCode = "";
        private string _tempPath = "";

        /// <summary>
        /// A single DataSet and a single dictionary are created per instance and kept for its whole
        /// lifetime.
        /// </summary>
        private DataSet _declareDataSet = new DataSet();
        private Dictionary<string, ETRIMP_BusinessLogic.Declare> _declareDic = new Dictionary<string, ETRIMP_BusinessLogic.Declare>();

        /// <summary>
        /// Fixed-size arrays of 3 and 7 slots, all null until they are filled.
        /// </summary>
        private object[] _queryParams = new object[3];
        private object[] _saveParams = new object[7];

        private bool _isFirstLoad = true;

        public string FilePath = "";
        public string SBPath = "";


        #endregion

        #region  界面初始化


        #region  构造函数

        /// <summary>
        /// Field initializers, including _isJdcn and _dataTitle, run before this body. DzTypeDic is
        /// therefore already populated by the time a view binds to it.
        /// </summary>
        public WinYZQFKViewModel()
        {
            SetDzTypeDic();
        }
        #endregion

        #region  命令

        /// <summary>
        /// Each read of this property builds a new RelayCommand. The command parameter is expected
        /// to be the Window.
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand<Window>(p => { Query(p); });
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand<Window>(p => { CloseWindow(p); });
            }
        }

        /// <summary>
        /// 申报
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>(p => { DoDeclare(p); });
            }
        }



        #endregion

        /// <summary>
        /// 界面初始化
        /// </summary>
        public void InitUI()
        {
            // The enum is copied into a local once, so both branches test the same value.
            CommonEnum.YZQFKTypeEnum YZQFKType = this.TheYzqFkTypeEnum;

            // Every type except RYCHZQ sets IsTS to true. RYCHZQ sets it to false and also resets
            // the unit label.
            if (YZQFKType != CommonEnum.YZQFKTypeEnum.RYCHZQ)
            {
                this.IsTS = true;
            }
            else
            {
                this.IsTS = false;
                SbymText = "申报单位";
            }
        }

        /// <summary>
        /// 加载申报数据
        /// </summary>  
        public void LoadData()
        {
            // The record is looked up by the enum's name, for example the text "RYCHZQ" for that
            // member.
            YZQRecordInfo YZQRecord = GetYzqRecord(_yzqFeedbackLogic, TheYzqFkTypeEnum.ToString());

            // When no record is found, the method returns without clearing anything, so FkxxText,
            // ZtText and LocalSbym keep their previous values.
            if (YZQRecord == null)
            {
                return;
            }

            // _recordCode is assigned before the mark is checked. It is therefore updated even
            // when the method returns early because the mark is null.
            _recordCode = GetRecordCode(YZQRecord);

            string recordMark = GetRecordMark(YZQRecord);

            // A null mark also skips the feedback and status updates below.
            if (recordMark == null)
            {
                return;
            }

            // LocalSbym is filled only when the record mark matches resource string 744.
            if (TextMatches(recordMark, GetResourceString(744)))
            {
                LocalSbym = GetRecordLocalSbym(YZQRecord);
            }

            // The feedback text and the status are set after the mark check, and regardless of
            // whether the mark matched.
            FkxxText = GetRecordFeedback(YZQRecord);

            ZtText = GetRecordState(YZQRecord);
        }

        public void SetDzTypeDic()
        {
            // A fresh dictionary is built from the items of the YcsbDzType enum on each call.
            Dictionary<string, string> dzTypes = ETRIMP_Common.CommonFunctions.GetEnumItemValue(typeof(ETRIMP_Common.CommonEnum.YcsbDzType));

            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.JDCN)
            {
                // For the JDCN system type, the entry keyed by resource string 750 is removed.
                // Dictionary.Remove returns false rather than throwing when that key is absent.
                dzTypes.Remove(GetResourceString(750));
            }

            // The dictionary is assigned through the property, so the view is notified of the new
            // collection.
            DzTypeDic = dzTypes;
        }

        #endregion

        #region  下载，读取

        /// <summary>
        /// These are plain public fields, so changes to them raise no notification.
        /// </summary>
        public int ytskCount = 0;
        public int ckbainfoCount;
        public bool errflag = true;

        private Window _window;

        private DataSet _downloadDataSet;

        /// <summary>
        /// A private pass-through over _downloadDataSet. It raises no change notification when set.
        /// </summary>
        private DataSet DownloadDataSet
        {
            get
            {
                return _downloadDataSet;
            }
            set
            {
                _downloadDataSet = value;
            }
        }

        #endregion
    }
}
