/*
 * Backs a window that lists records from several tables, one table at a time. Thirteen per-table
 * Visibility properties and one for a progress bar drive which group boxes the view shows. The
 * grid's rows go through ShowInfoCollections and its columns through GridColumnsCollection.
 * Thirteen private per-table lists hold data for export, and ExcelHelper is created on first read
 * from the current ListName. The three command properties hand the bound control or window to
 * CheckTable, Close and DataExport.
 */
using ElraDor.Helper;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.Views;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 维修表无数据查询ModelView
    /// </summary>
    public partial class WinOtherTableErrorInfoViewModel : ObservableObject
    {
        #region 字段和属性

        /// <summary>
        /// Starts null: the constructor never assigns it, so the grid has no rows until a whole
        /// collection is set.
        /// </summary>
        private ObservableCollection<SerialNumberToRepeatEntity> _ShowInfoCollections;
        /// <summary>
        /// 展示在DataGrid上的集合对象
        /// </summary>
        public ObservableCollection<SerialNumberToRepeatEntity> ShowInfoCollections 
        {
            get { return _ShowInfoCollections; }
            set 
            {
                // The whole collection is replaced rather than edited in place, so the grid
                // rebinds to the new instance. The notification fires on every set, even when the
                // same instance is assigned again.
                _ShowInfoCollections = value;
                // The name is a literal string and must match the property name exactly, or the
                // view will not refresh. The same holds for every notifying setter below.
                RaisePropertyChanged("ShowInfoCollections");
            }
        }

        /// <summary>
        /// The DataGrid's column definitions are edited in place through this collection. Column
        /// adds and removes reach the view through the collection's own change events.
        /// </summary>
        private ObservableCollection<System.Windows.Controls.DataGridColumn> _GridColumnsCollection;
        /// <summary>
        /// 实际操作DataGrid的集合对象
        /// </summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> GridColumnsCollection
        {
            get { return _GridColumnsCollection; }
            set 
            {
                // No property-changed event is raised here, so a binding keeps the first instance
                // it read. Assigning a new collection after the view is bound leaves the grid on
                // the old one.
                _GridColumnsCollection = value;
            }
        }

        /// <summary>
        /// 备案列属性
        /// </summary>
        public List<DataGridColumnInfoProperty> DeclarationColumns { get; set; }

        /// <summary>
        /// The thirteen table Visibility properties below share one pattern: a backing field, plus
        /// a setter that always raises PropertyChanged. Each one starts as Collapsed in the
        /// constructor.
        /// </summary>
        private Visibility _DbtsVisibility;
        /// <summary>
        /// 维修表（电白）GroupBox可见性
        /// </summary>
        public Visibility DbtsVisibility
        {
            get { return _DbtsVisibility; }
            set
            {
                _DbtsVisibility = value;
                RaisePropertyChanged("DbtsVisibility");
            }
        }

        private Visibility _CkmxVisibility;
        /// <summary>
        /// 维修表（出口明细）GroupBox可见性
        /// </summary>
        public Visibility CkmxVisibility
        {
            get { return _CkmxVisibility; }
            set
            {
                _CkmxVisibility = value;
                RaisePropertyChanged("CkmxVisibility");
            }
        }

        private Visibility _JhmxVisibility;
        /// <summary>
        /// 维修表（进货明细）GroupBox可见性
        /// </summary>
        public Visibility JhmxVisibility
        {
            get { return _JhmxVisibility; }
            set
            {
                _JhmxVisibility = value;
                RaisePropertyChanged("JhmxVisibility");
            }
        }

        private Visibility _LedgerVisibility;
        /// <summary>
        /// 维修表（物料台账）GroupBox可见性
        /// </summary>
        public Visibility LedgerVisibility
        {
            get { return _LedgerVisibility; }
            set
            {
                _LedgerVisibility = value;
                RaisePropertyChanged("LedgerVisibility");
            }
        }

        private Visibility _LsckVisibility;
        /// <summary>
        /// 维修表（历史出口）GroupBox可见性
        /// </summary>
        public Visibility LsckVisibility
        {
            get { return _LsckVisibility; }
            set
            {
                _LsckVisibility = value;
                RaisePropertyChanged("LsckVisibility");
            }
        }

        private Visibility _LsjhVisibility;
        /// <summary>
        /// 维修表（历史进货）GroupBox可见性
        /// </summary>
        public Visibility LsjhVisibility
        {
            get { return _LsjhVisibility; }
            set
            {
                _LsjhVisibility = value;
                RaisePropertyChanged("LsjhVisibility");
            }
        }

        private Visibility _CmdyVisibility;
        /// <summary>
        /// 维修表（出门单源）GroupBox可见性
        /// </summary>
        public Visibility CmdyVisibility
        {
            get { return _CmdyVisibility; }
            set
            {
                _CmdyVisibility = value;
                RaisePropertyChanged("CmdyVisibility");
            }
        }

        private Visibility _CkbnshVisibility;
        /// <summary>
        /// 维修表（出口备案审核表）GroupBox可见性
        /// </summary>
        public Visibility CkbnshVisibility
        {
            get { return _CkbnshVisibility; }
            set
            {
                _CkbnshVisibility = value;
                RaisePropertyChanged("CkbnshVisibility");
            }
        }

        private Visibility _CjsbVisibility;
        /// <summary>
        /// 维修表（出境申报）GroupBox可见性
        /// </summary>
        public Visibility CjsbVisibility
        {
            get { return _CjsbVisibility; }
            set
            {
                _CjsbVisibility = value;
                RaisePropertyChanged("CjsbVisibility");
            }
        }

        private Visibility _QksmVisibility;
        /// <summary>
        /// 维修表（QKSM）GroupBox可见性
        /// </summary>
        public Visibility QksmVisibility
        {
            get { return _QksmVisibility; }
            set
            {
                _QksmVisibility = value;
                RaisePropertyChanged("QksmVisibility");
            }
        }

        private Visibility _BadzVisibility;
        /// <summary>
        /// 维修表（备案档宎）GroupBox可见性
        /// </summary>
        public Visibility BadzVisibility
        {
            get { return _BadzVisibility; }
            set
            {
                _BadzVisibility = value;
                RaisePropertyChanged("BadzVisibility");
            }
        }

        private Visibility _CysmVisibility;
        /// <summary>
        /// 维修表（出运说明）GroupBox可见性
        /// </summary>
        public Visibility CysmVisibility
        {
            get { return _CysmVisibility; }
            set
            {
                _CysmVisibility = value;
                RaisePropertyChanged("CysmVisibility");
            }
        }

        private Visibility _HdqkVisibility;
        /// <summary>
        /// 维修表（货底清单）GroupBox可见性
        /// </summary>
        public Visibility HdqkVisibility
        {
            get { return _HdqkVisibility; }
            set
            {
                _HdqkVisibility = value;
                RaisePropertyChanged("HdqkVisibility");
            }
        }

        /// <summary>
        /// Toggled separately from the table group boxes, so it can be shown while any one table is
        /// visible.
        /// </summary>
        private Visibility _ProgressBarVisibility;
        /// <summary>
        /// 进度条可见性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// Private and raises no notification, so it tracks export state inside the view model only
        /// and the view never sees it.
        /// </summary>
        private bool _Running;
        /// <summary>
        /// 导出进度条是否运行
        /// </summary>
        private bool Running
        {
            get { return _Running; }
            set
            {
                _Running = value;
            }
        }

        /// <summary>
        /// Also has no notification. Its value matters mainly when ExcelHelper is first read,
        /// because that read captures whatever name is held at that moment.
        /// </summary>
        private string _ListName;
        /// <summary>
        /// 当前选中表的名称
        /// </summary>
        private string ListName
        {
            get { return _ListName; }
            set
            {
                _ListName = value;
            }
        }

        /// <summary>
        /// Set to false in the constructor. Nothing in this class's fields or constructor sets it
        /// back, so any reset has to be done explicitly where the query runs.
        /// </summary>
        private bool _IsSearch;
        /// <summary>
        /// 已经查询过不再进行查询
        /// </summary>
        private bool IsSearch
        {
            get { return _IsSearch; }
            set
            {
                _IsSearch = value;
            }
        }

        #region 用于导出

        /// <summary>
        /// None of the thirteen export lists below is created in the constructor. Each stays null
        /// until assigned, so code that reads one must handle null before calling Count or
        /// iterating.
        /// </summary>
        private List<SerialNumberToRepeatEntity> _WxDbtsCollections;
        /// <summary>
        /// 维修表（电白）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxDbtsCollections
        {
            get { return _WxDbtsCollections; }
            set 
            {
                _WxDbtsCollections = value; 
            }
        }

        private List<SerialNumberToRepeatEntity> _WxCkmxCollections;
        /// <summary>
        /// 维修表（出口明细）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxCkmxCollections
        {
            get { return _WxCkmxCollections; }
            set
            {
                _WxCkmxCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxJhmxCollections;
        /// <summary>
        /// 维修表（进货明细）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxJhmxCollections
        {
            get { return _WxJhmxCollections; }
            set
            {
                _WxJhmxCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxLedgerCollections;
        /// <summary>
        /// 维修表（物料台账）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxLedgerCollections
        {
            get { return _WxLedgerCollections; }
            set
            {
                _WxLedgerCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxLsckCollections;
        /// <summary>
        /// 维修表（历史出口）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxLsckCollections
        {
            get { return _WxLsckCollections; }
            set
            {
                _WxLsckCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxLsjhCollections;
        /// <summary>
        /// 维修表（历史进货）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxLsjhCollections
        {
            get { return _WxLsjhCollections; }
            set
            {
                _WxLsjhCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxCmdyCollections;
        /// <summary>
        /// 维修表（出门单源）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxCmdyCollections
        {
            get { return _WxCmdyCollections; }
            set
            {
                _WxCmdyCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxCkbnshCollections;
        /// <summary>
        /// 维修表（出口备案审核表）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxCkbnshCollections
        {
            get { return _WxCkbnshCollections; }
            set
            {
                _WxCkbnshCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxCjsbCollections;
        /// <summary>
        /// 维修表（出境申报）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxCjsbCollections
        {
            get { return _WxCjsbCollections; }
            set
            {
                _WxCjsbCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxQksmCollections;
        /// <summary>
        /// 维修表（QKSM）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxQksmCollections
        {
            get { return _WxQksmCollections; }
            set
            {
                _WxQksmCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxBadzCollections;
        /// <summary>
        /// 维修表（备案档宎）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxBadzCollections
        {
            get { return _WxBadzCollections; }
            set
            {
                _WxBadzCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxCysmCollections;
        /// <summary>
        /// 维修表（出运说明）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxCysmCollections
        {
            get { return _WxCysmCollections; }
            set
            {
                _WxCysmCollections = value;
            }
        }

        private List<SerialNumberToRepeatEntity> _WxHdqkCollections;
        /// <summary>
        /// 维修表（货底清单）集合对象
        /// </summary>
        private List<SerialNumberToRepeatEntity> WxHdqkCollections
        {
            get { return _WxHdqkCollections; }
            set
            {
                _WxHdqkCollections = value;
            }
        }
        #endregion

        /// <summary>
        /// The backing field starts null. It is filled only by the getter's lazy creation or by the
        /// setter.
        /// </summary>
        private ExcelHelper _ExcelHelper;
        /// <summary>
        /// 直接操作Excel的对象
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Lazy creation: the helper is built the first time it is read and reused after
                // that. For example, if ListName changes from one table's name to another after
                // the first read, the helper still carries the first name.
                if (_ExcelHelper == null)
                {
                    // Built from ListName as it is at this moment. A read before a table is chosen
                    // captures the constructor's starting value instead.
                    _ExcelHelper = new ExcelHelper(ListName);
                }
                return _ExcelHelper;
            }
            set
            {
                // Assigning null here forces the next get to build a fresh helper from the current
                // ListName. This is how a changed table name can take effect.
                _ExcelHelper = value;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public WinOtherTableErrorInfoViewModel()
        {
            // Both collections start empty rather than null, so the view can bind and add items
            // right away. ShowInfoCollections is left unset.
            DeclarationColumns = new List<DataGridColumnInfoProperty>();
            GridColumnsCollection = new ObservableCollection<DataGridColumn>();

            #region 进度条
            // These three values describe the initial state: no table selected, no export running,
            // and no query done yet.
            ListName = string.Empty;
            Running = false;
            IsSearch = false;
            #endregion

            #region 不可见

            // Every table group box starts hidden, so nothing shows until a table is picked. Each
            // assignment already raises PropertyChanged, but at construction no binding is
            // listening yet.
            DbtsVisibility = Visibility.Collapsed;
            CkmxVisibility = Visibility.Collapsed;
            JhmxVisibility = Visibility.Collapsed;
            LedgerVisibility = Visibility.Collapsed;
            LsckVisibility = Visibility.Collapsed;
            LsjhVisibility = Visibility.Collapsed;
            CmdyVisibility = Visibility.Collapsed;
            CkbnshVisibility = Visibility.Collapsed;
            CjsbVisibility = Visibility.Collapsed;
            QksmVisibility = Visibility.Collapsed;
            BadzVisibility = Visibility.Collapsed;
            CysmVisibility = Visibility.Collapsed;
            HdqkVisibility = Visibility.Collapsed;
            // The progress bar also starts hidden, independent of the table boxes.
            ProgressBarVisibility = Visibility.Collapsed;

            #endregion
        }


        #region 命令

        /// <summary>
        /// 表名称的选择
        /// </summary>
        public RelayCommand<System.Windows.Controls.RadioButton> CheckTableCommand
        {
            // A new RelayCommand is created on every read, so separate bindings get separate
            // command objects. Each one only wraps the same method, so they behave the same.
            get
            {
                // The bound RadioButton arrives as the command parameter and is passed on to
                // CheckTable.
                return new RelayCommand<System.Windows.Controls.RadioButton>(CheckTable);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                // The window given as the command parameter is handed to Close, so the view must
                // bind its own window as that parameter.
                return new RelayCommand<System.Windows.Window>(Close);
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        public RelayCommand<System.Windows.Window> DataExportCommand
        {
            get
            {
                // DataExport receives the window from the command parameter in the same way that
                // Close does.
                return new RelayCommand<System.Windows.Window>(DataExport);
            }
        }


        #endregion
    }
}
