/*
 * Backs a WPF tab page for viewing records. It holds grid columns, column templates, paging,
 * detail-grid and toolbar visibility state, and exposes them as bindable properties that raise
 * OnPropertyChanged under their own names. The constructor does the setup in a fixed order. It
 * checks the add/modify right, loads platform data and the fixed columns, and stops early if the
 * module is unavailable. Otherwise it chooses between a primary and a secondary table by row
 * counts, applies button permissions and the matching stage, and loads the table data. Only a
 * constructor that reaches its end publishes itself through the static instance field.
 */
#pragma warning disable
using ElraDor.Interactivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ColumnTemp = Entities.ColumnTemp;
using Entities;
using ETRIMP_Common;
using WelveLio;
using TalviFen;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ElraDor.LogTools;
namespace DalraRex.ViewModel
{
    /// <summary>
    /// 单证Tab页——View和ViewModel交互类
    /// </summary>
    public partial class PIMVerificationViewModel: ObservableObject
    {
		#region 变量

        /// <summary>
        /// Assigned only as the last step of a constructor that ran without an exception and passed
        /// the module gate. Until then it keeps its previous value, which is null before any
        /// construction succeeds.
        /// </summary>
        public static PIMVerificationViewModel instance = null;

        /// <summary>
        /// Used by the constructor's count lambda to query row counts. One instance lives for the
        /// whole view model.
        /// </summary>
        private readonly BizLogic bizLogic = new BizLogic();
        private readonly BizXMLLogic bizXMLLogicHelper = new BizXMLLogic();
		
		/// <summary>
		/// 监管标志
		/// </summary>
		private string jglxStr = "";

        /// <summary>
        /// Maps string keys to row objects. It starts empty rather than null, so lookups can run
        /// before any data is loaded.
        /// </summary>
        private Dictionary<string, ParentClass> _ItemDictionary = new Dictionary<string, ParentClass>();

        /// <summary>
        /// All seven extra visibilities start Collapsed. They stay hidden until some code assigns
        /// them.
        /// </summary>
        private System.Windows.Visibility _ExtraVisibility1 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility2 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility3 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility4 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility5 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility6 = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _ExtraVisibility7 = System.Windows.Visibility.Collapsed;

        private object _ObjectValue1;
        private object _ObjectValue2;

        /// <summary>
        /// The main and detail grids each keep their own columns, rows and column templates. The
        /// selected templates start as fresh ColumnTemp objects, so they are never null before a
        /// selection.
        /// </summary>
        private ObservableCollection<DataGridColumn> _Columns = new ObservableCollection<DataGridColumn>();
        private ObservableCollection<ParentClass> _ItemsSource = new ObservableCollection<ParentClass>();
        private ObservableCollection<ColumnTemp> _ColumnTemps = new ObservableCollection<ColumnTemp>();
        private ColumnTemp _SelectColumnTemp = new ColumnTemp();
        private ObservableCollection<ColumnTemp> _QueryColumnTemps = new ObservableCollection<ColumnTemp>();
        private ColumnTemp _SelectQueryColumnTemp = new ColumnTemp();

        /// <summary>
        /// _State1 starts false and _State2 starts true.
        /// </summary>
        private bool _State1;
        private bool _State2 = true;

        /// <summary>
        /// Starts as the primary module key. The constructor chooses between the same two keys,
        /// MODULE_PRIMARY and MODULE_SECONDARY, for button permissions and the stage radio.
        /// </summary>
        private string _CurrentModule = "MODULE_PRIMARY";

        private Dictionary<string, string> _ColumnNameDic = new Dictionary<string, string>();
        private Dictionary<string, Dictionary<string, object>> _DefaultValueDic = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Unlike the two dictionaries above, this one has no initializer and stays null until
        /// something assigns it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _ComboSourceDic;

        /// <summary>
        /// Paging begins at index 1 with a page size of 200, and the total count begins at 0.
        /// </summary>
        private int _PageIndex = 1;
        private int _PageSize = 200;
        private int _TotalCount;

        private IList<int> _SelectedIndexes = new List<int>();
        private ComboBoxItem _SelectComboBoxItem;

        private ObservableCollection<ParentClass> _DetailItemsSource = new ObservableCollection<ParentClass>();
        private ParentClass _SelectDetailItem;
        private bool _isAllDetailSelected;
        private ObservableCollection<ColumnTemp> _DetailColumnTemps = new ObservableCollection<ColumnTemp>();
        private ObservableCollection<ParentClass> _DetailSourceItems = new ObservableCollection<ParentClass>();
        private ColumnTemp _SelectDetailColumnTemp = new ColumnTemp();
        private ObservableCollection<DataGridColumn> _DetailColumns = new ObservableCollection<DataGridColumn>();

        private string _DetailTableName;

        /// <summary>
        /// 是否启用增删改入口
        /// </summary>
        private bool _IsEnabled_Plus = true;
		/// <summary>
		/// Set to false by the constructor when the comma-separated permission list lacks the
		/// add/modify token.
		/// </summary>
		public bool IsEnabled_Plus
        {
            get { return this._IsEnabled_Plus; }
            set
            {
                this._IsEnabled_Plus = value;
                this.OnPropertyChanged("IsEnabled_Plus");
            }
        }

        /// <summary>
        /// 增删改入口说明
        /// </summary>
        private string _ToolTipText_Plus;
        public string ToolTipText_Plus
        {
            get { return this._ToolTipText_Plus; }
            set
            {
                this._ToolTipText_Plus = value;
                this.OnPropertyChanged("ToolTipText_Plus");
            }
        }

        /// <summary>
        /// 当前选中的Tag
        /// </summary>
        private object _SelectTag = VerificationOperation.HXSB.ToString();
        /// <summary>
        /// The field initializer already holds the HXSB stage, so the value is set even when the
        /// constructor returns at the module gate.
        /// </summary>
        public object SelectTag
        {
            get
            {
                return this._SelectTag;
            }
            set
            {
                this._SelectTag = value;
                this.OnPropertyChanged("SelectTag");
            }
        }

        /// <summary>
        /// 当前选中模块的工具栏状况
        /// </summary>
        private System.Windows.Visibility _FkCommandVisibility = System.Windows.Visibility.Collapsed;
        public Visibility FkCommandVisibility
        {
            get { return _FkCommandVisibility; }
            set { _FkCommandVisibility = value; OnPropertyChanged("FkCommandVisibility"); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Any exception is logged and swallowed. The object is still returned, with every step
        /// after the failing one skipped and instance not assigned.
        /// </summary>
        public PIMVerificationViewModel()
        {
            try
            {
                // Splitting on ',' alone keeps spaces inside the tokens. For example,
                // "VIEW,PERMISSION_PLUS" matches, but "VIEW, PERMISSION_PLUS" yields "
                // PERMISSION_PLUS" and disables the entry. An empty list yields one empty token,
                // so the entry is disabled as well.
                string[] permissions = GlobalSystemParam.ModulePermissions.Split(new char[] { ',' });
                if (!permissions.Contains("PERMISSION_PLUS"))
                {
                    this.IsEnabled_Plus = false;
                    this.ToolTipText_Plus = "TOOLTIP_PLUS_DISABLED";
                }
                new PlatformProcessing().InitPlatformData();
                // the grid's check-box column (OnShowAll sizes the first column), before the gate: a stage radio reaches OnShowAll without module rights too
                this.LoadFixColumns();
                // When this check fails, the only completed steps are the permission check, the
                // platform data and the fixed columns. The toolbar, table choice and data load are
                // all skipped.
                if (!this.IsModuleAvailable())
                {
                    return;
                }
                this.SelectTag = VerificationOperation.HXSB.ToString();
                this.InitToolBar();
                // Two count queries with an empty condition. The secondary table is chosen only
                // when both check tables are empty. If either table has at least one row, the
                // primary table is used.
                // the two check tables are placeholders (hidden names) no schema creates: a missing one counts as empty, so the start reaches its window
                Func<string, int> count = t => { try { return this.bizLogic.GetDataCount(t, ""); } catch (Exception e) when (e.Message.Contains("no such table")) { return 0; } };
                // Because && short-circuits, TABLE_CHECK_B is counted only when TABLE_CHECK_A
                // returns 0. Any count error other than a missing table escapes the lambda and
                // ends the constructor in its catch. Example: A has 0 rows and B has 5, so the
                // primary table is used.
                if (count("TABLE_CHECK_A") == 0 && count("TABLE_CHECK_B") == 0)
                {
                    this.TableName = "TABLE_SECONDARY";
                    this.SetButtonPermission("MODULE_SECONDARY");
                    this.CheckRadioBtn = "MODULE_SECONDARY";
                }
                else
                {
                    this.TableName = "TABLE_PRIMARY";
                    this.SetButtonPermission("MODULE_PRIMARY");
                    this.CheckRadioBtn = "MODULE_PRIMARY";
                }
                // Only these two rights reveal this element. Every other right leaves it at its
                // Collapsed initial value.
                if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Administrator || GlobalSystemParam.UserRight == CommonEnum.UserRights.SuperAdministrator)
                {
                    this.JltzVisibility = Visibility.Visible;
                }
                // the start stage's record type
                this.ChangeCheckRadio(this.CheckRadioBtn);
                // Runs after TableName and the stage have both been set by the branch above.
                this.GetTableData();
                instance = this;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "ERROR_MESSAGE");
            }
        }
        #endregion

		#region TabSelectCommand （切换Tab页）
        /// <summary>
        /// The getter builds a new RelayCommand on every read, so each binding evaluation receives
        /// a distinct command object wrapping TabSelect.
        /// </summary>
        public ICommand TabSelectCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(this.TabSelect);
            }
        }

        /// <summary>
        /// 当前表名
        /// </summary>
        private string _TableName;
        /// <summary>
        /// The setter raises no change notification. A binding to TableName therefore does not
        /// refresh when the constructor or other code assigns it.
        /// </summary>
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }
        #endregion

		#region 计算属性
       
        /// <summary>
        /// 是否全选
        /// </summary>
        private bool _isAllSelected = false;
        /// <summary>
        /// Raises a change notification only for itself. Any effect on the per-row selections has
        /// to come from code that reacts to it.
        /// </summary>
        public bool IsAllSelected
        {
            get { return this._isAllSelected; }
            set
            {
                this._isAllSelected = value;
                this.OnPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 选中行
        /// </summary>
        private ParentClass _SelectItem;
        public ParentClass SelectItem
        {
            get { return this._SelectItem; }
            set
            {
                this._SelectItem = value;
                this.OnPropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 海关申报表页面显示隐藏
        /// </summary>
        private System.Windows.Visibility _HxsqTablePageVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed, like every visibility property in this class.
        /// </summary>
        public Visibility HxsqTablePageVisibility
        {
            get { return _HxsqTablePageVisibility; }
            set { _HxsqTablePageVisibility = value; OnPropertyChanged("HxsqTablePageVisibility"); }
        }

        #region 基础模块
        private System.Windows.Visibility _JltzVisibility = System.Windows.Visibility.Collapsed;
        public Visibility JltzVisibility
        {
            get { return _JltzVisibility; }
            set { _JltzVisibility = value; OnPropertyChanged("JltzVisibility"); }
        }
        #endregion
        #region 贸易伙伴

        /// <summary>
        /// 贸易伙伴资料卡-按钮-读取
        /// </summary>
        private System.Windows.Visibility _BtnTradeFKReadVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Starts hidden. It becomes visible only when some code assigns it.
        /// </summary>
        public Visibility BtnTradeFKReadVisibility
        {
            get { return _BtnTradeFKReadVisibility; }
            set { _BtnTradeFKReadVisibility = value; OnPropertyChanged("BtnTradeFKReadVisibility"); }
        }
        #endregion
        #region 公共增删改查
        /// <summary>
        /// 按钮'新增'
        /// </summary>
        private System.Windows.Visibility _BtnAddVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// The add, modify, delete, import, export, generate and print buttons all start Collapsed.
        /// A setter call is what shows each one, and each setter notifies its own property name.
        /// </summary>
        public Visibility BtnAddVisibility
        {
            get { return _BtnAddVisibility; }
            set { _BtnAddVisibility = value; OnPropertyChanged("BtnAddVisibility"); }
        }
        /// <summary>
        /// 按钮'编辑'
        /// </summary>
        private System.Windows.Visibility _BtnModifyVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnModifyVisibility
        {
            get { return _BtnModifyVisibility; }
            set { _BtnModifyVisibility = value; OnPropertyChanged("BtnModifyVisibility"); }
        }
        /// <summary>
        /// 按钮'删除'
        /// </summary>
        private System.Windows.Visibility _BtnDeleteVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnDeleteVisibility
        {
            get { return _BtnDeleteVisibility; }
            set { _BtnDeleteVisibility = value; OnPropertyChanged("BtnDeleteVisibility"); }
        }
        /// <summary>
        /// 按钮'导入'
        /// </summary>
        private System.Windows.Visibility _BtnImportVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnImportVisibility
        {
            get { return _BtnImportVisibility; }
            set { _BtnImportVisibility = value; OnPropertyChanged("BtnImportVisibility"); }
        }
        /// <summary>
        /// 按钮'导出'
        /// </summary>
        private System.Windows.Visibility _BtnExportVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnExportVisibility
        {
            get { return _BtnExportVisibility; }
            set { _BtnExportVisibility = value; OnPropertyChanged("BtnExportVisibility"); }
        }
        /// <summary>
        /// 按钮'生成'
        /// </summary>
        private System.Windows.Visibility _BtnGenerateVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnGenerateVisibility
        {
            get { return _BtnGenerateVisibility; }
            set { _BtnGenerateVisibility = value; OnPropertyChanged("BtnGenerateVisibility"); }
        }
        /// <summary>
        /// 按钮'打印'
        /// </summary>
        private System.Windows.Visibility _BtnPrintVisibility = System.Windows.Visibility.Collapsed;
        public Visibility BtnPrintVisibility
        {
            get { return _BtnPrintVisibility; }
            set { _BtnPrintVisibility = value; OnPropertyChanged("BtnPrintVisibility"); }
        }
        
        #endregion
        #endregion
    }
}
