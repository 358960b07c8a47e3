using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities;
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the members of the supplier tab (供货商信息) that its pieces use and none
    /// declares. The obfuscated fields are bound to the named ones they stand for: the two filter chips
    /// (SearchKeyItem = mSearchKeyItem 始发港, SearchTypeItem = mSearchTypeItem 供应商), the typed filter values
    /// (FilterValues = mFilterValues) read from the shown chips (FilterChips = ListBoxItems), the entity
    /// description (entityProperty), its columns (entityColumns) and the dynamic-column map (dynamicColumns); the page
    /// query under its other names (QueryPage, GetLimitData = the paged QueryData of .ColumnsAndQuery) and the select-all
    /// refresh after a load (RefreshAfterLoad = RefreshViewData).
    /// </summary>
    public partial class InvoiceNotificationGhsViewModel
    {
        private Dictionary<string, Dictionary<string, object>> entityProperty;
        private Dictionary<string, Dictionary<string, string>> entityColumns;
        private Dictionary<string, string> dynamicColumns;

        private ListBoxItemClickWPF SearchKeyItem { get { return mSearchKeyItem; } }
        private ListBoxItemClickWPF SearchTypeItem { get { return mSearchTypeItem; } }
        private List<string> FilterValues { get { return mFilterValues; } set { mFilterValues = value; } }
        private ObservableCollection<ListBoxItemClickWPF> FilterChips { get { return ListBoxItems; } }

        /// <summary>The record count of the last page query (the pager's maximum).</summary>
        public int TotalCount { get { return NMax; } set { NMax = value; } }

        private ObservableCollection<ParentClass> QueryPage(string condition, int pageSize, int currentPage, out int displayCount)
        {
            return QueryData(condition, pageSize, currentPage, out displayCount);
        }

        private ObservableCollection<ParentClass> GetLimitData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            return QueryData(condition, pageSize, currentPage, out displayCount);
        }

        private void RefreshAfterLoad()
        {
            RefreshViewData();
        }

        /// <summary>Loads the entity description the grid columns are built from.</summary>
        private void InitializeData()
        {
            SetEntityPropertySource();
        }

        /// <summary>The tab can set up its entity only when the entity description was found.</summary>
        private bool CanInitialize()
        {
            return entityProperty != null;
        }

        /// <summary>A new entity type: its columns are built again.</summary>
        private void OnAsEntityChanged()
        {
            BuildDataGridColumns();
            InitGridColumnsCollection();
        }

        /// <summary>The header tick: every shown row takes its state.</summary>
        private void OnCheckAll()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>The column captions of the entity's table (as CreateGridColums reads them from the description).</summary>
        private void LoadDeclarationColumns(string tableName)
        {
            DeclarationColumns.Clear();
            if (entityProperty != null || SetEntityPropertySource())
            {
                CreateGridColums(tableName);
            }
        }

        /// <summary>The dynamic-column map is emptied before the columns are made again.</summary>
        private void ClearDynamicColumn()
        {
            if (dynamicColumns != null)
            {
                dynamicColumns.Clear();
            }
        }

        /// <summary>All filter chips removed.</summary>
        private void CancelFilterCondition()
        {
            ListBoxItems.Clear();
            mFilterValues.Clear();
            EmptyFilterVisibility = Visibility.Collapsed;
            ClearCheckBox();
        }

        /// <summary>The header tick follows the rows: ticked when every shown row is ticked.</summary>
        private void RefreshViewData()
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                IsAllSelected = DeclarationsCollection.Count > 0 && DeclarationsCollection.All(m => m.Selected);
            }));
        }

        private void RefreshSelection()
        {
            RefreshViewData();
        }

        /// <summary>
        /// Automatic invoicing after a query (only on the "hz" tab): the notices shown are re-read with
        /// their red-letter rows (QueryDataCreateInvoiceAndWriteHZD's second step).
        /// </summary>
        private void AutoBuildCreateInvoice()
        {
            int count;
            KpTadData = QueryhzdExecuteData(InputCollection(), PageSize, PageCurrent, out count);
        }

        private void ToLogFile(System.Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Written for the build: the attached flag the supplier tab sets on its generated grid columns
    /// ("enable DataGrid column control"): a column carrying it may be shown/hidden by the column chooser.
    /// </summary>
    public static class EnabledDataGridColumnBehavior
    {
        public static readonly DependencyProperty EnableDataGridColumnControlProperty =
            DependencyProperty.RegisterAttached("EnableDataGridColumnControl", typeof(bool), typeof(EnabledDataGridColumnBehavior), new PropertyMetadata(false));

        public static bool GetEnableDataGridColumnControl(DependencyObject o) { return (bool)o.GetValue(EnableDataGridColumnControlProperty); }

        public static void SetEnableDataGridColumnControl(DependencyObject o, bool value) { o.SetValue(EnableDataGridColumnControlProperty, value); }
    }
}
