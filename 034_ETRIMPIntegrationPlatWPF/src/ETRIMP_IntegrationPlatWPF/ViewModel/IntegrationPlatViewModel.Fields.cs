/*
 * Holds the bindable state of the main window's view model. Each backing field is exposed through
 * a property whose setter stores the value and then raises a change notification by name, which is
 * how the WPF view learns to re-read it. Most properties are Visibility values that show or hide
 * menu items, buttons and panels. Others carry text, counts, the selected tab, company details and
 * the child view models hosted in content regions. The ICommand properties at the end hand the
 * view RelayCommand wrappers around handler methods of the same class, and several of them cache
 * the handler delegate in a field on first read.
 */
using DetailEntities.SC;
using Entities;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// Writing one of these fields directly skips the change notification, so the bound view
        /// keeps showing the old value. Assign through the matching property instead.
        /// </summary>
        private string _slwkVersion;
        /// <summary>
        /// Visibility fields start at the enum's default, Visibility.Visible (value 0). Every menu,
        /// button or panel bound to one of them is therefore shown until something sets it to
        /// Collapsed or Hidden.
        /// </summary>
        private Visibility _ltTextShow;
        private string _textDeclarationYoYears;
        /// <summary>
        /// Typed as object, so no type check happens on assignment. Whatever instance is stored,
        /// including null, is what the bound content receives.
        /// </summary>
        private object _loginViewModel;
        /// <summary>
        /// Child view models stored in these ObservableObject fields are what the bound content
        /// regions display. Swapping the reference through the property switches the page shown.
        /// </summary>
        private ObservableObject _childFrame;
        private Visibility _lot;
        private Visibility _customsDeclarationVisibily;
        private Visibility _invoiceDocumentVisibily;
        private Visibility _matchingDocumentVisibily;
        private Visibility _detailsDocumentVisibily;
        private Visibility _certificationDocumentVisibily;
        private Visibility _shfkVisibility;
        private Visibility _qtsbVisibility;
        private Visibility _onlineDeclarationVisibility;
        private Visibility _onlineDeclarationJQQDVisibility;
        private Visibility _processingImportedMaterialsVisibility;
        private ObservableObject _quickDeclarationChild;
        private string _cancelOrDeclare;
        private Visibility _framVisibility;
        /// <summary>
        /// A plain double with no clamping. Whatever range the bound progress display expects must
        /// be kept by the code that assigns it.
        /// </summary>
        private double _progressBarTag;
        private int _markScore;
        private string _markContent;
        private object _evenMoreItemsSourece;
        /// <summary>
        /// Holds a MainState object from the Model namespace. Only replacing the whole object is
        /// announced here.
        /// </summary>
        private MainState _mainstate;
        private int _tabSelectedIndex;
        private int _numDoubtfulPoint;
        private ObservableObject _auditingFeedbackChild;
        /// <summary>
        /// _feedBackDataSelectItem and _information both hold shyd_fk records but are separate
        /// references. Setting one leaves the other unchanged.
        /// </summary>
        private shyd_fk _feedBackDataSelectItem;
        private shyd_fk _information;
        private string _currRunEnvirment;
        private Visibility _riskVisibility;
        private Visibility _foreignServiceVisibility;
        private Visibility _qyxxNsrdjNoVisibility;
        private Visibility _cloudBackUpVisibility;
        private string _cpname;
        private string _cpcode;
        private khda_info _khda;
        private Visibility _updateCmcodeVisibility;
        private Visibility _overdueBgdRemindVisibility;
        private int _overdueBgdCount;
        /// <summary>
        /// Nullable, so the message count can be absent. Null is kept distinct from 0 and passes to
        /// the view as null.
        /// </summary>
        private int? _msgCount;
        private string _copyRight;
        private Visibility _wizardVisibility;
        private Visibility _btnFeedbackVisibility;
        private Visibility _contactUSVisibility;
        private Visibility _kfrxVisibility;
        /// <summary>
        /// Null until CloudBackupCommand is first read. After that it holds the single Action
        /// wrapping CloudBackup, which every later RelayCommand from that getter reuses.
        /// </summary>
        private Action CloudBackupAction;

        /// <summary>
        /// 设置网站版本
        /// </summary>
        public string SlwkVersion
        {
            get
            {
                return _slwkVersion;
            }
            set
            {
                // Every assignment raises PropertyChanged, even when the new value equals the old
                // one, so bound elements refresh on each set.
                _slwkVersion = value;
                // The string passed here must match the property name exactly, because the binding
                // engine compares it against the bound path. Renaming the property without
                // changing this string leaves the view stale.
                RaisePropertyChanged("SlwkVersion");
            }
        }

        /// <summary>
        /// 设置当前已存草稿菜单的显示
        /// </summary>
        public Visibility LtTextShow
        {
            get
            {
                return _ltTextShow;
            }
            set
            {
                _ltTextShow = value;
                RaisePropertyChanged("LtTextShow");
            }
        }

        /// <summary>
        /// 修改流程-->申报界面作为参数传递申报类型
        /// </summary>

        public string TextDeclarationYoYears
        {
            get
            {
                return _textDeclarationYoYears;
            }
            set
            {
                // Stored as given. Null or empty text is accepted and reaches the view unchanged.
                _textDeclarationYoYears = value;
                RaisePropertyChanged("TextDeclarationYoYears");
            }
        }

        /// <summary>
        /// 主界面登录窗口
        /// </summary>
        public object LoginViewModel
        {
            get
            {
                return _loginViewModel;
            }
            set
            {
                _loginViewModel = value;
                RaisePropertyChanged("LoginViewModel");
            }
        }

        /// <summary>
        /// 修改流程界面---子页面
        /// </summary>
        public ObservableObject ChildFrame
        {
            get
            {
                return _childFrame;
            }
            set
            {
                // This setter only swaps the reference and notifies. Nothing here releases or
                // unhooks the previous child view model.
                _childFrame = value;
                RaisePropertyChanged("ChildFrame");
            }
        }

        /// <summary>
        /// 导入锦系统数据显示与否
        /// </summary>
        public Visibility Lot
        {
            get
            {
                return _lot;
            }
            set
            {
                // Controlled independently of the other document Visibility flags. Hiding one of
                // them does not affect this one.
                _lot = value;
                RaisePropertyChanged("Lot");
            }
        }

        /// <summary>
        /// 报关电子委托书
        /// </summary>
        public Visibility CustomsDeclarationVisibily
        {
            get
            {
                return _customsDeclarationVisibily;
            }
            set
            {
                _customsDeclarationVisibily = value;
                RaisePropertyChanged("CustomsDeclarationVisibily");
            }
        }

        /// <summary>
        /// 发票电子单据显示与否
        /// </summary>
        public Visibility InvoiceDocumentVisibily
        {
            get
            {
                return _invoiceDocumentVisibily;
            }
            set
            {
                _invoiceDocumentVisibily = value;
                RaisePropertyChanged("InvoiceDocumentVisibily");
            }
        }

        /// <summary>
        /// 核注清单、收发货清单、加工成品单耗申报表电子单据显示与否
        /// </summary>
        public Visibility MatchingDocumentVisibily
        {
            get
            {
                return _matchingDocumentVisibily;
            }
            set
            {
                _matchingDocumentVisibily = value;
                RaisePropertyChanged("MatchingDocumentVisibily");
            }
        }

        /// <summary>
        /// 报关单、备案清单 电子单据显示与否
        /// </summary>
        public Visibility DetailsDocumentVisibily
        {
            get
            {
                return _detailsDocumentVisibily;
            }
            set
            {
                _detailsDocumentVisibily = value;
                RaisePropertyChanged("DetailsDocumentVisibily");
            }
        }

        /// <summary>
        /// 原产地证书、贸促会证书、原产地证明书 电子单据显示与否
        /// </summary>
        public Visibility CertificationDocumentVisibily
        {
            get
            {
                return _certificationDocumentVisibily;
            }
            set
            {
                _certificationDocumentVisibily = value;
                RaisePropertyChanged("CertificationDocumentVisibily");
            }
        }

        /// <summary>
        /// 备案信息菜单隐藏
        /// </summary>
        public Visibility SHFKVisibility
        {
            get
            {
                return _shfkVisibility;
            }
            set
            {
                _shfkVisibility = value;
                RaisePropertyChanged("SHFKVisibility");
            }
        }

        /// <summary>
        /// 清单核注菜单隐藏
        /// </summary>
        public Visibility QTSBVisibility
        {
            get
            {
                return _qtsbVisibility;
            }
            set
            {
                _qtsbVisibility = value;
                RaisePropertyChanged("QTSBVisibility");
            }
        }

        /// <summary>
        /// 在线申报
        /// </summary>
        public Visibility OnlineDeclarationVisibility
        {
            get
            {
                return _onlineDeclarationVisibility;
            }
            set
            {
                _onlineDeclarationVisibility = value;
                RaisePropertyChanged("OnlineDeclarationVisibility");
            }
        }

        /// <summary>
        /// 简单申报
        /// </summary>
        public Visibility OnlineDeclarationJQQDVisibility
        {
            get
            {
                return _onlineDeclarationJQQDVisibility;
            }
            set
            {
                _onlineDeclarationJQQDVisibility = value;
                RaisePropertyChanged("OnlineDeclarationJQQDVisibility");
            }
        }


        /// <summary>
        /// 单证制作
        /// </summary>
        public Visibility ProcessingImportedMaterialsVisibility
        {
            get
            {
                return _processingImportedMaterialsVisibility;
            }
            set
            {
                _processingImportedMaterialsVisibility = value;
                RaisePropertyChanged("ProcessingImportedMaterialsVisibility");
            }
        }

        /// <summary>
        /// 简单申报界面
        /// </summary>
        public ObservableObject QuickDeclarationChild
        {
            get
            {
                return _quickDeclarationChild;
            }
            set
            {
                // Same pattern as ChildFrame, but a separate slot, so the quick declaration page
                // and the change-flow page can hold different children at the same time.
                _quickDeclarationChild = value;
                RaisePropertyChanged("QuickDeclarationChild");
            }
        }

        /// <summary>
        /// 简单申报按钮文本显示
        /// </summary>
        public string CancelOrDeclare
        {
            get
            {
                return _cancelOrDeclare;
            }
            set
            {
                // Holds the button caption itself. The text shown is whatever string the handlers
                // place here, and the swap between the two captions happens wherever this is
                // assigned.
                _cancelOrDeclare = value;
                RaisePropertyChanged("CancelOrDeclare");
            }
        }

        /// <summary>
        /// 备案信息界面显示与否
        /// </summary>
        public Visibility FramVisibility
        {
            get
            {
                return _framVisibility;
            }
            set
            {
                // Independent of SHFKVisibility: hiding the menu entry does not hide this panel,
                // and the reverse is also true.
                _framVisibility = value;
                RaisePropertyChanged("FramVisibility");
            }
        }

        /// <summary>
        /// 进度条数据
        /// </summary>
        public double ProgressBarTag
        {
            get
            {
                return _progressBarTag;
            }
            set
            {
                _progressBarTag = value;
                // Each progress update raises its own notification, so frequent assignments push a
                // refresh to the view every time.
                RaisePropertyChanged("ProgressBarTag");
            }
        }

        /// <summary>
        /// 用户评分
        /// </summary>
        public int MarkScore
        {
            get
            {
                return _markScore;
            }
            set
            {
                // No range check is made. Any int, including negative values or 0, is stored and
                // shown.
                _markScore = value;
                RaisePropertyChanged("MarkScore");
            }
        }

        /// <summary>
        /// Free text paired with MarkScore. The two are set independently, and each raises its own
        /// notification.
        /// </summary>
        public string MarkContent
        {
            get
            {
                return _markContent;
            }
            set
            {
                _markContent = value;
                RaisePropertyChanged("MarkContent");
            }
        }

        /// <summary>
        /// Read-only, and it returns the shared MessageViewModel.instance rather than a field of
        /// this class. Every IntegrationPlatViewModel therefore exposes the same message view
        /// model, and no change notification is raised for it here.
        /// </summary>
        public MessageViewModel MsgViewModel
        {
            get
            {
                return MessageViewModel.instance;
            }
        }

        /// <summary>
        /// Typed as object, so any collection or value can serve as the item source. No type check
        /// is made on assignment.
        /// </summary>
        public object  EvenMoreItemsSourece
        {
            get
            {
                return _evenMoreItemsSourece;
            }
            set
            {
                _evenMoreItemsSourece = value;
                RaisePropertyChanged("EvenMoreItemsSourece");
            }
        }

        public MainState Mainstate
        {
            get
            {
                return _mainstate;
            }
            // Changes to MainState's own members reach the view only if MainState raises them
            // itself. This setter announces only the replacement of the object.
            set
            {
                _mainstate = value;
                RaisePropertyChanged("Mainstate");
            }
        }

        /// <summary>
        /// 记录当前选择的index
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return _tabSelectedIndex;
            }
            set
            {
                // Any int is accepted, including -1 or an index past the last tab. Nothing here
                // checks the range.
                _tabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// 记录点位数
        /// </summary>
        public int NumDoubtfulPoint
        {
            get
            {
                return _numDoubtfulPoint;
            }
            set
            {
                // Stored without validation, so a negative count is accepted and displayed as is.
                _numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 发送报文获取的反馈信息列表数据
        /// </summary>
        public ObservableCollection<shyd_fk> shfkList
        {
            get
            {
                // Backed by _currentObject rather than a field named after the property. Anything
                // else that writes _currentObject changes this list too.
                return _currentObject;
            }
            set
            {
                // Only replacing the whole collection passes through here. Adding or removing
                // items is reported by ObservableCollection's own CollectionChanged event instead.
                _currentObject = value;
                // The notification name is the lower-case shfkList, matching the property as
                // declared.
                RaisePropertyChanged("shfkList");
            }
        }

        public ObservableObject AuditingFeedbackChild
        {
            get
            {
                return _auditingFeedbackChild;
            }
            set
            {
                _auditingFeedbackChild = value;
                RaisePropertyChanged("AuditingFeedbackChild");
            }
        }

        /// <summary>
        /// 反馈信息列表显示值映射字典（Key为 后台数据库中的值，Value为最终显示值）
        /// </summary>
        public Dictionary<string, string> FKColumns
        {
            get
            {
                // Backed by _currFKColumns and returned directly, so callers share and can modify
                // the same dictionary instance.
                return _currFKColumns;
            }
            set
            {
                // Unlike the other setters, this one raises no notification. Bindings that already
                // read FKColumns keep the old dictionary after it is replaced.
                _currFKColumns = value;
            }
        }

        /// <summary>
        /// 反馈信息详情显示界面的数据源
        /// </summary>
        public shyd_fk FeedBackDataSelectItem
        {
            get
            {
                return _feedBackDataSelectItem;
            }
            set
            {
                // Holding the same shyd_fk instance that is also in shfkList lets edits made
                // through one reference show through the other. Nothing here copies the record.
                _feedBackDataSelectItem = value;
                RaisePropertyChanged("FeedBackDataSelectItem");
            }
        }

        /// <summary>
        /// 反馈消息详情
        /// </summary>
        public shyd_fk Information
        {
            get
            {
                return _information;
            }
            set
            {
                _information = value;
                RaisePropertyChanged("Information");
            }
        }

        /// <summary>
        /// 当前运行环境
        /// </summary>
        public string CurrRunEnvirment
        {
            get
            {
                return _currRunEnvirment;
            }
            set
            {
                // Kept as a plain string with no check against a fixed set of values. Comparisons
                // elsewhere depend on the exact text stored.
                _currRunEnvirment = value;
                RaisePropertyChanged("CurrRunEnvirment");
            }
        }

        /// <summary>
        /// 合规检测结果界面按钮隐藏
        /// </summary>
        public Visibility RiskVisibility
        {
            get
            {
                return _riskVisibility;
            }
            set
            {
                _riskVisibility = value;
                RaisePropertyChanged("RiskVisibility");
            }
        }

        /// <summary>
        /// 境外发货人界面按钮隐藏
        /// </summary>
        public Visibility ForeignServiceVisibility
        {
            get
            {
                return _foreignServiceVisibility;
            }
            set
            {
                _foreignServiceVisibility = value;
                RaisePropertyChanged("ForeignServiceVisibility");
            }
        }

        /// <summary>
        /// 我的云账户界面按钮隐藏
        /// </summary>
        public Visibility QyxxNsrdj_noVisibility
        {
            get
            {
                return _qyxxNsrdjNoVisibility;
            }
            set
            {
                // The field name has no underscore, but the notification below uses the property's
                // name, QyxxNsrdj_noVisibility. That property name is the one bindings must use.
                _qyxxNsrdjNoVisibility = value;
                RaisePropertyChanged("QyxxNsrdj_noVisibility");
            }
        }
        /// <summary>
        /// 云备份界面按钮隐藏
        /// </summary>
        public Visibility CloudBackUpVisibility
        {
            get
            {
                return _cloudBackUpVisibility;
            }
            set
            {
                _cloudBackUpVisibility = value;
                RaisePropertyChanged("CloudBackUpVisibility");
            }
        }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string Cpname
        {
            get
            {
                return _cpname;
            }
            set
            {
                // Company name, company code and khda are independent properties. Setting one does
                // not update the others.
                _cpname = value;
                RaisePropertyChanged("Cpname");
            }
        }
        /// <summary>
        /// 企业代码
        /// </summary>
        public string Cpcode
        {
            get
            {
                return _cpcode;
            }
            set
            {
                _cpcode = value;
                RaisePropertyChanged("Cpcode");
            }
        }

        public khda_info khda
        {
            get
            {
                return _khda;
            }
            set
            {
                // Exposed under the lower-case name khda, which is also the string the
                // notification uses.
                _khda = value;
                RaisePropertyChanged("khda");
            }
        }

        /// <summary>
        /// 更新企业菜单按钮隐藏
        /// </summary>
        public Visibility UpdateCmcodeVisibility
        {
            get
            {
                return _updateCmcodeVisibility;
            }
            set
            {
                _updateCmcodeVisibility = value;
                RaisePropertyChanged("UpdateCmcodeVisibility");
            }
        }

        /// <summary>
        /// 归并长短期备案过期提醒数据显隐
        /// </summary>
        public Visibility OverdueBgdRemindVisibility
        {
            get
            {
                return _overdueBgdRemindVisibility;
            }
            set
            {
                // Kept separate from OverdueBgdCount. Setting the count to 0 does not hide this
                // reminder, so the two must be updated together.
                _overdueBgdRemindVisibility = value;
                RaisePropertyChanged("OverdueBgdRemindVisibility");
            }
        }

        /// <summary>
        /// 归并长短期备案过期提醒数量显示
        /// </summary>
        public int OverdueBgdCount
        {
            get
            {
                return _overdueBgdCount;
            }
            set
            {
                _overdueBgdCount = value;
                RaisePropertyChanged("OverdueBgdCount");
            }
        }

        /// <summary>
        /// 数据下载消息数量显示
        /// </summary>
        public int? MsgCount
        {
            get
            {
                return _msgCount;
            }
            set
            {
                // Assigning null raises the same notification as a number, so the view sees the
                // cleared state.
                _msgCount = value;
                RaisePropertyChanged("MsgCount");
            }
        }

        public string CopyRight
        {
            get
            {
                return _copyRight;
            }
            set
            {
                // A plain string passed to the view unchanged, with the same notify-on-every-set
                // behaviour as the other text properties.
                _copyRight = value;
                RaisePropertyChanged("CopyRight");
            }
        }

        /// <summary>
        /// 导览界面厂商图标隐藏
        /// </summary>
        public Visibility WizardVisibility
        {
            get
            {
                return _wizardVisibility;
            }
            set
            {
                _wizardVisibility = value;
                RaisePropertyChanged("WizardVisibility");
            }
        }

        public Visibility BtnFeedbackVisibility
        {
            get
            {
                return _btnFeedbackVisibility;
            }
            set
            {
                // Has no summary like its neighbours, but it follows the same default: Visible
                // until assigned.
                _btnFeedbackVisibility = value;
                RaisePropertyChanged("BtnFeedbackVisibility");
            }
        }

        /// <summary>
        /// 联系我们菜单按钮隐藏
        /// </summary>
        public Visibility ContactUSVisibility
        {
            get
            {
                return _contactUSVisibility;
            }
            set
            {
                _contactUSVisibility = value;
                RaisePropertyChanged("ContactUSVisibility");
            }
        }

        public Visibility KfrxVisibility
        {
            get
            {
                return _kfrxVisibility;
            }
            set
            {
                // Like the other Visibility flags, it starts as Visible and changes only through
                // this setter.
                _kfrxVisibility = value;
                RaisePropertyChanged("KfrxVisibility");
            }
        }

        public ICommand QuickDeclarationMouseLeaveCommand
        {
            get
            {
                // Each read of this property builds a new RelayCommand around
                // QuickDeclarationMouseLeave, so a binding that re-reads it receives a different
                // command object.
                return new RelayCommand(QuickDeclarationMouseLeave);
            }
        }

        public ICommand QuickDeclarationMouseOverCommand
        {
            get
            {
                // The mouse-over and mouse-leave handlers are separate methods. Any state they
                // share lives in the fields they set, such as QuickDeclarationChild or
                // CancelOrDeclare.
                return new RelayCommand(QuickDeclarationMouseOver);
            }
        }

        public ICommand WizardShowCommand
        {
            get
            {
                // WizardShowAction is filled on the first read and reused afterward. The delegate
                // is created once, while the RelayCommand wrapping it is still new on every read.
                return new RelayCommand((WizardShowAction ?? (WizardShowAction = new Action(WizardShow))));
            }
        }

        /// <summary>
        /// 用于日志上传
        /// </summary>
        public ICommand UploadLogCommand
        {
            get
            {
                // Uses the same lazy pattern through UploadLogAction, so every command returned
                // from here invokes the same UploadLog delegate.
                return new RelayCommand((UploadLogAction ?? (UploadLogAction = new Action(UploadLog))));
            }
        }
        /// <summary>
        /// 主界面右上角消息按钮
        /// </summary>
        public ICommand MessageCommand
        {
            get
            {
                // The generic RelayCommand<ContentControl> passes the command parameter to
                // ClickBtnMessage typed as ContentControl. The view therefore has to supply a
                // ContentControl as the CommandParameter.
                return new RelayCommand<ContentControl>(ClickBtnMessage);
            }
        }

        /// <summary>
        /// 主界面右上角帮助按钮
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                // HelpAction is cached on first read in the same way as the other lazily built
                // actions.
                return new RelayCommand((HelpAction ?? (HelpAction = new Action(Help))));
            }
        }

        /// <summary>
        /// 主界面右上角设置按钮
        /// </summary>
        public ICommand SettingCommand
        {
            get
            {
                // No delegate caching here: a new method-group delegate and a new RelayCommand are
                // made on each read.
                return new RelayCommand(Setting);
            }
        }

        /// <summary>
        /// 反馈信息界面意见反馈按钮
        /// </summary>
        public ICommand AdviceFeedBackCommand
        {
            get
            {
                // This command runs Feedback through the cached FeedbackAction. FeedBackCommand
                // below binds the differently cased FeedBack method, and the two are distinct
                // handlers.
                return new RelayCommand((FeedbackAction ?? (FeedbackAction = new Action(Feedback))));
            }
        }

        /// <summary>
        /// 云备份
        /// </summary>
        public ICommand CloudBackupCommand
        {
            get
            {
                // Reads and fills CloudBackupAction, the field declared with the others at the top
                // of this class.
                return new RelayCommand((CloudBackupAction ?? (CloudBackupAction = new Action(CloudBackup))));
            }
        }

        /// <summary>
        /// 左侧工具条菜单反馈按钮
        /// </summary>
        public ICommand FeedBackCommand
        {
            get
            {
                // Binds FeedBack directly without caching, unlike AdviceFeedBackCommand above.
                return new RelayCommand(FeedBack);
            }
        }

        public ICommand MsgCommand
        {
            get
            {
                // MsgAction is assigned on the first read. This command is separate from
                // MessageCommand, which takes a ContentControl parameter.
                return new RelayCommand((MsgAction ?? (MsgAction = new Action(Msg))));
            }
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        public ICommand ReturnCommand
        {
            get
            {
                // ReturnAction is filled lazily with Return and reused by every command this
                // getter returns.
                return new RelayCommand((ReturnAction ?? (ReturnAction = new Action(Return))));
            }
        }

        /// <summary>
        /// 企业信息按钮
        /// </summary>
        public ICommand EnterpriseInformationCommand
        {
            get
            {
                // EnterpriseInformationAction follows the same lazy pattern: null until the first
                // read, then reused for each new RelayCommand.
                return new RelayCommand((EnterpriseInformationAction ?? (EnterpriseInformationAction = new Action(EnterpriseInformation))));
            }
        }

    }
}
