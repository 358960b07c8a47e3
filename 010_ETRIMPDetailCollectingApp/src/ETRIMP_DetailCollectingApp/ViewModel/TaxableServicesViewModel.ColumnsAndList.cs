/*
 * Keeps paging and filter state for a declaration grid, builds that grid's columns, and remembers
 * which rows are checked. Properties raise change notifications through two different helpers, and
 * DeclarationSorting raises none. ShowDataList runs the main sequence: clear the check state, read
 * column metadata for EntityName, rebuild the text columns, then query. LoadDeclarationColumns
 * works on the _dataDic that LoadEntityProperty fills. GetDacalreList chooses where the column
 * list comes from based on the current declare system type. Checked rows are kept in checkedRows,
 * keyed by each row's unique key, and SelectedCustomsCollection merges the visible rows into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorvoNix;
using Entities;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.WPFControl;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// QueryData reads the text of each of these items into filterTexts before it queries.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return listBoxItems; }
            set { listBoxItems = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(5820)); }
        }

        public Visibility EmptyFilterVisibility
        {
            get { return _emptyFilterVisibility; }
            set { _emptyFilterVisibility = value; NotifyPropertyChanged(this, HiddenString(5848)); }
        }

        /// <summary>
        /// Setting this raises no change notification, so bound controls do not refresh when code
        /// assigns it.
        /// </summary>
        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }

        public int PageCurrent
        {
            get { return _pageCurrent; }
            set { _pageCurrent = value; NotifyPropertyChanged(this, HiddenString(5936)); }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; NotifyPropertyChanged(this, HiddenString(5962)); }
        }

        public int NMax
        {
            get { return nMax; }
            set { nMax = value; NotifyPropertyChanged(this, HiddenString(5982)); }
        }

        /// <summary>
        /// The getter fills the list with 50, 100, 200, 300 and 500 whenever it is empty, so an
        /// empty list assigned through the setter is refilled on the next read.
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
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
            set { _pageSizeList = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(5994)); }
        }

        /// <summary>
        /// Returns false when the business logic gives back null, and _dataDic is then left null.
        /// </summary>
        private bool LoadEntityProperty()
        {
            _dataDic = _detailCollectionBizLogic.GetEntityProperty();
            if (_dataDic == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// The existing EwlbEdxaff map is cleared and reused rather than replaced. Metadata rows
        /// from GetEntityColums are passed through a filter, and each remaining row adds one
        /// key/display-name pair to DeclarationColumns, which LoadGridColumns later turns into grid
        /// columns.
        /// </summary>
        private void LoadDeclarationColumns(string tableName = "gjys_sb")
        {
            if (EwlbEdxaff != null)
            {
                ClearStringMap(EwlbEdxaff);
            }
            else
            {
                EwlbEdxaff = new Dictionary<string, string>();
            }

            _entityColumns = _detailCollectionBizLogic.GetEntityColums(_dataDic, tableName);
            foreach (var key in _entityColumns.Keys)
            {
                // Metadata rows whose field does not equal the expected value are skipped, so only
                // those rows become columns.
                if (!TextEqualsValue(_entityColumns[key][(string) HiddenString(6412)], HiddenString(6434)))
                    continue;
                DeclarationColumns.Add(_entityColumns[key][(string) HiddenString(6446)].ToString(),
                    _entityColumns[key][(string) HiddenString(6458)]);
            }
        }

        /// <summary>
        /// 数据集Grid的显示
        /// </summary>
        private void AddCheckBoxColumn()
        {
            // Builds a DataTemplate from concatenated XAML text and a header CheckBox. The
            // CheckBox's Command and IsChecked are bound to properties of this view model, and the
            // finished template column is appended to GridColumnsCollection.
            StringBuilder templateXaml;
            DataTemplate cellTemplate;
            CheckBox headerCheckBox;
            DataGridTemplateColumn column;

            templateXaml = new StringBuilder();
            templateXaml.Append(HiddenString(40900));
            templateXaml.Append(HiddenString(40932));
            templateXaml.Append(HiddenString(41068));
            templateXaml.Append(HiddenString(41184));
            templateXaml.Append(HiddenString(41480));

            cellTemplate = (DataTemplate) ParseXaml(templateXaml.ToString());

            headerCheckBox = new CheckBox();

            // Using this view model as the DataContext lets the two relative binding paths below
            // resolve against its properties.
            SetDataContext(headerCheckBox, this);

            SetElementBinding(headerCheckBox, System.Windows.Controls.Primitives.ButtonBase.CommandProperty,
                new System.Windows.Data.Binding((string) HiddenString(41514)));

            SetElementBinding(headerCheckBox, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new System.Windows.Data.Binding((string) HiddenString(5644)));

            column = new DataGridTemplateColumn();

            SetColumnHeader(column, headerCheckBox);

            SetColumnHeaderTemplate(column, cellTemplate);

            GridColumnsCollection.Add(column);
        }

        /// <summary>
        /// 申报数据集Dictionary的数据加载
        /// </summary>
        private void LoadGridColumns()
        {
            // Removes columns from the end down to index 1 and keeps only the first one, which is
            // the checkbox column when AddCheckBoxColumn ran first. With 5 columns, index starts
            // at 4 and removes 4, 3, 2 and 1, leaving one. Counting down avoids the index shifts
            // that removing from the front would cause.
            var index = CountGridColumns(GridColumnsCollection) - 1;
            while (index >= 1)
            {
                GridColumnsCollection.RemoveAt(index);
                index--;
            }

            DataGridColumn column;
            DataGridTextColumn textColumn;
            foreach (KeyValuePair<string, string> item in DeclarationColumns)
            {
                // Each column is read-only, its header is the display name, and it binds to the
                // property key.
                textColumn = new DataGridTextColumn();
                SetColumnHeader(textColumn, item.Value);
                SetColumnBinding(textColumn, new System.Windows.Data.Binding(item.Key));
                SetColumnReadOnly(textColumn, true);
                column = textColumn;

                // Columns whose sort member path matches either of two values get a string format
                // applied to their binding.
                if (TextMatchesValue(GetSortMemberPath(column).ToString(), HiddenString(6504)) ||
                    TextMatchesValue(GetSortMemberPath(column).ToString(), HiddenString(6512)))
                {
                    SetStringFormat(GetColumnBinding(column), HiddenString(6520));
                }

                GridColumnsCollection.Add(column);
            }
        }

        public void GetDacalreList(bool isDec)
        {
            // The current period item and its index are captured before the columns are cleared,
            // so that the restore step can reselect them and query again.
            var restoreState = new PeriodRestoreState();
            restoreState.Owner = this;
            restoreState.PreviousPeriod = ImportanceCommanCollectionItem;
            restoreState.PreviousIndex = ImportanceCommanCollectionIndex;
            ClearColumns(ColumnsDecalre);
            ClearColumnMap(SelectedDCLeftShow);
            // For any system type other than 报关, the list comes from GetLsDeclare_WM; otherwise
            // the isDec flag picks between the two SC loaders.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关)
            {
                ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetLsDeclare_WM<ColumnTemp>(isDec));
            }
            else if (isDec)
            {
                LoadDeclaredColumns(isDec);
            }
            else
            {
                LoadUndeclaredColumns(isDec);
            }

            // With columns loaded, the restore-and-query runs through the application dispatcher.
            // With an empty but non-null list, QueryData runs directly. With a null list, nothing
            // is queried.
            if (CountColumns(ColumnsDecalre) > 0)
            {
                var dispatcher = GetDispatcher(GetCurrentApplication());
                InvokeOnDispatcher(dispatcher, new Action(restoreState.RestorePeriodAndQuery), new object[0]);
            }
            else if (ColumnsDecalre != null)
            {
                QueryData();
            }
        }

        /// <summary>
        /// Builds the column list from GetLSDeclare_SC, passing isDec through.
        /// </summary>
        private void LoadUndeclaredColumns(bool isDec)
        {
            ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetLSDeclare_SC<ColumnTemp>(isDec));
        }

        private void LoadDeclaredColumns(bool isDec)
        {
            ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetLSDeclare_SC<ColumnTemp>(isDec));
        }

        /// <summary>
        /// 数据清除
        /// </summary>
        public void ClearCheckBox()
        {
            // Clears the header flag and replaces the remembered selections with a new empty
            // dictionary, which drops the checks from every page.
            IsAllSelected = false;
            checkedRows = new Dictionary<string, Selected>();
        }

        /// <summary>
        /// Sets IsAllSelected to true only when there is at least one row and none is unselected.
        /// It sets false when some rows are selected and some are not. When nothing is selected, or
        /// the collection is empty, the flag is left as it was. For example, 3 rows with 2 selected
        /// gives false.
        /// </summary>
        private void RefreshAllSelected()
        {
            if (DeclarationsCollection.Count(IsRowUnselected) == 0 && CountRows(DeclarationsCollection) > 0)
            {
                IsAllSelected = true;
                return;
            }

            if (DeclarationsCollection.Count(IsRowSelected) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 数据列表显示
        /// </summary>
        private void ShowDataList()
        {
            // Any exception from this sequence is logged and not rethrown, so the grid may stay
            // partly rebuilt.
            try
            {
                // Null or empty EntityName stops here before the columns are touched.
                if (IsNullOrEmptyText(EntityName))
                {
                    return;
                }

                ClearCheckBox();
                LoadDeclarationColumns(EntityName);
                LoadGridColumns();
                QueryData();
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, HiddenString(6662));
            }
        }

        /// <summary>
        /// 搜索申报表数据
        /// </summary>
        public void QueryData()
        {
            Action callback = null;
            try
            {
                if (EntityName == null)
                {
                    return;
                }

                // The filter texts are captured now, so QueryPage uses the values present at this
                // call.
                filterTexts =
                    listBoxItems.Select(GetListBoxItemText).ToList();

                callback = QueryPage;
                // QueryPage runs through the application dispatcher rather than inline.
                InvokeCallback(GetApplicationDispatcher(), callback);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex, HiddenString(6662));
            }
        }

        /// <summary>
        /// 将选中的checkbox数据集合加入到Dictionary
        /// </summary>
        public void SelectedCustomsCollection()
        {
            // Merges only the rows currently in DeclarationsCollection. A selected row is added,
            // or overwritten if its key is already present. An unselected row that is present is
            // removed. Keys of rows not in the current collection stay untouched, so checks made
            // on other pages survive.
            if (CountRows(DeclarationsCollection) <= 0)
                return;
            bool exists;
            foreach (var item in DeclarationsCollection)
            {
                if (checkedRows.Keys.Contains((string) GetRowUniqueKey(item)))
                {
                    exists = true;
                }
                else
                {
                    exists = false;
                }

                if (!exists)
                {
                    if (item.IsModuleSelected)
                    {
                        checkedRows.Add((string) GetRowUniqueKey(item), item);
                    }
                }
                else
                {
                    if (item.IsModuleSelected)
                    {
                        checkedRows[(string) GetRowUniqueKey(item)] = item;
                    }
                    else
                    {
                        checkedRows.Remove((string) GetRowUniqueKey(item));
                    }
                }
            }
        }
    }
}
