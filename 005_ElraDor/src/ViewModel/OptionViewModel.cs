/*
 * Holds the state behind an options screen: settings objects for customs, rates, certificates,
 * document matching, detail collection and general settings, plus sub-view-models for guide
 * billing, risk control, user management and FTCS. It also holds Visibility flags for the settings
 * panels. Each bindable property stores its value in a private backing field and then calls
 * RaisePropertyChanged with its own name, so a bound view re-reads it. Most panel flags start
 * Collapsed, so a panel appears only after code sets its flag. Static members hold one value that
 * every instance of the class shares.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using System;
using System.Windows;
using Action = System.Action;

namespace ElraDor.ViewModel
{
    public partial class OptionViewModel : ObservableObject
    {
        /// <summary>
        /// Readonly, so it can only be assigned in a field initializer or constructor and stays
        /// fixed for the life of the instance.
        /// </summary>
        private readonly PlatformProcessing _platformProcessing;

        /// <summary>
        /// Has no access modifier, so it is private; it backs GeneralSettingsModel.
        /// </summary>
        GeneralSettingsOptionModel _generalSettingsModel;
        private readonly DataOperationFunctions _dataOperationFunctions;
        /// <summary>
        /// 报关单打印盖章C SYSPath
        /// </summary>
        public string DeclareSysPathWatermark
        {
            get { return _declareSysPathWatermark; }
            // The setter assigns and then notifies unconditionally, so even assigning the same
            // value again raises a change event and refreshes bound controls.
            set
            {
                _declareSysPathWatermark = value;
                // The literal must match the property name exactly; if the property is renamed and
                // this string is not, bound controls stop refreshing.
                RaisePropertyChanged("DeclareSysPathWatermark");
            }
        }

        /// <summary>
        /// 常规设置对象
        /// </summary>
        public GeneralSettingsOptionModel GeneralSettingsModel
        {
            get { return _generalSettingsModel; }
            set
            {
                // Replacing the object notifies only about the GeneralSettingsModel reference
                // itself; edits to members of the current object reach the view only if that model
                // raises its own notifications.
                _generalSettingsModel = value;
                RaisePropertyChanged("GeneralSettingsModel");
            }
        }
        /// <summary>
        /// Public and static, so one value is shared across the process and any code can overwrite
        /// it; it is null until something assigns it.
        /// </summary>
        public static OptionViewModel instance = null;
        /// <summary>
        /// 海关设置对象
        /// </summary>
        public CustomsOptionXmlModel CustomsModel
        {
            get { return _customsModel; }
            set
            {
                // Writes only _customsModel; _customsOption, a field of the same type, is left as
                // it was.
                _customsModel = value;
                RaisePropertyChanged("CustomsModel");
            }
        }
        /// <summary>
        /// 汇率设置对象 
        /// </summary>
        public RateOptionModel RateModel
        {
            get { return _rateModel; }
            set
            {
                _rateModel = value;
                RaisePropertyChanged("RateModel");
            }
        }
        /// <summary>
        /// 证书设置对象
        /// </summary>
        public CertificationOptionXmlModel CertificationModel
        {
            get { return _CertificationModel; }
            set
            {
                _CertificationModel = value;
                RaisePropertyChanged("CertificationModel");
            }
        }
        /// <summary>
        /// 单证查询设置对象
        /// </summary>
        public MatchingDocumentsOptionModel MatchingDocumentsModel
        {
            get { return _MatchingDocumentsModel; }
            set
            {
                _MatchingDocumentsModel = value;
                RaisePropertyChanged("MatchingDocumentsModel");
            }
        }
        /// <summary>
        /// 明细归集设置对象
        /// </summary>
        public DetailCollectionOptionModel DetailCollectionModel
        {
            get { return _DetailCollectionModel; }
            set
            {
                _DetailCollectionModel = value;
                RaisePropertyChanged("DetailCollectionModel");
            }
        }
        /// <summary>
        /// 预录入单证view对象
        /// </summary>
        public GuideBillingSettingsViewModel GuideBillingSettingsViewModels
        {
            // The property name is plural while its backing field is _GuideBillingViewModels; the
            // notification string follows the property name, which is what bindings look up.
            get { return _GuideBillingViewModels; }
            set
            {
                _GuideBillingViewModels = value;
                RaisePropertyChanged("GuideBillingSettingsViewModels");
            }
        }
        /// <summary>
        /// 风控设置设置viewmodel
        /// </summary>
        public RiskControlSettingsViewModel RiskControlSettingsViewModels
        {
            get { return _RiskControlSettingsViewModels; }
            set
            {
                _RiskControlSettingsViewModels = value;
                RaisePropertyChanged("RiskControlSettingsViewModels");
            }
        }
        /// <summary>
        /// 用户管理
        /// </summary>
        public UserManagerViewModel UserManagerViewModels
        {
            // The backing field is spelled _usermanger; the notification string uses the property
            // name.
            get { return _usermanger; }
            set
            {
                _usermanger = value;
                RaisePropertyChanged("UserManagerViewModels");
            }
        }

        /// <summary>
        /// The property has the same name as its type; C# picks the type or the property from
        /// context, so inside the class a bare FTCSSettingsViewModel can mean either.
        /// </summary>
        public FTCSSettingsViewModel FTCSSettingsViewModel
        {
            get { return _FTCSSettingsViewModel; }
            set
            {
                _FTCSSettingsViewModel = value;
                RaisePropertyChanged("FTCSSettingsViewModel");
            }
        }

        /// <summary>
        /// 菜单列表选择索引
        /// </summary>
        public int ListSelectIndex
        {
            // The backing field has no initializer, so the index is 0 until it is set.
            get { return _listSelectIndex; }
            set
            {
                _listSelectIndex = value;
                RaisePropertyChanged("ListSelectIndex");
            }
        }
        /// <summary>
        /// 海关使用备案编码界面可视性
        /// </summary>
        public Visibility HhcbVisibility
        {
            // Starts Collapsed through its field initializer, like the other panel flags.
            get { return _hhcbVisibility; }
            set
            {
                _hhcbVisibility = value;
                RaisePropertyChanged("HhcbVisibility");
            }
        }
        /// <summary>
        /// 海关使用企业申报商品税号/原产地证EMS备案编码界面可视性
        /// </summary>
        public Visibility HlsxVisibility
        {
            get { return _hlsxVisibility; }
            set
            {
                _hlsxVisibility = value;
                RaisePropertyChanged("HlsxVisibility");
            }
        }
        /// <summary>
        /// 单证查询设置界面可视性
        /// </summary>
        public Visibility MatchingDocumentsVisibility
        {
            get { return _matchingDocumentsVisibility; }
            set
            {
                _matchingDocumentsVisibility = value;
                RaisePropertyChanged("MatchingDocumentsVisibility");
            }
        }
        /// <summary>
        /// 进出口参数界面可视性
        /// </summary>
        public Visibility JYVisibily
        {
            // The property name is spelled JYVisibily, and the notification literal repeats that
            // spelling; both must change together.
            get { return _JYVisibily; }
            set
            {
                _JYVisibily = value;
                RaisePropertyChanged("JYVisibily");
            }
        }
        /// <summary>
        /// 企业证书设置界面可视性
        /// </summary>
        public Visibility CertificationSettingsVisibility
        {
            get { return _certificateVisibility; }
            set
            {
                _certificateVisibility = value;
                RaisePropertyChanged("CertificationSettingsVisibility");
            }
        }
        /// <summary>
        /// 明细归集设置界面可视性
        /// </summary>
        public Visibility DeatialsSettingsVisibility
        {
            get { return _deatialsVisibility; }
            set
            {
                _deatialsVisibility = value;
                RaisePropertyChanged("DeatialsSettingsVisibility");
            }
        }
        /// <summary>
        /// 海关参数界面可视性
        /// </summary>
        public Visibility CustomSettingsVisibility
        {
            get { return _customVisibility; }
            set
            {
                _customVisibility = value;
                RaisePropertyChanged("CustomSettingsVisibility");
            }
        }
        public string Sbljts
        {
            // Null until assigned, because its backing string has no initializer.
            get { return _sbljts; }
            set
            {
                _sbljts = value;
                RaisePropertyChanged("Sbljts");
            }
        }
        /// <summary>
        /// 加密设置界面可视性
        /// </summary>
        public Visibility PasswordVisibility
        {
            get { return _passwordVisibility; }
            set
            {
                _passwordVisibility = value;
                RaisePropertyChanged("PasswordVisibility");
            }
        }
        /// <summary>
        /// 是否第一次启动程序
        /// 如是第一次启动则需要提示用户先进行相关设置并保存
        /// </summary>
        public bool IsFirstStart
        {
            // False until assigned, since the backing bool has no initializer.
            get { return _isFirstStart; }
            set
            {
                _isFirstStart = value;
                RaisePropertyChanged("IsFirstStart");
            }
        }


        /// <summary>
        /// 订舱配置界面可视性
        /// </summary>
        public Visibility GuideBillingSettingsVisibility
        {
            get { return _guideBillingSettingsVisibility; }
            set
            {
                _guideBillingSettingsVisibility = value;
                RaisePropertyChanged("GuideBillingSettingsVisibility");
            }
        }

        /// <summary>
        /// 风控设置界面可视性
        /// </summary>
        public Visibility RiskControlSettingsVisibility
        {
            get { return _riskControlSettingsVisibility; }
            set
            {
                _riskControlSettingsVisibility = value;
                RaisePropertyChanged("RiskControlSettingsVisibility");
            }
        }

        /// <summary>
        /// Nullable, so null is a legal value and is passed on to bindings like any other.
        /// </summary>
        public OptionMenu? SelectedOptionMenu
        {
            get { return _optionMenu; }
            set
            {
                _optionMenu = value;
                RaisePropertyChanged("SelectedOptionMenu");
            }
        }
        public Visibility UserManagerVisibility
        {
            get { return _userManagerVisibility; }
            set
            {
                _userManagerVisibility = value;
                RaisePropertyChanged("UserManagerVisibility");
            }
        }
        public Visibility CompanyManagerVisibility
        {
            get { return _companyManagerVisibility; }
            set
            {
                _companyManagerVisibility = value;
                RaisePropertyChanged("CompanyManagerVisibility");
            }
        }

        public Visibility FTCSSettingsVisibility
        {
            get { return _FTCSSettingsVisibility; }
            set
            {
                _FTCSSettingsVisibility = value;
                RaisePropertyChanged("FTCSSettingsVisibility");
            }
        }
        /// <summary>
        /// 等待图片
        /// </summary>
        public Visibility WaitImgVisibility
        {
            // Its backing field has no initializer, so it starts at default(Visibility), which is
            // Visible. This differs from the Collapsed panel flags; the image shows until code
            // sets it to Collapsed or Hidden.
            get { return _waitImgVisibility; }
            set
            {
                _waitImgVisibility = value;
                RaisePropertyChanged("WaitImgVisibility");
            }
        }
        #region 邮件服务器配置相关
        /// <summary>
        /// These auto-properties raise no change notification. A binding reads them when it is set
        /// up, and later assignments from code do not update the view.
        /// </summary>
        public string emailAddress { get; set; }
        public string emailServerName { get; set; }
        public string emailUserName { get; set; }
        public string emailPassword { get; set; }

        /// <summary>
        /// A second group of four with the same shape as the one above; each property holds its own
        /// value, independent of its counterpart.
        /// </summary>
        public string proEmailAddress { get; set; }
        public string proEmailServerName { get; set; }
        public string proEmailUserName { get; set; }
        public string proEmailPassword { get; set; }
        #endregion

        /// <summary>
        /// Static readonly, so a single instance is created with the class and shared by every
        /// OptionViewModel.
        /// </summary>
        private static readonly OptionXmlCommon _XmlOperater = new OptionXmlCommon();
        private readonly CommonXmlManager _commonXmlOperate;
        /// <summary>
        /// A separate readonly reference from _optionsDataOperate, which gets its own new
        /// DataOperate per instance.
        /// </summary>
        private readonly DataOperate _dataOperate;
        private string _declareSysPathWatermark;
        private CustomsOptionXmlModel _customsModel;
        private RateOptionModel _rateModel;
        private CertificationOptionXmlModel _CertificationModel;
        private MatchingDocumentsOptionModel _MatchingDocumentsModel;
        private DetailCollectionOptionModel _DetailCollectionModel;
        private GuideBillingSettingsViewModel _GuideBillingViewModels;
        private RiskControlSettingsViewModel _RiskControlSettingsViewModels;
        private int _listSelectIndex;
        /// <summary>
        /// Collapsed initial values keep each settings panel hidden until code makes it visible.
        /// </summary>
        private Visibility _hhcbVisibility = Visibility.Collapsed;
        private Visibility _hlsxVisibility = Visibility.Collapsed;
        private Visibility _matchingDocumentsVisibility = Visibility.Collapsed;
        private Visibility _JYVisibily = Visibility.Collapsed;
        private Visibility _certificateVisibility = Visibility.Collapsed;
        private Visibility _deatialsVisibility = Visibility.Collapsed;
        private Visibility _customVisibility = Visibility.Collapsed;
        private string _sbljts;
        private Visibility _passwordVisibility = Visibility.Collapsed;
        private bool _isFirstStart;
        private bool _optionFlag;
        private string _optionText;
        private Visibility _guideBillingSettingsVisibility = Visibility.Collapsed;
        private Visibility _riskControlSettingsVisibility = Visibility.Collapsed;
        /// <summary>
        /// Null by default, which is what SelectedOptionMenu returns before its first assignment.
        /// </summary>
        private OptionMenu? _optionMenu;
        private Visibility _userManagerVisibility = Visibility.Collapsed;
        private Visibility _companyManagerVisibility = Visibility.Collapsed;
        private UserManagerViewModel _usermanger;
        private FTCSSettingsViewModel _FTCSSettingsViewModel;
        private Visibility _FTCSSettingsVisibility = Visibility.Collapsed;
        private Visibility _waitImgVisibility;

        /// <summary>
        /// The settings the save writes back (SaveAllOption, in SaveOptionXml's slot order); they
        /// are the objects the screen shows (SettingInitialize).
        /// </summary>
        private GeneralSettingsOptionModel _generalSettings;
        /// <summary>
        /// Kept apart from _customsModel even though both have the same type; assigning one leaves
        /// the other unchanged.
        /// </summary>
        private CustomsOptionXmlModel _customsOption;
        private CertificationOptionXmlModel _certificationOption;
        private MatchingDocumentsOptionModel _matchingDocumentsOption;
        private DetailCollectionOptionModel _detailCollectionOption;
        private RiskControlSettingsViewModel _riskControlSettings;
        private GuideBillingSettingsViewModel _guideBillingSettings;
        /// <summary>
        /// Each view model instance creates its own DataOperate here, distinct from the one held in
        /// _dataOperate.
        /// </summary>
        private readonly DataOperate _optionsDataOperate = new DataOperate();
        /// <summary>
        /// Static but not readonly and without an initializer, so it is null until assigned. Once
        /// assigned, the value is shared by all instances, separately from _XmlOperater.
        /// </summary>
        private static OptionXmlCommon _optionXmlCommon;
        /// <summary>
        /// 所选申报系统数据库的版本（LoadApplication）
        /// </summary>
        private string _declareSystemDbVersion;
        /// <summary>
        /// 是否复制申报插件（Versionsvergleich 给出，UpdPlatformVersionFile 使用）
        /// </summary>
        private bool _copyDeclarePlugin;

        /// <summary>
        /// Each static Action holds a single delegate shared by every instance, so assigning it
        /// from one instance replaces it for all. All four start null, so invoking one before
        /// assignment without a null check throws NullReferenceException.
        /// </summary>
        private static Action _dataOperationAction;
        private static Action _matchingScopeModeAction;
        private static Action _pvModeAction;
        private static Action _goodsNameAction;
    }
}
