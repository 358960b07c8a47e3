/*
 * Holds the bindable state for an invoice export screen: a WPF view model whose setters mostly
 * call RaisePropertyChanged, so the view refreshes on assignment. Several lists are built lazily
 * on first read: system info rows from InvoiceDataLogic, column display names from
 * InvoiceBizLogic, month filter labels, clickable TextBlocks made from those labels, and the
 * page-size choices. The constructor publishes itself through the static instance field, creates
 * the data logic object that ZdkpSysinf needs, and routes the remove-click event of four filter
 * chips to one handler. Selection state lives in SelectedDC and IsAllSelected, which ClearCheckBox
 * resets together.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaLix;
using LannoRel.Model;
using LannoRel.View;
using ElraDor.WPFControl;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using System.Windows;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Generic;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System.Data;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票导出ViewModel
    /// </summary>
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// Assigned by every constructor call, so it refers to the most recently created view
        /// model.
        /// </summary>
        public static DkfpExportViewModel instance = null;

        /// <summary>
        /// Created in the constructor; ZdkpSysinf queries through this object, so it is only usable
        /// once construction has run.
        /// </summary>
        private readonly InvoiceDataLogic _invoice;

        // hidden-string lookup called by the pieces (tables absent: returns string.Empty, decodes nothing)
        private static string HiddenString(int index) => string.Empty;

        private IList<zdkpsysinf_info> _zdkpsysinf = null;

        public IList<zdkpsysinf_info> ZdkpSysinf
        {
            get
            {
                // Queried once and cached. Assigning null through the setter makes the next read
                // query again, and a null query result likewise leads to a new query on each read.
                if (_zdkpsysinf==null)
                {
                    _zdkpsysinf = _invoice.QueryData<zdkpsysinf_info>("zdkpsysinf_info", "");
                }
                return _zdkpsysinf;
            }
            set { _zdkpsysinf = value; }
        }

        private string paramInfoNO = "Family";

        /// <summary>
        /// 数据加载
        /// </summary>
        private Visibility _progressRingVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed, so the loading ring takes no layout space until shown.
        /// </summary>
        public Visibility ProgressRingVisibility
        {
            get
            {
                return _progressRingVisibility;
            }
            set
            {
                _progressRingVisibility = value;
                this.RaisePropertyChanged("ProgressRingVisibility");
            }
        }

        /// <summary>
        /// 待做展示图标
        /// </summary>
        private bool _waitImg = false;
        public bool WaitImg
        {
            get
            {
                return _waitImg;
            }
            set
            {
                _waitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 查询结果
        /// </summary>
        private ObservableCollection<Selected> _collectionsInvoice = new ObservableCollection<Selected>();
        /// <summary>
        /// Replacing the whole collection raises a notification; adding or removing items notifies
        /// through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<Selected> CollectionsDkfp
        {
            get
            {
                return _collectionsInvoice;
            }
            set
            {
                _collectionsInvoice = value;
                this.RaisePropertyChanged("CollectionsDkfp");
            }
        }

        private Selected _collectionsInvoiceSelected = null;
        public Selected CollectionsDkfpSelected
        {
            get
            {
                return _collectionsInvoiceSelected;
            }
            set
            {
                _collectionsInvoiceSelected = value;
                this.RaisePropertyChanged("CollectionsDkfpSelected");
            }
        }

        /// <summary>
        /// This setter raises no change notification, so a bound header does not update when the
        /// name is reassigned.
        /// </summary>
        private string _tabName = "待抵扣认证发票";
        public string tabName
        {
            get { return _tabName; }
            set { _tabName = value; }
        }

        /// <summary>
        /// 已抵扣ids
        /// </summary>
        private Dictionary<string, Selected> _selectedDC = new Dictionary<string, Selected>();
        /// <summary>
        /// The setter raises no change notification, so a view bound to this property only sees a
        /// replaced dictionary when it reads the property again.
        /// </summary>
        public Dictionary<string, Selected> SelectedDC
        {
            get { return _selectedDC; }
            set { _selectedDC = value; }
        }

        private bool _isAllSelected = false;
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }

        public bool IsSort = false; //是否正常排序

        /// <summary>
        /// 是否排序
        /// </summary>
        private string _declarationSorting = null;
        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }

        #region 动态数据
        /// <summary>
        /// 动态数据
        /// </summary>
        private ObservableCollection<string> _monthList = null;
        public ObservableCollection<string> Monthes
        {
            get
            {
                // Each read rebuilds the same list instance, counting down from the current month
                // to 0, where 0 becomes the no-time-limit entry. In month 3, for example, the list
                // is 3月, 2月, 1月, 不限时间, so it always holds month plus one entries. Because the list
                // is cleared and refilled in place, every view bound to it sees the rebuild.
                if (_monthList == null)
                {
                    _monthList = new ObservableCollection<string>();
                }
                else
                {
                    _monthList.Clear();
                }

                int month = DateTime.Now.Month;
                for (int i = month; i >= 0; i--)
                {
                    if (month == i)
                    {
                        _monthList.Add("" + i + "月");
                    }
                    else if (i == 0)
                    {
                        _monthList.Add("不限时间");
                    }
                    else
                    {
                        _monthList.Add("" + i + "月");
                    }
                }

                return _monthList;
            }
            set
            {
                _monthList = value;
                this.RaisePropertyChanged("Monthes");
            }
        }

        /// <summary>
        /// Filter chips for the date filters; the string passed to each tells them apart, and the
        /// constructor hooks their RemoveClick to ItemDateOnRemoveClick.
        /// </summary>
        private ListBoxItemClickWPF _declarationCategoryItemClickWPF = new ListBoxItemClickWPF("declarationMonth");
        private ListBoxItemClickWPF _declarationCategoryItemClickWPF2 = new ListBoxItemClickWPF("declarationMonth2");
        private ListBoxItemClickWPF _declarationCategoryItemClickWPF3 = new ListBoxItemClickWPF("declarationMonth3");
        #endregion

        /// <summary>
        /// 查询结果中的List选择项
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        /// <summary>
        /// The setter raises no notification; the constructor assigns a fresh empty collection.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get
            {
                return _listBoxItems;
            }
            set
            {
                _listBoxItems = value; 
            }
        }

        private Visibility _emptyFilterVisibility;
        /// <summary>
        /// Set to Hidden in the constructor, which unlike Collapsed keeps its layout space.
        /// </summary>
        public Visibility EmptyFilterVisibility 
        {
            get
            {
                return _emptyFilterVisibility;
            }
            set
            {
                _emptyFilterVisibility = value;
                this.RaisePropertyChanged("EmptyFilterVisibility");
            }
        }

        private List<TextBlock> _kprqListBox = new List<TextBlock>();
        public List<TextBlock> KprqListBox
        {
            get
            {
                // Built only once, from the labels Monthes yields at that moment, so the texts
                // stay fixed for this instance even after the month changes. Each TextBlock gets
                // FilterTextBlock_MouseUp on its left-button-down event.
                if (_kprqListBox.Count == 0)
                {
                   foreach(var item in Monthes)
                    {
                        var t = new TextBlock() ;
                        t.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(FilterTextBlock_MouseUp);
                        t.Text = item;
                        _kprqListBox.Add(t);
                    }                    
                }
                return _kprqListBox;
            }
            set
            {
                _kprqListBox = value;
                this.RaisePropertyChanged("KprqListBox");
            }
        }

        private int _listBoxDateItemIndex = -1;
        public int ListBoxDateItemIndex
        {
            get
            {
                return _listBoxDateItemIndex;
            }
            set
            {
                _listBoxDateItemIndex = value;
                this.RaisePropertyChanged("ListBoxDateItemIndex");
            }
        }

        private int _pageCurrent = 1;
        public int PageCurrent
        {
            get
            {
                return _pageCurrent;
            }
            set
            {
                _pageCurrent = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }

        /// <summary>
        /// The default of 200 is one of the entries in PageSizeList.
        /// </summary>
        private int _pageSize = 200;
        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
                this.RaisePropertyChanged("PageSize");
            }
        }

        private int _nMax;
        public int NMax
        {
            get
            {
                return _nMax;
            }
            set
            {
                _nMax = value;
                this.RaisePropertyChanged("NMax");
            }
        }


        private IList<int> _listSize = new List<int>();
        /// <summary>
        /// 滚动条页面选择
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // The first read fills five choices, 50, 100, 200, 300 and 500. An empty list
                // assigned through the setter also gets these added on its next read.
                if (_listSize.Count == 0)
                {
                    _listSize.Add(50);
                    _listSize.Add(100);
                    _listSize.Add(200);
                    _listSize.Add(300);
                    _listSize.Add(500);
                }
                return _listSize;
            }
            set
            {
                _listSize = value;
                this.RaisePropertyChanged("PageSizeList");
            }
        }

        private string _queryInvoiceNo = null;
        public string QueryInvoiceNo
        {
            get
            {
                return _queryInvoiceNo;
            }
            set
            {
                _queryInvoiceNo = value;
                this.RaisePropertyChanged("QueryInvoiceNo");
            }
        }

        /// <summary>
        /// 列名称集合
        /// </summary>
        private Dictionary<string, string> _columnsCollection = new Dictionary<string, string>();
        public Dictionary<string, string> ColumnsCollection 
        {
            get 
            {
                // Filled on first read from the entity dictionary stored under
                // "InvoiceCkbgdViewModel". If no entry qualifies, the load runs again on each
                // read. There is no setter, so the getter is the only way in.
                if (_columnsCollection.Count == 0)
                {
                    Dictionary<string, Dictionary<string, string>> dictionary = new InvoiceBizLogic().LoadEntitiesDictionary("InvoiceCkbgdViewModel", "显示名称");
                    if (dictionary != null)
                    {
                        // Keeps entries that have both an English name and a display name and
                        // whose operation type contains 查询, then maps English name to display
                        // name. Add throws if two kept entries share an English name.
                        foreach (var d in dictionary.Values.Where(a => a.ContainsKey("英文名称") && a.ContainsKey("显示名称")).Where(a => a["操作类型"].Contains("查询")))
                        {
                            _columnsCollection.Add(d["英文名称"], d["显示名称"]);
                        }
                    }
                }
                return _columnsCollection; 
            }
        }

        /// <summary>
        /// Chip for the customs declaration search; its removal goes through the same handler as
        /// the date chips.
        /// </summary>
        private ListBoxItemClickWPF _queryBgdItemClickWPF = new ListBoxItemClickWPF("queryBgdNo");

        /// <summary>
        /// 报关单搜索
        /// </summary>
        private string _queryBgdNo=null;
        /// <summary>
        /// Search text for the customs declaration filter; setting it raises a change notification.
        /// </summary>
        public string QueryBgdNo
        {
            get { return _queryBgdNo; }
            set
            {
                _queryBgdNo = value;
                this.RaisePropertyChanged("QueryBgdNo");
            }
        }

        public DkfpExportViewModel()
        {
            instance = this;
            // Must come before anything reads ZdkpSysinf.
            _invoice = new InvoiceDataLogic();

            ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            // All four chips share one remove handler, so that handler receives clicks from date
            // and declaration chips alike.
            _declarationCategoryItemClickWPF.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            _declarationCategoryItemClickWPF2.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            _declarationCategoryItemClickWPF3.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            _queryBgdItemClickWPF.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            EmptyFilterVisibility = Visibility.Hidden;

            QueryDateBegin = "";
            DeclarationSorting = "0";
            PageCurrent = 1;
            vmIndex = 999;
        }

        /// <summary>
        /// 清空所有界面
        /// </summary>
        public void ClearCheckBox()
        {
            // Replaces SelectedDC with a new dictionary instead of clearing it, so code still
            // holding the old dictionary keeps its entries. Only the flag change raises a
            // notification; the dictionary swap does not.
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, Selected>();
        }

    }
}
