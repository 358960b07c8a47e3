/*
 * Holds the bindable state of the detail-collection view model: visibility flags for buttons,
 * labels and the paging area, the search and row-selection sources, per-entity dictionaries,
 * column definitions, and private fields used by other parts of this partial class. Most public
 * properties write a backing field and then raise a change notification so WPF bindings re-read
 * them. EntityName instead calls EntityRoute, and several dictionary and collection properties
 * store their value without notifying. The constructor registers itself as the static instance,
 * loads the zero-tax-rate flag and wires the search-item remove handler. Only when CanInitialize
 * allows it does the constructor then run InitializeSetting, collapse the paging area and register
 * the message listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using DetailEntities;
using DetailEntities.SC;
using TorvoNix;
using Entities;
using ElraDor.WPFControl;

using ElraDor.Helper;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 数据明细采集界面的总ViewModel
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        #region 属性

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static DBTSViewModel instance;

        /// <summary>
        /// 这个是查询界面构建xaml时当做参数传进来的，用来标识一个数据明细采集功能
        /// </summary>
        private string _mCheckTable = string.Empty;

        /// <summary>
        /// 取消确认按钮是否显示
        /// </summary>
        private Visibility mBtnSure { get; set; }

        /// <summary>
        /// 确认标志在界面上的展示
        /// </summary>
        public string CheckTable
        {
            // CheckTable starts as an empty string rather than null, so readers can use it without
            // a null check until a caller assigns a value.
            get { return this._mCheckTable; }
            set
            {
                this._mCheckTable = value;
                RaisePropertyChanged("ShowCheck");
            }
        }

        /// <summary>
        /// 取消按键在界面的显示属性
        /// </summary>
        public Visibility BtnCancelSbVisibility
        {
            // Until a caller assigns it, mBtnSure holds default(Visibility), which is Visible, so
            // the cancel button starts shown.
            get { return mBtnSure; }
            set
            {
                this.mBtnSure = value;
                // The notified name is the property name.
                RaisePropertyChanged("BtnCancelSbVisibility");
            }
        }

        /// <summary>
        /// 是否展示原票与申报课目表的切换按钮
        /// </summary>
        private Visibility mVisibilityYtsk = Visibility.Collapsed;

        /// <summary>
        /// 是否展示切换按钮
        /// </summary>
        public Visibility VisibilityYtsk
        {
            // Starts Collapsed, so the switch between the original-ticket table and the
            // declaration table takes no layout space until a caller shows it.
            get { return mVisibilityYtsk; }
            set
            {
                this.mVisibilityYtsk = value;
                // The notified name is the property name.
                RaisePropertyChanged("VisibilityYtsk");
            }
        }

        /// <summary>
        /// 进贷表的汇总按钮是否显示
        /// </summary>
        private Visibility mBtnSum { get; set; }


        /// <summary>
        /// 进贷表的汇总按钮是否显示
        /// </summary>
        public Visibility BtnSumVisbility
        {
            // mBtnSum has no initializer, so the sum button reports Visible until something sets
            // it.
            get { return mBtnSum; }
            set
            {
                this.mBtnSum = value;
                RaisePropertyChanged("BtnSumVisbility");
            }
        }

        /// <summary>
        /// 判断是否是增值税的专用发票
        /// </summary>
        private Visibility mIsDBTS = CommonHelper.GetDBTSVisibility();


        /// <summary>
        /// 判断是否是增值税的专用发票
        /// </summary>
        public Visibility IsDBTSVisibility
        {
            // mIsDBTS is computed once by CommonHelper.GetDBTSVisibility when the field
            // initializers run, before the constructor body. Later changes must go through this
            // setter to reach the view.
            get { return mIsDBTS; }
            set
            {
                this.mIsDBTS = value;
                RaisePropertyChanged("IsDBTSVisibility");
            }
        }

        /// <summary>
        /// 删除按钮是否展示
        /// </summary>
        private Visibility mBtnDel { get; set; }

        /// <summary>
        /// 删除按钮是否展示
        /// </summary>
        public Visibility BtnDelVisbility
        {
            // Like the other button flags without an initializer, the delete button starts as
            // Visible.
            get { return mBtnDel; }
            set
            {
                this.mBtnDel = value;
                RaisePropertyChanged("BtnDelVisbility");
            }
        }

        /// <summary>
        /// 更新按钮是否展示
        /// </summary>
        private Visibility mBtnModify { get; set; }

        /// <summary>
        /// 更新按钮是否展示
        /// </summary>
        public Visibility BtnModifyVisibility
        {
            get { return mBtnModify; }
            set
            {
                this.mBtnModify = value;
                // The notified name is the property name.
                RaisePropertyChanged("BtnModifyVisibility");
            }
        }

        /// <summary>
        /// 插入按钮是否展示
        /// </summary>
        private Visibility mBtnInsert { get; set; }

        /// <summary>
        /// 插入按钮是否展示
        /// </summary>
        public Visibility BtnInsertVisibility
        {
            // The modify, insert, import and no-sort flags also start as Visible, because their
            // private auto-properties are never initialized in this class.
            get { return mBtnInsert; }
            set
            {
                this.mBtnInsert = value;
                RaisePropertyChanged("BtnInsertVisibility");
            }
        }

        /// <summary>
        /// 导入按钮是否展示
        /// </summary>
        private Visibility mDataImport { get; set; }

        /// <summary>
        /// 导入按钮是否展示
        /// </summary>
        public Visibility DataImportVisibility
        {
            get { return mDataImport; }
            set
            {
                this.mDataImport = value;
                RaisePropertyChanged("DataImportVisibility");
            }
        }

        /// <summary>
        /// 取消排序按钮是否展示
        /// </summary>
        private Visibility mBtnNOSort { get; set; }

        /// <summary>
        /// 取消排序按钮是否展示
        /// </summary>
        public Visibility BtnNOSortVisibility
        {
            get { return mBtnNOSort; }
            set
            {
                this.mBtnNOSort = value;
                RaisePropertyChanged("BtnNOSortVisibility");
            }
        }

        /// <summary>
        /// 测试数据汉字展示标签是否展示
        /// </summary>
        private Visibility mWuMessage = Visibility.Hidden;

        /// <summary>
        /// 测试数据汉字展示标签是否展示
        /// </summary>
        public Visibility WuMessageVisibility
        {
            // Hidden, unlike Collapsed, keeps the label's layout space reserved while it is not
            // shown, so showing it later does not shift neighbouring controls.
            get { return mWuMessage; }
            set
            {
                this.mWuMessage = value;
                RaisePropertyChanged("WuMessageVisibility");
            }
        }

        /// <summary>
        /// 数据业务逻辑
        /// </summary>
        private readonly DataBizLogic dataBizLogic = new DataBizLogic();

        /// <summary>
        /// 明细采集业务逻辑
        /// </summary>
        private readonly DetailCollectionBizLogic detailCollectionBizLogic = new DetailCollectionBizLogic();

        /// <summary>
        /// 查询的号码的数据数据源
        /// </summary>
        private ObservableCollection<string> mCurrentNumDataSouce = new ObservableCollection<string>();

        /// <summary>
        /// 查询的链码的数据源
        /// </summary>
        public ObservableCollection<string> SearchItemDataSouce
        {
            get
            {
                // The backing collection is created along with the view model, so bindings get an
                // empty list rather than null before any search. Replacing it through the setter
                // makes bindings re-read it, while items added to it reach the view through
                // ObservableCollection's own events.
                return mCurrentNumDataSouce;
            }
            set
            {
                this.mCurrentNumDataSouce = value;
                // The notified name is the property name.
                RaisePropertyChanged("SearchItemDataSouce");
            }
        }

        private Selected mSelectedItem;
        /// <summary>
        /// 当前选中的行
        /// </summary>
        public Selected SelectItem
        {
            // Null until a row is selected or a caller assigns one.
            get { return mSelectedItem; }
            set
            {
                this.mSelectedItem = value;
                // The notified name is the property name.
                RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 进贷税率是否为0的标志
        /// </summary>
        private bool mIsHaveZeroTaxRate;

        /// <summary>
        /// 进贷税率是否为0的标志
        /// </summary>
        public bool IsHaveZeroTaxRate
        {
            get
            {
                // The constructor loads this value from DataBizLogic.IsHaveZeroTaxRate by writing
                // the field directly, so that first value raises no change notification.
                return mIsHaveZeroTaxRate;
            }
            set
            {
                mIsHaveZeroTaxRate = value;
                RaisePropertyChanged("IsHaveZeroTaxRate");
            }
        }

        /// <summary>
        /// 是否展示进贷表的分页按钮
        /// </summary>
        private Visibility _mSCFormVisibily;
        /// <summary>
        /// 是否展示进贷表的分页按钮
        /// </summary>
        public Visibility SCFormVisibily
        {
            // The field has no initializer, so this is Visible until the constructor sets it to
            // Collapsed. If CanInitialize returns false, the constructor returns before that step
            // and the value stays Visible.
            get { return _mSCFormVisibily; }
            set
            {
                this._mSCFormVisibily = value;
                RaisePropertyChanged("SCFormVisibily");
            }
        }

        private string _mGroupByCurrentNum;
        /// <summary>
        /// The ColumnsDecalre setter writes a column-count caption here, so bindings to it refresh
        /// whenever the column collection is replaced.
        /// </summary>
        public string GroupByCurrentNum
        {
            get { return _mGroupByCurrentNum; }
            set
            {
                this._mGroupByCurrentNum = value;
                RaisePropertyChanged("GroupByCurrentNum");
            }
        }

        private int _mYMWidth = 180;
        /// <summary>
        /// The bound width starts at 180, and assigning a new width raises YMWidth so the view
        /// picks it up.
        /// </summary>
        public int YMWidth
        {
            get { return _mYMWidth; }
            set
            {
                this._mYMWidth = value;
                RaisePropertyChanged("YMWidth");
            }
        }

        private string _mShowDataCurrentNum;
        public string ShowDataCurrentNum
        {
            get { return _mShowDataCurrentNum; }
            set
            {
                this._mShowDataCurrentNum = value;
                RaisePropertyChanged("ShowDataCurrentNum");
            }
        }

        /// <summary>
        /// 文本缓存
        /// </summary>
        private StringBuilder _mMessageBuilder = new StringBuilder();

        /// <summary>
        /// 是否展示引用列的控制判断
        /// </summary>
        private Visibility _mColumnIntVisibility;
        /// <summary>
        /// 是否展示引用列的控制判断
        /// </summary>
        public Visibility ColumnIntVisibility
        {
            // The field has no initializer, so the referenced-column flag reads as Visible until
            // it is set.
            get { return _mColumnIntVisibility; }
            set
            {
                this._mColumnIntVisibility = value;
                RaisePropertyChanged("ColumnIntVisibility");
            }
        }

        #region xml商材相关

        /// <summary>
        /// 当前明细表名称
        /// </summary>
        private string _mEntityName = string.Empty;
        /// <summary>
        /// 当前明细表名称
        /// </summary>
        public string EntityName
        {
            get
            {
                return this._mEntityName;
            }
            set
            {
                // The field is assigned before EntityRoute runs, so EntityRoute sees the new name
                // when it reads EntityName. This setter raises no change notification of its own.
                this._mEntityName = value;
                EntityRoute();
            }
        }

        private List<string> _mEntityNameList = new List<string>();

        /// <summary>
        /// 几个validate的xml
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _mEntityXml = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>
        /// 几个validate的xml
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _mEntityXml; }
            // Replacing the dictionary raises no notification. Code that reads EntityXml
            // afterwards sees the new instance, but existing bindings are not told of it.
            set { _mEntityXml = value; }
        }

        /// <summary>
        /// _mEntityAttribute has no initializer, so EntityAttribute returns null until a caller
        /// assigns a dictionary, and readers must allow for that.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _mEntityAttribute;

        /// <summary>
        /// 校验定义
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _mEntityAttribute; }
            set { _mEntityAttribute = value; }
        }

        /// <summary>
        /// 明细表的表名
        /// </summary>
        private String _mBaseDataTableName;

        /// <summary>
        /// 明细表的表名属性
        /// </summary>
        public String TableName
        {
            get { return _mBaseDataTableName; }
            // TableName also starts as null, and its setter does not notify.
            set { _mBaseDataTableName = value; }
        }
        #endregion

        #region 申报课目相关

        /// <summary>
        /// 绑定的申报课目的集合
        /// </summary>
        private ObservableCollection<Selected> _mDeclarationsCollection = new ObservableCollection<Selected>();

        private Dictionary<string, Selected> _mSelectedDictionary = new Dictionary<string, Selected>();

        /// <summary>
        /// 绑定的申报课目的集合属性
        /// </summary>
        public ObservableCollection<Selected> DeclarationsCollection
        {
            get { return _mDeclarationsCollection; }
            set
            {
                if (value.Count == 0)
                {
                    ObservableCollection<Selected> t = new ObservableCollection<Selected>();
                    t.Add(new hwcksb_info());
                    _mDeclarationsCollection = t;
                }
                // The assigned collection becomes the bound source, and the notification makes the
                // view rebind to it. Items added later reach the view through
                // ObservableCollection's own events.
                _mDeclarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        #endregion

        #region 报表相关

        /// <summary>
        /// 对应申报课目表外层表格的difination
        /// </summary>
        private ObservableCollection<DataGridColumn> _mGridColumnsCollection = new ObservableCollection<DataGridColumn>();

        /// <summary>
        /// 对应申报课目表外层表格的difination属性
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                return _mGridColumnsCollection;
            }
            // Setting a new column collection raises no notification, so a view already bound to
            // it is not told of the new instance; only changes to the current collection's
            // contents reach it.
            set { _mGridColumnsCollection = value; }
        }

        private Dictionary<string, string> _mDeclarationColumns = new Dictionary<string, string>();

        public Dictionary<string, string> DeclarationColumns
        {
            get { return _mDeclarationColumns; }
            // DeclarationColumns is also swapped without notification and starts as an empty
            // dictionary.
            set { _mDeclarationColumns = value; }
        }
        #endregion
        #region 列相关

        /// <summary>
        /// 明细表的右侧数据展示区当前选定的列的数据构成，一个字符型对应几个列，包括：column，columntext
        /// </summary>
        public Dictionary<string,ColumnTemp> SelectedDCLeftShow = new Dictionary<string, ColumnTemp>();
        /// <summary>
        /// 重要性的通用项目相关的属性
        /// </summary>
        private ColumnTemp _mImportanceCommanCollectionItem = new ColumnTemp();

        /// <summary>
        /// 重要性的通用项目相关的属性
        /// </summary>
        public ColumnTemp ImportanceCommanCollectionItem
        {
            get { return _mImportanceCommanCollectionItem; }
            set
            {
                _mImportanceCommanCollectionItem = value;
                RaisePropertyChanged("ImportanceCommanCollectionItem");
            }
        }

        /// <summary>
        /// 重要性的通用项目相关的属性
        /// </summary>
        private int _mImportanceCommanCollectionIndex;

        /// <summary>
        /// 重要性的通用项目相关的属性
        /// </summary>
        public int ImportanceCommanCollectionIndex
        {
            get { return _mImportanceCommanCollectionIndex; }
            set
            {
                _mImportanceCommanCollectionIndex = value;
                RaisePropertyChanged("ImportanceCommanCollectionIndex");
            }
        }

        private ObservableCollection<ColumnTemp> _columnsDecalre = new ObservableCollection<ColumnTemp>();

        public ObservableCollection<ColumnTemp> ColumnsDecalre
        {
            get { return _columnsDecalre; }
            set
            {
                _columnsDecalre = value;
                // For example, assigning a collection with 12 columns sets the caption to 共12列.
                // Because this runs only on assignment, adding or removing columns in the current
                // collection leaves the caption unchanged.
                GroupByCurrentNum = "共" + _columnsDecalre.Count + "列";
                RaisePropertyChanged("ColumnsDecalre");
            }
        }
        #endregion

        private bool _mIsLoaded;

        private bool _mIsModified;

        private string _mCurrentType;

        private string _mDefaultText = string.Empty;

        private Visibility _mSearchVisibility;

        private string _mSearchText;

        /// <summary>
        /// 可移除的列表项
        /// </summary>
        private ListBoxItemClickWPF _mRemoveItem = new ListBoxItemClickWPF(string.Empty);

        private ObservableCollection<ListBoxItemClickWPF> _mListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();

        /// <summary>
        /// 移除按钮是否展示
        /// </summary>
        private Visibility _mRemoveButtonVisibility = Visibility.Hidden;

        private List<string> _mCurrentNumList = new List<string>();

        private int _mPrepageNum = 1;

        private int _mPageSize = 200;

        private int _mContinueFunctionNum;

        /// <summary>
        /// 折叠拆分列相关参数
        /// </summary>
        private IList<Int32> _mTableClumnswB = new List<Int32>();
        /// <summary>
        /// 调整col的width用
        /// </summary>
        private DataGridLength blankColumn = 0d;

        private bool _mIsRefreshing;

        private string _mCurrentTableName;

        /// <summary>
        /// This action and the close action below are static, so they are shared by every
        /// DBTSViewModel instance rather than held per view model.
        /// </summary>
        private static Action _mRefreshAction;

        private static Action _mCloseAction;
        #endregion

        public DBTSViewModel()
        {
            // This assignment comes first, before the CanInitialize check, so the static instance
            // points at the newest view model even when initialization is cut short. Constructing
            // another view model replaces the reference.
            instance = this;
            // This writes the field, not the property, so no change notification is raised for the
            // initial zero-tax-rate value.
            mIsHaveZeroTaxRate = dataBizLogic.IsHaveZeroTaxRate();
            // Hooks the remove event of the removable list item to SearchItemRemoveClick. This
            // runs before the early return, so the handler is wired even when the rest of setup is
            // skipped.
            _mRemoveItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(SearchItemRemoveClick);
            if (!CanInitialize())
            {
                // Returning here leaves InitializeSetting, the paging-area collapse and the
                // message listener undone, so the view model keeps only its field defaults.
                return;
            }
            InitializeSetting();
            // This is set after InitializeSetting, so Collapsed is the value that stands once the
            // constructor finishes, whatever InitializeSetting assigned.
            SCFormVisibily = Visibility.Collapsed;
            // The listener is registered last, so listening starts only after the settings and the
            // paging visibility above are in place.
            RegisterMessageListener();
        }
    }
}
