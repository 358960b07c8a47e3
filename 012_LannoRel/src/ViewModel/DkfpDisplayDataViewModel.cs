/*
 * A WPF view model for an invoice deduction page that holds bindable state: the invoice rows, the
 * selection, the paging values, month filters, a column filter and the search text. Each property
 * setter that notifies calls RaisePropertyChanged with its own name after storing the value, so
 * the view rereads it. Several getters load lazily on first read and cache the result in their
 * backing field, so an empty or null field means "not loaded yet". The constructor wires five date
 * filter items to one removal handler, ItemDateOnRemoveClick.
 */
#region 引用命名空间
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using Entities.InvoiceEntities;
using SeldaLix;
using System.Windows.Controls;
using System.Data;
using System.Windows;
using LannoRel.Model;
using Entities;
using ElraDor.WPFControl;
#endregion


namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        #region 时间筛选
        /// <summary>
        /// Data access object that ZdkpSysinf uses for its one cached query.
        /// </summary>
        private readonly InvoiceDataLogic _invoiceDataLogic = new InvoiceDataLogic();
        /// <summary>
        /// Five date filter chips, all created with empty text. The constructor subscribes each
        /// one's RemoveClick to the same handler, so every removal takes one code path.
        /// </summary>
        private ListBoxItemClickWPF _dateFilterItem1 = new ListBoxItemClickWPF("");
        private ListBoxItemClickWPF _dateFilterItem2 = new ListBoxItemClickWPF("");
        private ListBoxItemClickWPF _dateFilterItem3 = new ListBoxItemClickWPF("");
        private ListBoxItemClickWPF _dateFilterItem4 = new ListBoxItemClickWPF("");
        private ListBoxItemClickWPF _dateFilterItem5 = new ListBoxItemClickWPF("");
        #endregion
        #region 私有变量
        /// <summary>
        /// 增值税抵扣总工具
        /// </summary>
        private IList<zdkpsysinf_info> _zdkpSysinf;
        /// <summary>
        /// 进度条显示
        /// </summary>
        private Visibility _progressRingVisibility = Visibility.Collapsed;
        /// <summary>
        /// 是否显示ring
        /// </summary>
        private bool _waitImg;
        /// <summary>
        /// 发票集合
        /// </summary>
        private ObservableCollection<Selected> _collectionsDkfp = new ObservableCollection<Selected>();
        /// <summary>
        /// 选中的发票
        /// </summary>
        private Selected _collectionsDkfpSelected;
        /// <summary>
        /// 存放选中发票的字典
        /// </summary>
        private Dictionary<string, Selected> _selectedDC = new Dictionary<string, Selected>();
        /// <summary>
        /// 页面是否全选
        /// </summary>
        private bool _isAllSelected;
        /// <summary>
        /// 判断是否调用Sort方法（排序）
        /// </summary>
        public bool IsSort;
        /// <summary>
        /// 清单月份集合
        /// </summary>
        private ObservableCollection<string> _monthes;
        /// <summary>
        /// 清单月列表
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        /// <summary>
        /// 下拉列表
        /// </summary>
        private ObservableCollection<ColumnTemp> _comboBoxFilterCollections;
        /// <summary>
        /// 下拉列表框选择将使用的搜索SQL语句
        /// </summary>
        private ColumnTemp _comBoxFilterText;
        /// <summary>
        /// 控制“打开文件夹”图标显示的附属变量
        /// </summary>
        private Visibility _emptyFilterVisibility = Visibility.Hidden;
        /// <summary>
        /// 页面底部的月份集合
        /// </summary>
        private List<TextBlock> _kprqListBox = new List<TextBlock>();
        /// <summary>
        /// 录入日期列表当前选中索引
        /// </summary>
        private int _listBoxDateItemIndex = -1;
        /// <summary>
        /// 销项类型列表当前选中索引
        /// </summary>
        private int _listBoxZtcxItemIndex = -1;
        /// <summary>
        /// 当前页数
        /// </summary>
        private int _pageCurrent = 1;
        /// <summary>
        /// 页面尺寸
        /// </summary>
        private int _pageSize = 200;
        /// <summary>
        /// 最大页数
        /// </summary>
        private int _nMax;
        /// <summary>
        /// 页面尺寸数值列表（50条，100条...）
        /// </summary>
        private IList<int> _pageSizeList = new List<int>();
        /// <summary>
        /// 输入的发票代码/号码
        /// </summary>
        private string _queryInvoiceNo;
        /// <summary>
        /// Maps a column's "field" value to its display "name". It is filled once by the
        /// ColumnsCollection getter, and an empty dictionary there means it is not loaded yet.
        /// </summary>
        private Dictionary<string, string> _columnsCollection = new Dictionary<string, string>();
        /// <summary>
        /// Backing field for DeclarationSorting. Its setter raises no change notification.
        /// </summary>
        private string _declarationSorting;
        #endregion

        #region 构造函数
        /// <summary>
        /// Each filter item has its own RemoveClick event, so the order of these subscriptions does
        /// not affect the handling.
        /// </summary>
        public DkfpDisplayDataViewModel()
        {
            _dateFilterItem3.RemoveClick += ItemDateOnRemoveClick;
            _dateFilterItem1.RemoveClick += ItemDateOnRemoveClick;
            _dateFilterItem2.RemoveClick += ItemDateOnRemoveClick;
            _dateFilterItem4.RemoveClick += ItemDateOnRemoveClick;
            _dateFilterItem5.RemoveClick += ItemDateOnRemoveClick;
        }
        #endregion

        #region 公共属性
        #region 业务变量
        /// <summary>
        /// 发票代码工具属性
        /// </summary>
        public IList<zdkpsysinf_info> ZdkpSysinf
        {
            get
            {
                // The query runs with two empty string arguments and its result is cached. If the
                // query returns null, the query is tried again on each read.
                if (null == _zdkpSysinf)
                {
                    _zdkpSysinf = _invoiceDataLogic.QueryData<zdkpsysinf_info>("", "");
                }
                return _zdkpSysinf;
            }
        }


        /// <summary>
        /// 绑定是否显示环城进度条
        /// </summary>
        public Visibility ProgressRingVisibility
        {
            // Starts as Collapsed, so the progress ring is hidden until a caller sets it.
            get { return _progressRingVisibility; }
            set { _progressRingVisibility = value; RaisePropertyChanged("ProgressRingVisibility"); }
        }

        /// <summary>
        /// 是否显示ring
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        /// <summary>
        /// 发票集合
        /// </summary>
        public ObservableCollection<Selected> CollectionsDkfp
        {
            get { return _collectionsDkfp; }
            // Assigning a new collection raises the notification. Adds and removes on the existing
            // ObservableCollection notify the view on their own and do not go through this setter.
            set
            {
                _collectionsDkfp = value;
                RaisePropertyChanged("CollectionsDkfp");
            }
        }
        /// <summary>
        /// 表格当前选中的发票
        /// </summary>
        public Selected CollectionsDkfpSelected
        {
            get { return _collectionsDkfpSelected; }
            set { _collectionsDkfpSelected = value; RaisePropertyChanged("CollectionsDkfpSelected"); }
        }
        /// <summary>
        /// 当前页Tab的标题
        /// </summary>
        public string tabName
        {
            // Fixed tab title with no backing field.
            get { return "发票抵扣"; }
        }
        /// <summary>
        /// 存放选中发票的字典
        /// </summary>
        public Dictionary<string, Selected> SelectedDC
        {
            get { return _selectedDC; }
            // The setter raises no PropertyChanged, so a binding keeps showing the old dictionary
            // after a replacement.
            set { _selectedDC = value; }
        }
        /// <summary>
        /// 检查页面是否全选
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }
        #endregion

        #region 清单月
        /// <summary>
        /// 查询月份列表
        /// </summary>
        public ObservableCollection<string> Monthes
        {
            get
            {
                // The getter rebuilds the list on every read. It reuses the same instance after
                // the first read: the list is cleared and refilled, so a collection assigned
                // through the setter is also emptied and refilled on the next read.
                if (null == _monthes)
                {
                    _monthes = new ObservableCollection<string>();
                }
                else
                {
                    _monthes.Clear();
                }
                // The month comes from the system clock and counts down to 0. For example, in
                // March (Month = 3) the list is "3月", "2月", "1月", "全年". Only i == 0 yields "全年",
                // and since Month is at least 1, the first entry is always the current month.
                int iQuerySelectedMonth = DateTime.Now.Month;
                for (int i = iQuerySelectedMonth; i >= 0; i--)
                {
                    if (iQuerySelectedMonth == i)
                    {
                        _monthes.Add(i + "月");
                    }
                    else
                    {
                        if (i == 0)
                        {
                            _monthes.Add("全年");
                        }
                        else
                        {
                            _monthes.Add(i + "月");
                        }
                    }
                }
                return _monthes;
            }
            set
            {
                _monthes = value;
                RaisePropertyChanged("Monthes");
            }
        }
        #endregion

        #region 下拉列表
        /// <summary>
        /// 下拉列表
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value; }
        }
        /// <summary>
        ///BuilDataSql组装SQL的（过滤）需要的下拉列表框的数据集合
        /// </summary>
        public ObservableCollection<ColumnTemp> ComboBoxFilterCollections
        {
            get { return _comboBoxFilterCollections; }
            set
            {
                _comboBoxFilterCollections = value;
                RaisePropertyChanged("ComboBoxFilterCollections");
            }
        }

        /// <summary>
        /// 下拉列表框选择将使用的搜索SQL语句
        /// </summary>
        public ColumnTemp ComBoxFilterText
        {
            get
            {
                return _comBoxFilterText;
            }
            set
            {
                _comBoxFilterText = value;
                // Picking another filter column clears the search text first. Because of this
                // order, QueryInvoiceNo's notification is raised before ComBoxFilterText's.
                QueryInvoiceNo = "";
                RaisePropertyChanged("ComBoxFilterText");
            }
        }

        /// <summary>
        /// 控制“打开文件夹”图标显示的附属变量
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            // Starts as Hidden, so the "open folder" icon is not shown at first.
            get { return _emptyFilterVisibility; }
            set
            {
                _emptyFilterVisibility = value;
                RaisePropertyChanged("EmptyFilterVisibility");
            }

        }
        #endregion

        #region 页面底部
        /// <summary>
        /// 页面底部有月份的集合
        /// </summary>
        public List<TextBlock> KprqListBox
        {
            get
            {
                // The month labels are built only when the list is empty. Reading Monthes here
                // also rebuilds _monthes. Each TextBlock gets a MouseLeftButtonDown subscription
                // to TextBlockMouseLeftButtonDownAction. The labels stay fixed from the first
                // read, so a later change of month does not appear unless the list is replaced or
                // emptied.
                if (0 == _kprqListBox.Count)
                {
                    foreach (var item in Monthes)
                    {
                        TextBlock tb = new TextBlock();
                        tb.MouseLeftButtonDown += TextBlockMouseLeftButtonDownAction;
                        tb.Text = item;
                        _kprqListBox.Add(tb);
                    }
                }
                return _kprqListBox;
            }
            set
            {
                _kprqListBox = value;
                RaisePropertyChanged("KprqListBox");
            }
        }
        /// <summary>
        /// 清单月列表选择项
        /// </summary>
        public int ListBoxDateItemIndex
        {
            // -1 means no item is selected, following the WPF SelectedIndex convention.
            get { return _listBoxDateItemIndex; }
            set { _listBoxDateItemIndex = value; RaisePropertyChanged("ListBoxDateItemIndex"); }
        }
        /// <summary>
        /// 销项类型列表选择项
        /// </summary>
        public int ListBoxZtcxItemIndex
        {
            // Also starts at -1, meaning no item is selected.
            get { return _listBoxZtcxItemIndex; }
            set { _listBoxZtcxItemIndex = value; RaisePropertyChanged("ListBoxZtcxItemIndex"); }
        }
        /// <summary>
        /// 当前页数
        /// </summary>
        public int PageCurrent
        {
            // The page number starts at 1.
            get { return _pageCurrent; }
            set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }
        /// <summary>
        /// 当前页面尺寸；每页数据量
        /// </summary>
        public int PageSize
        {
            // The default of 200 is one of the options that PageSizeList offers.
            get { return _pageSize; }
            set { _pageSize = value; RaisePropertyChanged("PageSize"); }
        }
        /// <summary>
        /// 最大页数
        /// </summary>
        public int NMax
        {
            // Holds the largest page number. Its default of 0 stands until a caller sets it.
            get { return _nMax; }
            set { _nMax = value; RaisePropertyChanged("NMax"); }
        }

        /// <summary>
        /// 页面尺寸数值列表
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // The five size options are added only when the list is empty, so repeated reads
                // do not duplicate them. A list assigned through the setter is returned as it is
                // if it is non-empty.
                if (0 == _pageSizeList.Count)
                {
                    _pageSizeList.Add(50);
                    _pageSizeList.Add(100);
                    _pageSizeList.Add(200);
                    _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }
                return _pageSizeList;
            }
            set
            {
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }
        #endregion

        #region 页面上部

        /// <summary>
        /// 输入要查询的发票代码号码
        /// </summary>
        public string QueryInvoiceNo
        {
            get { return _queryInvoiceNo; }
            set
            {
                _queryInvoiceNo = value;
                RaisePropertyChanged("QueryInvoiceNo");
            }
        }
        /// <summary>
        /// 下拉列表框的List
        /// </summary>
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                if (0 == _columnsCollection.Count)
                {
                    // Loads the column definitions for "dkfp_info", keyed by "name". If the result
                    // is null, the dictionary stays empty and the load is tried again on the next
                    // read.
                    var r = new InvoiceBizLogic().LoadEntitiesDictionary("dkfp_info", "name");
                    if (null != r)
                    {
                        // Keeps only columns whose "show" entry converts to 1, and drops those
                        // whose "field" is "gx_yf" or "gx_ff". Each kept column is added as field
                        // to name. Dictionary.Add throws if two kept columns share the same
                        // "field" value.
                        foreach (var item in r.Values.Where(v => Convert.ToInt32(v.Where(f => f.Key.Equals("show")).FirstOrDefault().Value) == 1).Where(v => !((v.Where(w => w.Key.Equals("field")).FirstOrDefault().Value == "gx_yf")
                                                                                                                                           || (v.Where(w => w.Key.Equals("field")).FirstOrDefault().Value == "gx_ff"))))
                            _columnsCollection.Add(item["field"], item["name"]);
                    }
                }
                // The same cached dictionary is returned on every read once it holds entries.
                return _columnsCollection;
            }
        }

        #endregion
        #endregion

    }
}
