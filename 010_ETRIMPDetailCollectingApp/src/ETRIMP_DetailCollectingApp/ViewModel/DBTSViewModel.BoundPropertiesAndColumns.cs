/*
 * A partial view model exposing bindable state for a declaration list screen (selection, search,
 * paging, visibility) and building its DataGrid columns at runtime from entity column metadata.
 * QueryDeclarations drives the flow: it clears the selection, calls InitDeclarationColumns to fill
 * DeclarationColumns with flagged fields, calls SetEntityAttribute, then calls
 * AddDeclarationColumns to rebuild the grid after its first column, and finally runs QueryData.
 * AddOperationColumn supplies that first column, a header checkbox tied to IsAllSelected.
 * GetDacalreList reloads ColumnsDecalre and then either dispatches a period restore to the UI
 * thread or queries directly. DeclarationColumns, GridColumnsCollection and checkedRows are shared
 * across these methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using ElraDor.Helper;
using ElraDor.WPFControl;
using DetailEntities;
using TorvoNix;
using Entities;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 统计表申报
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        public bool IsDeclare
        {
            // The getter also sets BtnCancelSbVisibility. It ends Visible only when EntityName is
            // "dbtsd_info" and NeedIdfa is false, and Collapsed otherwise. With no shared instance
            // it returns true and leaves the visibility alone.
            get {
                if (DetailCollectingViewModel.instance != null)
                {
                    this.BtnCancelSbVisibility = Visibility.Visible;
                    if (!String.Equals(this.EntityName, "dbtsd_info") || DetailCollectingViewModel.instance.NeedIdfa)
                    {
                        this.BtnCancelSbVisibility = Visibility.Collapsed;
                    }
                    return DetailCollectingViewModel.instance.NeedIdfa;
                }
                else
                {
                    return true;
                }
            }
            // The value is stored on the shared DetailCollectingViewModel instance, not here.
            // Without that instance the change is dropped, yet notification still fires and the
            // getter then reports true.
            set{
                if (DetailCollectingViewModel.instance != null)
                {
                    DetailCollectingViewModel.instance.NeedIdfa = value;
                }
                this.RaisePropertyChanged("IsDeclare");
            }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set { isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// 请稍等图片
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set { waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// 搜索内容
        /// </summary>
        public string SearchItem
        {
            get { return _searchItem; }
            set { _searchItem = value; RaisePropertyChanged("SearchItem"); }
        }

        public string SearchWatermark
        {
            get { return searchWatermark; }
            set { searchWatermark = value; RaisePropertyChanged("SearchWatermark"); }
        }

        /// <summary>
        /// 数据查询区域显示
        /// </summary>
        public Visibility SearchVis
        {
            get { return searchVis; }
            set { searchVis = value; RaisePropertyChanged("SearchVis"); }
        }

        /// <summary>
        /// QueryBgdNo
        /// </summary>
        public string QueryBgdNo
        {
            get { return queryBgdNo; }
            set { queryBgdNo = value; RaisePropertyChanged("QueryBgdNo"); }
        }

        /// <summary>
        /// 排序方式
        /// </summary>
        public string DeclarationSorting
        {
            get { return declarationSorting; }
            // Unlike the other setters, this one raises no change notification, so bound views
            // only see the new value when they read it again.
            set { declarationSorting = value; }
        }

        /// <summary>
        /// 查询搜索框
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value; RaisePropertyChanged("ListBoxItems"); }
        }

        public Visibility EmptyFilterVisibility
        {
            get { return emptyFilterVisibility; }
            set { emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public int PageCurrent
        {
            get { return pageCurrent; }
            set { pageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }

        /// <summary>
        /// 每页显示数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; RaisePropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        public int NMax
        {
            get { return nMax; }
            set { nMax = value; RaisePropertyChanged("NMax"); }
        }

        /// <summary>
        /// 每页显示数可选值
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // The defaults are filled in lazily, only while the list is empty. If an empty
                // list is assigned, the next read fills it with 50, 100, 200, 300 and 500. The
                // pageSizeList field must not be null.
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set { pageSizeList = value; RaisePropertyChanged("PageSizeList"); }
        }

        /// <summary>
        /// 数据汇总按钮所在位置宽度
        /// </summary>
        public DataGridLength BtnDataMergeWidth
        {
            get { return btnDataMergeWidth; }
            set { btnDataMergeWidth = value; RaisePropertyChanged("BtnDataMergeWidth"); }
        }

        /// <summary>
        /// 全选左边
        /// </summary>
        public bool IsAllSelectedLeftShow
        {
            get { return isAllSelectedLeftShow; }
            set
            {
                isAllSelectedLeftShow = value; RaisePropertyChanged("IsAllSelectedLeftShow");
            }
        }

        /// <summary>
        /// Returns false when no property metadata comes back, letting a caller stop before
        /// building columns.
        /// </summary>
        private bool LoadEntityProperty()
        {
            this.entityProperties = this.QpQF5DfNKo.GetEntityProperty();
            if (this.entityProperties == null) return false;
            return true;
        }

        private void InitDeclarationColumns(string entityName = "dbts_info")
        {
            // YVro2mcOnT is created on first use and emptied on later calls. The dictionary
            // instance is reused rather than replaced.
            if (this.YVro2mcOnT == null) this.YVro2mcOnT = new Dictionary<string, string>();
            else this.YVro2mcOnT.Clear();
            // "dbts_info_passt" is mapped to "dbts_info", so both entities get the same column
            // metadata.
            if (String.Equals("dbts_info_passt", entityName)) entityName = "dbts_info";
            this.entityColumns = this.QpQF5DfNKo.GetEntityColums(this.entityProperties, entityName);
            var keys = this.entityColumns.Keys;
            foreach(var item in keys)
            {
                // Only columns whose flag field equals "Y" are kept. Each kept entry maps a
                // binding path (the key) to header text (the value), which AddDeclarationColumns
                // later reads.
                if (!String.Equals(this.entityColumns[item]["FieldISIDtienu5BLgGU"], "Y")) continue;
                this.DeclarationColumns.Add(this.entityColumns[item]["FieldNOaJtx9888"].ToString(), this.entityColumns[item]["FieldCNgq9EGoXG"]);
            }
        }

        /// <summary>
        /// 创建动态列
        /// </summary>
        private void AddOperationColumn()
        {
            StringBuilder xaml;
            DataTemplate template;
            CheckBox headerCheckBox;
            DataGridTemplateColumn column;
            #region 添加操作按钮列
            // The header template is parsed from XAML text at runtime. Its checkbox binds two-way
            // to IsAllSelected and fires SelectAll through the DataContext.
            xaml = new StringBuilder();
            xaml.Append("<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"  xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">");
            xaml.Append("<StackPanel Orientation=\"Horizontal\" >");
            xaml.Append("<CheckBox IsChecked=\"{Binding IsAllSelected , Mode=TwoWay}\" Margin=\"2,-1,0,0\" ");
            xaml.Append("Command=\"{Binding DataContext.SelectAll }\" Content=\"操作\"/>");
            xaml.Append("</StackPanel></DataTemplate>");
            template = (DataTemplate)XamlReader.Parse(xaml.ToString());
            // The header object is a separate checkbox. Its DataContext is set to this view model,
            // and it is bound to SelectAll and IsAllSelected.
            headerCheckBox = new CheckBox();
            headerCheckBox.DataContext = this;
            headerCheckBox.SetBinding(CheckBox.CommandProperty, new Binding("DataContext.SelectAll"));
            headerCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAllSelected"));
            column = new DataGridTemplateColumn() { Header = headerCheckBox, HeaderTemplate = template };
            // This column is meant to stay at index 0, because AddDeclarationColumns removes every
            // column except the first.
            this.GridColumnsCollection.Add(column);
            #endregion
        }
        /// <summary>
        /// 查询统计表申报列表
        /// </summary>
        /// <param name="isDec"></param>
        public void GetDacalreList(Boolean isDec)
        {
            Action action = null;
            // The state captures the current period item and index so they can be put back after
            // the declaration list is reloaded.
            PeriodRestoreState state = new PeriodRestoreState();
            state.Owner = this;
            state.PreviousPeriod = this.ImportanceCommanCollectionItem;
            state.PreviousIndex = this.ImportanceCommanCollectionIndex;
            SelectedDCLeftShow.Clear();
            ColumnsDecalre = new ObservableCollection<ColumnTemp>(this.BxXF1raFo2.GetDBTSDeclare_WM<ColumnTemp>(isDec));
            // A non-empty list hands restoring and querying to state.RestorePeriodAndQuery. That
            // call runs synchronously on the UI dispatcher, and the method returns without calling
            // QueryData itself.
            if (this.ColumnsDecalre.Count > 0)
            {
                if (action == null) action = new Action(state.RestorePeriodAndQuery);
                Application.Current.Dispatcher.Invoke(action, new object[0]);
                return;
            }
            if (this.ColumnsDecalre == null) return;

            // An empty list skips the restore and queries straight away.
            this.QueryData();
        }
        /// <summary>
        /// 清除checkbox
        /// </summary>
        public void ClearCheckBox()
        {
            // The header flag is cleared and pushed to the rows through IfAllSelectMethod. Then
            // the remembered checked rows are dropped by replacing the dictionary.
            this.IsAllSelected = false;
            this.IfAllSelectMethod(this.IsAllSelected);
            this.checkedRows = new Dictionary<string, Selected>();
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void RefreshAllSelected()
        {
            // The header ends true only when the list is non-empty and no row is unselected, and
            // false when some but not all rows are selected. With no rows, or no row selected, it
            // stays unchanged. Example: 2 of 3 selected gives false; 3 of 3 gives true; 0 of 3
            // leaves the current value.
            if (this.DeclarationsCollection.Count(t => t.Select == false) == 0 && this.DeclarationsCollection.Count > 0) this.IsAllSelected = true;
            else if (this.DeclarationsCollection.Count(t => t.Select == true) > 0) this.IsAllSelected = false;
        }
        /// <summary>
        /// 查询数据显示
        /// </summary>
        private void QueryDeclarations()
        {
            try
            {
                // Without an entity name nothing is cleared or queried.
                if (string.IsNullOrEmpty(this.EntityName)) return;
                // The order matters: selection is reset, the column map is rebuilt, and only then
                // are grid columns regenerated and data loaded. Any exception is logged with a
                // prefix and not rethrown.
                this.ClearCheckBox();
                #region 初始化字段来源表
                this.InitDeclarationColumns(this.EntityName);
                #endregion

                this.SetEntityAttribute(this.EntityName);
                this.AddDeclarationColumns();
                this.QueryData();
            }
            catch (Exception ex) { this.WriteErrorLog(ex, "统计表申报查询："); }
        }
        private void AddDeclarationColumns()
        {

            #region 添加字段
            // Columns are removed from the end down to index 1, keeping the operation column.
            // Example: with 5 columns, indices 4, 3, 2 and 1 are removed. With 0 or 1 columns the
            // loop does not run.
            int index = this.GridColumnsCollection.Count - 1;
            while (index > 0)
            {
                this.GridColumnsCollection.RemoveAt(index);
                index--;
            }
            foreach (var item in this.DeclarationColumns)
            {
                DataGridColumn column;
                DataGridTextColumn textColumn;
                // Each entry becomes a read-only text column. The header comes from the value and
                // the binding path from the key.
                textColumn = new DataGridTextColumn() { Header = item.Value, Binding = new Binding(item.Key) };
                textColumn.IsReadOnly = true;
                column = textColumn;
                // WPF fills SortMemberPath from the binding path, so this test matches two
                // specific field keys. Only those two columns get a string format on their
                // binding.
                if (column.SortMemberPath.ToString().Equals("手册号") || column.SortMemberPath.ToString().Equals("物料序号"))
                {
                    ((Binding)textColumn.Binding).StringFormat = "Anchor";
                }
                this.GridColumnsCollection.Add(column);
            }
            #endregion
        }
    }
}
