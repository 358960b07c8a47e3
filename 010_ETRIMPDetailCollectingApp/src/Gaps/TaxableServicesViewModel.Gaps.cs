// The taxable-services (应税服务) tab view model: the fields its pieces (TaxableServicesViewModel.ColumnsAndList,
// TaxableServicesViewModel.ConstructorAndFields) read and that are declared nowhere, the obfuscator's small call
// helpers (each does the one call its uses show), and the constructor/query helpers, written from what
// their results are used for. The numbered texts (HiddenString) go to the empty hidden-string
// provider (string.Empty).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using DetailEntities;
using DradaZo;
using ElraDor.WPFControl;
using Entities;
using ETRIMP_Common;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel
    {
        private ObservableCollection<ListBoxItemClickWPF> listBoxItems;
        private Visibility _emptyFilterVisibility;
        private string _declarationSorting;
        private int _pageCurrent;
        private int _pageSize;
        private int nMax;
        private IList<int> _pageSizeList;
        private Dictionary<string, Dictionary<string, object>> _dataDic;
        private Dictionary<string, Dictionary<string, string>> _entityColumns;
        private Dictionary<string, string> EwlbEdxaff;
        private DetailCollectionBizLogic _detailCollectionBizLogic;
        private DataBizLogic _dataBizLogic;

        /// <summary>勾选的行, keyed by the row's unique key</summary>
        private Dictionary<string, Selected> checkedRows = new Dictionary<string, Selected>();

        /// <summary>查询条件(筛选框的文本)</summary>
        private List<string> filterTexts = new List<string>();

        /// <summary>初始化对象: the obfuscated fields take their starting values</summary>
        private void InitializeFields()
        {
            listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            _pageSizeList = new List<int>();
            EwlbEdxaff = new Dictionary<string, string>();
            _pageCurrent = 1;
            _pageSize = 200;
        }

        /// <summary>the business logic under the names the pieces read (the same objects the constructor made)</summary>
        private static void ShareBizLogics(TaxableServicesViewModel vm)
        {
            vm._dataBizLogic = vm.dataBizLogic;
            vm._detailCollectionBizLogic = vm.detailCollectionBizLogic;
        }

        private static bool HasZeroTaxRate(DataBizLogic logic)
        {
            return logic.IsHaveZeroTaxRate();
        }

        private static void AddRemoveClickHandler(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler)
        {
            item.RemoveClick += handler;
        }

        /// <summary>构造时可否初始化: not in the designer</summary>
        private bool IsNotInDesignMode()
        {
            return !DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        /// <summary>
        /// 初始化: the entity properties the column loads read. (The grid's check-box column, AddCheckBoxColumn,
        /// is built from hidden template texts, string.Empty here, which XamlReader cannot parse; it is not
        /// called at construction so the screen opens.)
        /// </summary>
        private void LoadEntityPropertyOnStart()
        {
            LoadEntityProperty();
        }

        /// <summary>明细表切换: the new table's columns and rows</summary>
        private void ShowNewTableData()
        {
            ShowDataList();
        }

        /// <summary>搜索项移除: the removed filter text leaves the filter list and the rows are queried again</summary>
        private void OnRemoveItemClick(object sender, EventArgs e, ListBoxItemClickWPF item)
        {
            ListBoxItems.Remove(item);
            EmptyFilterVisibility = ListBoxItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            QueryData();
        }

        /// <summary>
        /// 查询后: the page of the tab's rows is read and the wait shade goes. The rows are the entity's
        /// own table ("SC.gjys_sb" -> gjys_sb) of the chosen period (ColumnTemp.ToFilterString), all
        /// periods when none is chosen. (TaxableServicesViewModel.QueriesAndDelete's QueryExecute reads *_Q views
        /// and SQLHelper clauses that stand nowhere; it is not built.)
        /// </summary>
        private void QueryPage()
        {
            try
            {
                Type entityType = string.IsNullOrEmpty(EntityName) ? null : typeof(Selected).Assembly.GetType("DetailEntities." + EntityName);
                if (entityType != null)
                {
                    List<string> periodValues = new List<string>();
                    string condition = ImportanceCommanCollectionItem == null ? string.Empty : ImportanceCommanCollectionItem.ToFilterString(periodValues);
                    _dataBizLogic.ConditionParameters = periodValues.ToArray(); // the period's values, parameters of its condition
                    object[] arguments = { EntityName.Substring(EntityName.LastIndexOf('.') + 1), condition, null, PageSize, PageCurrent, 0, new string[0] };
                    System.Collections.IList rows = (System.Collections.IList)typeof(DataBizLogic).GetMethod("QueryAndPagingGroupBy").MakeGenericMethod(entityType).Invoke(_dataBizLogic, arguments);
                    NMax = (int)arguments[5];
                    DeclarationsCollection = new ObservableCollection<Selected>(rows.Cast<Selected>());
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "TaxableServicesViewModel.QueryData");
            }
            WaitImg = false;
        }

        private static string GetListBoxItemText(ListBoxItemClickWPF item)
        {
            return item.ListBoxItemText;
        }

        private static bool IsRowUnselected(Selected row)
        {
            return !row.IsModuleSelected;
        }

        private static bool IsRowSelected(Selected row)
        {
            return row.IsModuleSelected;
        }

        private static object GetRowUniqueKey(Selected row)
        {
            return row.GetUniqueKey();
        }

        private static void WriteErrorLog(Exception ex, object title)
        {
            CommonFunctions.WriteLog(Convert.ToString(title));
            CommonFunctions.WriteLog(ex);
        }

        private static object HiddenString(int index)
        {
            return StringResources.HiddenStrings.Get(index);
        }

        private static void NotifyPropertyChanged(TaxableServicesViewModel vm, object propertyName)
        {
            vm.RaisePropertyChanged(Convert.ToString(propertyName));
        }

        private static bool GetNeedIdfa(DetailCollectingViewModel vm)
        {
            return vm.NeedIdfa;
        }

        private static void SetNeedIdfa(DetailCollectingViewModel vm, bool value)
        {
            vm.NeedIdfa = value;
        }

        private static bool IsNullOrEmptyText(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        private static bool TextEqualsValue(string a, object b)
        {
            return string.Equals(a, Convert.ToString(b));
        }

        private static bool TextMatchesValue(string a, object b)
        {
            return string.Equals(a, Convert.ToString(b));
        }

        private static void ClearStringMap(Dictionary<string, string> map)
        {
            map.Clear();
        }

        private static void ClearColumns(ObservableCollection<ColumnTemp> columns)
        {
            columns.Clear();
        }

        private static void ClearColumnMap(Dictionary<string, ColumnTemp> map)
        {
            map.Clear();
        }

        private static int CountGridColumns(ObservableCollection<DataGridColumn> columns)
        {
            return columns.Count;
        }

        private static int CountColumns(ObservableCollection<ColumnTemp> columns)
        {
            return columns.Count;
        }

        private static int CountRows(ObservableCollection<Selected> rows)
        {
            return rows.Count;
        }

        private static object ParseXaml(string xaml)
        {
            return XamlReader.Parse(xaml);
        }

        private static void SetDataContext(FrameworkElement element, object dataContext)
        {
            element.DataContext = dataContext;
        }

        private static void SetElementBinding(FrameworkElement element, DependencyProperty property, BindingBase binding)
        {
            element.SetBinding(property, binding);
        }

        private static void SetColumnHeader(DataGridColumn column, object header)
        {
            column.Header = header;
        }

        private static void SetColumnHeaderTemplate(DataGridColumn column, DataTemplate template)
        {
            column.HeaderTemplate = template;
        }

        private static void SetColumnBinding(DataGridBoundColumn column, BindingBase binding)
        {
            column.Binding = binding;
        }

        private static void SetColumnReadOnly(DataGridColumn column, bool readOnly)
        {
            column.IsReadOnly = readOnly;
        }

        private static string GetSortMemberPath(DataGridColumn column)
        {
            return column.SortMemberPath;
        }

        private static BindingBase GetColumnBinding(DataGridColumn column)
        {
            DataGridBoundColumn bound = column as DataGridBoundColumn;
            return bound == null ? null : bound.Binding;
        }

        private static void SetStringFormat(BindingBase binding, object format)
        {
            binding.StringFormat = Convert.ToString(format);
        }

        private static Application GetCurrentApplication()
        {
            return Application.Current;
        }

        private static Dispatcher GetDispatcher(Application app)
        {
            return app.Dispatcher;
        }

        private static object InvokeOnDispatcher(Dispatcher dispatcher, Delegate method, object[] args)
        {
            return dispatcher.Invoke(method, args);
        }

        private static Dispatcher GetApplicationDispatcher()
        {
            return Application.Current.Dispatcher;
        }

        private static void InvokeCallback(Dispatcher dispatcher, Action callback)
        {
            dispatcher.Invoke(callback);
        }

        /// <summary>申报/未申报状态 (DetailCollectingViewModel.RefreshAndCommands hands the screen's mode on)</summary>
        public void GriViewState(bool isDeclare)
        {
            IsDeclare = isDeclare;
        }

        /// <summary>
        /// 申报期列表的派发工作 (GetDacalreList): the period chosen before the list was reloaded is chosen
        /// again (else the first), then the rows are queried.
        /// </summary>
        private class PeriodRestoreState
        {
            public TaxableServicesViewModel Owner;
            public ColumnTemp PreviousPeriod;
            public int PreviousIndex;

            public void RestorePeriodAndQuery()
            {
                ObservableCollection<ColumnTemp> columns = Owner.ColumnsDecalre;
                ColumnTemp item = DBTSViewModel.ChoosePeriod(columns, PreviousPeriod);
                Owner.ImportanceCommanCollectionItem = item;
                Owner.ImportanceCommanCollectionIndex = columns.IndexOf(item);
                Owner.QueryData();
            }
        }
    }
}

