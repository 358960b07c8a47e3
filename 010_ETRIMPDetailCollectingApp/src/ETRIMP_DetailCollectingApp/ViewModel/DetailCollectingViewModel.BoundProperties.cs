/*
 * Holds the WPF view model's bindable state for a declaration list screen: the search box, paging,
 * column visibility flags and the collections behind the grid. Most setters store the value in a
 * backing field and then raise PropertyChanged, so bound controls refresh. A few setters do more:
 * DeclarationsCollection puts a single placeholder row in place of an empty collection,
 * ColumnsDecalre also updates GroupByCurrentNum, and IsDeclare switches NsbVisibility. TableName,
 * AllSelectedCollection, GridColumnsCollection, DeclarationColumns and DeclarationSorting raise no
 * notification, so a binding only sees their new value the next time it reads them. The
 * PageSizeList getter fills in default page sizes the first time it is read while empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using DetailEntities;
using DetailEntities.SC;
using Entities;
using ElraDor.Helper;
using ElraDor.WPFControl;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// MVVM 的  VM 
    /// </summary>
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 变量

        #region 当前查询 表名
        /// <summary>
        /// 描述：当前查询 表名
        /// </summary>
        public string TableName
        {
            get
            {
                return _tableName;
            }

            // No PropertyChanged is raised here, so views bound to TableName do not update when it
            // is reassigned; code that reads it later gets the current value.
            set
            {
                _tableName = value;
            }
        }
        #endregion


        #endregion


        #region Public Atts

        public ObservableCollection<Selected> DeclarationsCollection
        {
            set
            {
                // The incoming collection must not be null, because Count is read before anything
                // else.
                if (value.Count == 0)
                {
                    // An empty assignment is swapped for a new collection holding one hwcksb_info
                    // item, so assigning zero rows leaves Count at 1 and the grid still has one
                    // row to show.
                    ObservableCollection<Selected> ss = new ObservableCollection<Selected>();
                    ss.Add(new hwcksb_info());
                    this._declarationsCollection = ss;
                }
                else
                {
                    // Any non-empty collection is kept as the same instance, so later Add or
                    // Remove calls on it reach the view through ObservableCollection's own events.
                    this._declarationsCollection = value;
                }
                // Raised after either branch, so bindings always receive the collection that was
                // actually stored, placeholder included.
                base.RaisePropertyChanged("DeclarationsCollection");
            }
            get { return this._declarationsCollection; }
        }

        public ObservableCollection<Selected> AllSelectedCollection
        {
            // Setting this raises no notification; only changes made inside the current collection
            // reach the UI.
            set { allSelectedCollection = value; }
            get { return allSelectedCollection; }
        }

        /// <summary>
        /// 数据列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            // Reassigning the column collection does not notify the view, so the grid keeps the
            // columns it last read until it rebinds.
            set { _gridColumnsCollection = value; }
            get { return _gridColumnsCollection; }
        }

        /// <summary>
        /// 报关单显示列字典
        /// 编号：字段显示名称
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            // Plain storage with no notification; the dictionary maps a column number to its
            // display name, as the summary states.
            set { declarationColumns = value; }
            get { return declarationColumns; }
        }


        /// <summary>
        /// 常用表头
        /// </summary>
        public ColumnTemp ImportanceCommanCollectionItem
        {
            set
            {
                this._importanceCommanCollectionItem = value;
                // nameof keeps the raised name in step with the property if it is renamed.
                RaisePropertyChanged(nameof(ImportanceCommanCollectionItem));
            }
            get { return _importanceCommanCollectionItem; }
        }

        /// <summary>
        /// 常用表头
        /// </summary>
        public int ImportanceCommanCollectionIndex
        {
            set
            {
                this._importanceCommanCollectionIndex = value;
                RaisePropertyChanged(nameof(ImportanceCommanCollectionIndex));
            }
            get { return _importanceCommanCollectionIndex; }
        }

        public ObservableCollection<ColumnTemp> ColumnsDecalre
        {
            set
            {
                this._columnsDecalre = value;
                // GroupByCurrentNum is updated from the new count before ColumnsDecalre is
                // announced; for example, a collection of 3 items gives "3载". A null value would
                // throw here before anything is raised.
                GroupByCurrentNum = string.Format("{0}载", value.Count);
                base.RaisePropertyChanged("ColumnsDecalre");
            }
            get { return this._columnsDecalre; }
        }

        /// <summary>
        /// 显示完整菜单
        /// </summary>
        public bool IsDeclare
        {
            set
            {
                Debug.WriteLine("iss");
                // The NsbVisibility set in this branch is overwritten a few lines below, so the
                // visibility always ends up following value alone.
                if (this.AsEntity == null)
                {
                    Debug.WriteLine("SS");
                    NsbVisibility = Visibility.Collapsed;
                }
                else
                {
                    // Reflection walks every public property of AsEntity and writes its name and
                    // current value to the debug output. Debug.WriteLine calls are compiled out
                    // when DEBUG is not defined.
                    Type type = AsEntity.GetType();
                    PropertyInfo[] properties = type.GetProperties();
                    foreach (PropertyInfo propertyInfo in properties)
                    {
                        Debug.WriteLine("{0}_{1}_//", propertyInfo.Name + "= " + propertyInfo.GetValue(this.AsEntity, null));
                    }
                }


                // false collapses the NSB area and true makes it visible; this runs whether
                // AsEntity is null or not.
                if (value == false)
                {
                    NsbVisibility = Visibility.Collapsed;
                }
                else
                {
                    NsbVisibility = Visibility.Visible;
                }
                // The field is stored only after NsbVisibility is updated, so handlers of the
                // IsDeclare change already see the matching visibility.
                this._isDeclare = value;
                RaisePropertyChanged("IsDeclare");
            }
            get { return this._isDeclare; }
        }

        /// <summary>
        /// 导入全选按钮
        /// </summary>
        public bool IsAllSelected
        {
            set
            {
                // Stored and announced with no other side effect; any select-all behaviour lives
                // in whatever listens to this change.
                this._isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
            get { return this._isAllSelected; }
        }


        /// <summary>
        /// 屏蔽处理震动
        /// </summary>
        public bool WaitImg
        {
            set
            {
                this._waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
            get { return this._waitImg; }
        }


        #region 搜索框
        /// <summary>
        /// 搜索框
        /// </summary>
        public String SearchItem
        {
            set
            {
                // Setting the text only stores it and notifies the view; no filtering happens in
                // this setter.
                _searchItem = value;
                RaisePropertyChanged("SearchItem");
            }
            get { return _searchItem; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<string> SearchItemDataSouce
        {
            get { return searchItemDataSouce; }
            set
            {
                // The suggestion list is replaced as a whole; assigning a new collection is what
                // raises the change.
                searchItemDataSouce = value;
                RaisePropertyChanged("SearchItemDataSouce");
            }
        }

        /// <summary>
        /// 搜索框水印
        /// </summary>
        public String SearchWatermark
        {
            set
            {
                _searchWatermark = value;
                RaisePropertyChanged("SearchWatermark");
            }
            get { return _searchWatermark; }
        }

        /// <summary>
        /// 搜索框可视
        /// </summary>
        public Visibility SearchVis
        {
            set
            {
                // Controls whether the search box is shown; the value is stored as given.
                _searchVis = value;
                RaisePropertyChanged("SearchVis");
            }
            get { return _searchVis; }
        }


        #endregion


        /// <summary>
        /// 报关单依报关单编号 查询
        /// </summary>
        public string QueryBgdNo
        {
            set
            {
                // The declaration number used for querying is only stored here, and the query
                // itself is triggered elsewhere.
                _queryBgdNo = value;
                RaisePropertyChanged("QueryBgdNo");
            }
            get { return _queryBgdNo; }
        }


        /// <summary>
        /// listBoxItems
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            set
            {
                // Replacing the list of clickable items refreshes the bound list box through the
                // raised change.
                this._listBoxItems = value;
                RaisePropertyChanged("ListBoxItems");
            }
            get { return _listBoxItems; }
        }

        /// <summary>
        /// emptyFilter 的显示控制
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            set
            {
                // The empty-filter and empty-message visibilities are independent properties;
                // neither setter changes the other.
                this._emptyFilterVisibility = value;
                RaisePropertyChanged("EmptyFilterVisibility");
            }
            get { return _emptyFilterVisibility; }
        }

        /// <summary>
        /// 为空显示
        /// </summary>
        public Visibility WuMessageVisibility
        {
            set
            {
                this._wuMessageVisibility = value;
                RaisePropertyChanged("WuMessageVisibility");
            }
            get { return _wuMessageVisibility; }
        }

        /// <summary>
        /// 报关单列表 正在排序的 列
        /// </summary>
        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set
            {
                // The sort column is stored silently, with no PropertyChanged, so nothing bound to
                // it refreshes.
                _declarationSorting = value;
            }
        }

        /// <summary>
        /// 分页当前
        /// </summary>
        public int PageCurrent
        {
            set
            {
                // Any int is stored with no range check against NMax, so the caller must keep the
                // current page between 1 and NMax.
                _pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
            get { return _pageCurrent; }
        }

        /// <summary>
        /// 单页数量
        /// </summary>
        public int PageSize
        {
            set
            {
                // The page size is not checked against PageSizeList, so values outside that list
                // are also accepted.
                _pageSize = value;
                RaisePropertyChanged("PageSize");
            }
            get { return _pageSize; }
        }

        /// <summary>
        /// 最大页数
        /// </summary>
        public int NMax
        {
            set
            {
                // The maximum page count is stored as given; nothing here recomputes it from
                // PageSize.
                _nMax = value;
                RaisePropertyChanged("NMax");
            }
            get { return _nMax; }
        }

        /// <summary>
        /// 分页大小列表
        /// </summary>
        public IList<int> PageSizeList
        {
            set
            {
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
            get
            {
                // On the first read of an empty list, the getter adds 50, 100, 200, 300 and 500 in
                // that order and raises no notification. A list assigned through the setter must
                // be non-null and, if empty, writable, because the next read adds to that same
                // instance.
                if (_pageSizeList.Count == 0)
                {
                    _pageSizeList.Add(50);
                    _pageSizeList.Add(100);
                    _pageSizeList.Add(200);
                    _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }
                return _pageSizeList;
            }
        }

        /// <summary>
        /// 列是否为数字
        /// </summary>
        public Visibility ColumnIntVisibility
        {
            set
            {
                // The two column visibility flags are set separately, so a caller that switches
                // column types must update both.
                _columnIntVisibility = value;
                RaisePropertyChanged("ColumnIntVisibility");
            }
            get { return _columnIntVisibility; }
        }

        /// <summary>
        /// 列是否包含状态 
        /// </summary>
        public Visibility ColumnStateVisibility
        {
            set
            {
                _columnStateVisibility = value;
                RaisePropertyChanged("ColumnStateVisibility");
            }
            get { return _columnStateVisibility; }
        }


        public Visibility BtnDataMergeVisibility
        {
            set
            {
                // Visibility of the data-merge button column; its width is held separately in
                // BtnDataMergeWidth.
                _btnDataMergeVisibility = value;
                RaisePropertyChanged("BtnDataMergeVisibility");
            }
            get { return _btnDataMergeVisibility; }
        }


        public DataGridLength BtnDataMergeWidth
        {
            set
            {
                // A DataGridLength rather than a double, so the width can be Auto, star or pixel.
                _btnDataMergeWidth = value;
                RaisePropertyChanged("BtnDataMergeWidth");
            }
            get { return _btnDataMergeWidth; }
        }

        /// <summary>
        /// 按钮 全选 是否锁定
        /// </summary>
        public bool IsAllSelectedLeftShow
        {
            set
            {
                // Despite the name, this flag is described as locking the select-all button; it is
                // stored and announced only.
                _isAllSelectedLeftShow = value;
                RaisePropertyChanged("IsAllSelectedLeftShow");
            }
            get { return _isAllSelectedLeftShow; }
        }
        /// <summary>
        /// 显示处理提交
        /// </summary>
        public Visibility XtaiGetDataVisibility
        {
            set
            {
                // Shows or hides the processing/submit indicator; no other state changes with it.
                _xtaiGetDataVisibility = value;
                RaisePropertyChanged("XtaiGetDataVisibility");
            }
            get { return _xtaiGetDataVisibility; }
        }

        public string CopyRight
        {
            set
            {
                _copyRight = value;
                RaisePropertyChanged("CopyRight");
            }
            get { return _copyRight; }
        }
        #endregion
    }

}
