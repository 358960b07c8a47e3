/*
 * View-model state for a WPF page built on RCBaseViewModel. Button visibility flags, customer text
 * fields, list box indices and two statistics entities are exposed as properties. Each setter
 * stores the value and then calls OnPropertyChanged, so bound controls refresh. Command properties
 * wrap handler methods in RelayCommand objects. Most commands are typed on MetroWindow, so the
 * view passes its window as the command parameter, while the extract and feedback commands take no
 * parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFControl;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 企业概览模块
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Static field, so one value is shared across every CustomerViewModel; it stays null until
        /// some code assigns it, and readers must handle that null.
        /// </summary>
        public static CustomerViewModel instance = null;
        /// <summary>
        /// Readonly, so it can be assigned only here or in a constructor; a subclass can read it
        /// but not replace it.
        /// </summary>
        protected readonly IntelligentBussinessInformationCheckScore _bizCheckScoreLogic; //检测评分的处理层

        #region 按钮控制
        /// <summary>
        /// Every button flag in this region starts as Hidden, so a button stays invisible until
        /// code sets its property to Visible. Hidden still reserves layout space, unlike Collapsed.
        /// </summary>
        private Visibility _btnRecoverVisibility = Visibility.Hidden;
        public Visibility BtnRecoverVisibility
        {
            get { return _btnRecoverVisibility; }
            // The setter has no equality check, so assigning the same value still raises the
            // change notification.
            set { _btnRecoverVisibility = value; OnPropertyChanged();}
        }
        private Visibility _btnUpdRiskInfoVisibility = Visibility.Hidden;
        public Visibility BtnUpdRiskInfoVisibility
        {
            get { return _btnUpdRiskInfoVisibility; }
            set { _btnUpdRiskInfoVisibility = value; OnPropertyChanged();}
        }
        private Visibility _IsNewModuleVisibility = Visibility.Hidden;
        public Visibility IsNewModuleVisibility
        {
            get { return _IsNewModuleVisibility; }
            set { _IsNewModuleVisibility = value; OnPropertyChanged();}
        }
        private Visibility _IsGnGouhsVisibility = Visibility.Hidden;
        public Visibility IsGnGouhsVisibility
        {
            get { return _IsGnGouhsVisibility; }
            set { _IsGnGouhsVisibility = value; OnPropertyChanged();}
        }
        private Visibility _BtnAddHMDVisibility = Visibility.Hidden;
        public Visibility BtnAddHMDVisibility
        {
            get { return _BtnAddHMDVisibility; }
            set { _BtnAddHMDVisibility = value; OnPropertyChanged();}
        }
        private Visibility _BtnDeleteHMDVisibility = Visibility.Hidden;
        public Visibility BtnDeleteHMDVisibility
        {
            get { return _BtnDeleteHMDVisibility; }
            set { _BtnDeleteHMDVisibility = value; OnPropertyChanged();}
        }
        private Visibility _BtnInfoDetectVisibility = Visibility.Hidden;
        public Visibility BtnInfoDetectVisibility
        {
            get { return _BtnInfoDetectVisibility; }
            set { _BtnInfoDetectVisibility = value; OnPropertyChanged();}
        }
        private Visibility _BtnCreatBAVisibility = Visibility.Hidden;
        public Visibility BtnCreatBAVisibility
        {
            get { return _BtnCreatBAVisibility; }
            set { _BtnCreatBAVisibility = value; OnPropertyChanged(); }
        }
        //下载按钮
        private Visibility _BtnExtractVisibility = Visibility.Hidden;
        /// <summary>
        /// Flag for the button bound to BtnExtractCommand, which runs WpfDown.
        /// </summary>
        public Visibility BtnExtractVisibility
        {
            get { return _BtnExtractVisibility; }
            set { _BtnExtractVisibility = value; OnPropertyChanged(); }
        }
        //申报按钮
        private Visibility _BtnDeclareVisibility = Visibility.Hidden;
        /// <summary>
        /// The setter is written on several lines but acts the same as the compact ones above: it
        /// stores the value, then notifies.
        /// </summary>
        public Visibility BtnDeclareVisibility
        {
            get { return _BtnDeclareVisibility; }
            set
            {
                _BtnDeclareVisibility = value;
                OnPropertyChanged();
            }
        }
        //打印按钮
        private Visibility _BtnPrintVisibility = Visibility.Hidden;
        public Visibility BtnPrintVisibility
        {
            get { return _BtnPrintVisibility; }
            set
            {
                _BtnPrintVisibility = value;
                OnPropertyChanged();
            }
        }
        //反馈按钮
        private Visibility _BtnFeedBackVisibility = Visibility.Hidden;
        public Visibility BtnFeedBackVisibility
        {
            get { return _BtnFeedBackVisibility; }
            set
            {
                _BtnFeedBackVisibility = value;
                OnPropertyChanged();
            }
        }
        //撤销申报按钮
        private Visibility _BtnCxDeclareVisibility = Visibility.Hidden;
        public Visibility BtnCxDeclareVisibility
        {
            get { return _BtnCxDeclareVisibility; }
            set
            {
                _BtnCxDeclareVisibility = value;
                OnPropertyChanged();
            }
        }
        //转为中山国货核
        private Visibility _BtnZhuanZSGhsVisibility = Visibility.Hidden;
        /// <summary>
        /// Flag for the button bound to BtnZhuanZSGhsCommand.
        /// </summary>
        public Visibility BtnZhuanZSGhsVisibility
        {
            get { return _BtnZhuanZSGhsVisibility; }
            set
            {
                _BtnZhuanZSGhsVisibility = value;
                OnPropertyChanged();
            }
        }
        //国货核客户更新按钮
        private Visibility _BtnGhsUpdateVisibility = Visibility.Hidden;
        /// <summary>
        /// Flag for the button bound to BtnGhsUpdateCommand.
        /// </summary>
        public Visibility BtnGhsUpdateVisibility
        {
            get { return _BtnGhsUpdateVisibility; }
            set
            {
                _BtnGhsUpdateVisibility = value;
                OnPropertyChanged();
            }
        }

        
        #endregion
        #region 页面实体
        private string _name;
        /// <summary>
        /// Name and the five string properties after it start as null until assigned, so bound text
        /// shows empty until then.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value;OnPropertyChanged();}
        }

        private string _lxr;
        public string Lxr
        {
            get { return _lxr; }
            set {_lxr = value; OnPropertyChanged(); }
        }
        private string _nsrdj_no;
        public string Nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; OnPropertyChanged(); }
        }
        private string _spzt;
        public string Spzt
        {
            get { return _spzt; }
            set { _spzt = value; OnPropertyChanged();}
        }
        private string _xydj;
        public string Xydj
        {
            get { return _xydj; }
            set { _xydj = value; OnPropertyChanged();}
        }
        private string _shxy_no;
        public string Shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; OnPropertyChanged();}
        }

        /// <summary>
        /// These four ints and _selectedValue are plain fields with no properties, so changing them
        /// never notifies the view.
        /// </summary>
        private int _value1;
        private int _value2;
        private int _value3;
        private int _value4;
        private string _selectedValue;
        /// <summary>
        /// IsExtract is a public field rather than a property, so writes to it raise no change
        /// notification and a binding will not see updates.
        /// </summary>
        public bool IsExtract;

        /// <summary>
        /// Same pattern as the button flags: starts Hidden and notifies on every set.
        /// </summary>
        private Visibility _isWzfVisibility = Visibility.Hidden;
        public Visibility IsWZFVisibility
        {
            get { return _isWzfVisibility; }
            set { _isWzfVisibility = value; OnPropertyChanged();}
        } 
        #endregion

        #region 下拉框集合


        /// <summary>
        /// The five ListBoxItemClickWPF fields are private and have no properties here, so the view
        /// cannot bind to them directly; they start as null.
        /// </summary>
        private ListBoxItemClickWPF listBoxSbStateItem;


        private ListBoxItemClickWPF listBoxBljdItem;


        private ListBoxItemClickWPF listBoxYwlxItem;

        private ListBoxItemClickWPF listBoxFourthItem;

        private ListBoxItemClickWPF listBoxFifthItem;

        /// <summary>
        /// The index properties start at 0, the int default, so the first item is selected until
        /// code or the view changes it.
        /// </summary>
        private int _listBoxSbStateItemIndex;
        public int ListBoxSbStateItemIndex
        {
            get { return _listBoxSbStateItemIndex; }
            set { _listBoxSbStateItemIndex = value;OnPropertyChanged(); }
        }
        /// <summary>
        /// The getter is spread over two lines but only returns the field.
        /// </summary>
        private int _listBoxBljdItemIndex;

        public int ListBoxBljdItemIndex
        {
            get
            { return _listBoxBljdItemIndex; }
            set { _listBoxBljdItemIndex = value;OnPropertyChanged(); }
        }

        private int _listBoxYwlxItemIndex;
        /// <summary>
        /// Notifies on every set, so a binding sees each index change, including repeated values.
        /// </summary>
        public int ListBoxYwlxItemIndex
        {
            get { return _listBoxYwlxItemIndex; }
            set { _listBoxYwlxItemIndex = value; OnPropertyChanged();}
        }


        #endregion

        #region 国货核统计实体
        /// <summary>
        /// Both statistics entities start as null, so bindings to their members resolve to nothing
        /// until an entity object is assigned.
        /// </summary>
        private WzfGhsStatisticsEntity _ghsEntity;
        public WzfGhsStatisticsEntity GhsStatisticsEntity
        {
            get { return _ghsEntity; }
            // Notification fires only when the whole entity is replaced. Changes to the entity's
            // own members notify only if that type raises its own events.
            set { _ghsEntity = value;OnPropertyChanged();}
        }

        //危重风险预警统计实体
        private WzfWtdbStatisticsEntity _wtdbEntity;
        public WzfWtdbStatisticsEntity WtdbStatisticsEntity
        {
            get { return _wtdbEntity; }
            set { _wtdbEntity = value; OnPropertyChanged();}
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Overrides the base class MenuCommand. Each read builds a new
        /// RelayCommand&lt;TreeViewItem&gt;, so two reads return different command objects that
        /// share the same handler.
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            get { return new RelayCommand<TreeViewItem>(MenuCommandMethod); }
        }

        //信息更新
        public ICommand BtnUpdRiskInfoCommand
        {
            // RelayCommand<MetroWindow> passes the command parameter to UpdRiskInfoMethod as a
            // MetroWindow, so the view should bind CommandParameter to its window.
            get { return new RelayCommand<MetroWindow>(UpdRiskInfoMethod); }
        }
        public ICommand BtnAddHMDCommand
        {
            // Same pattern: AddHMDMethod receives the MetroWindow passed as the command parameter.
            get { return new RelayCommand<MetroWindow>(AddHMDMethod); }
        }
        public ICommand BtnDeleteHMDCommand
        {
            // DeleteHMDMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(DeleteHMDMethod); }
        }
        public ICommand BtnInfoDetectCommand
        {
            // InformationDetectMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(InformationDetectMethod); }
        }
        public ICommand BtnCreatBACommand
        {
            // CreatBAMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(CreatBAMethod); }
        }
        //下载
        public ICommand BtnExtractCommand
        {
            // Non-generic RelayCommand, so WpfDown runs without a command parameter.
            get { return new RelayCommand(WpfDown); }
        }
        //申报
        public ICommand BtnDeclareCommand
        {
            // DeclareMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(DeclareMethod); }
        }
        //打印
        public ICommand BtnPrintCommand
        {
            // PrintMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(PrintMethod); }
        }

        public ICommand BtnFeedBackCommand
        {
            // Non-generic like the extract command: FeedBackMethod takes no parameter.
            get { return new RelayCommand(FeedBackMethod); }
        }
        //撤销申报
        public ICommand BtnCxDeclareCommand
        {
            // CxDeclareMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(CxDeclareMethod);}
        }
        //转为中山国货核
        public ICommand BtnZhuanZSGhsCommand
        {
            // ZhuanZSGhsMethod receives the window the same way.
            get { return new RelayCommand<MetroWindow>(ZhuanZSGhsMethod);}
        }
        //国货核客户更新按钮事件
        public ICommand BtnGhsUpdateCommand
        {
            // GhsUpdateMethod receives the window the same way. Like every command getter here, it
            // builds a new command object on each read.
            get { return new RelayCommand<MetroWindow>(GhsUpdateMethod);}
        }

        #endregion
    }
}
