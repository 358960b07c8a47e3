// The DBTS (统计表申报) tab view model: the fields its pieces (DBTSViewModel.BoundPropertiesAndColumns/.QueryAndInput/.NOSortAndLeftShow,
// DBTSViewModel.Properties) read and that are declared nowhere, and the helpers their constructor and queries
// call, written from what their results are used for.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DetailEntities;
using DradaZo;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities;
using ETRIMP_Common;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        private bool isAllSelected;
        private bool waitImg;
        private string _searchItem;
        private string searchWatermark;
        private Visibility searchVis;
        private string queryBgdNo;
        private string declarationSorting;
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        private Visibility emptyFilterVisibility;
        private int pageCurrent = 1;
        private int _pageSize = 200;
        private int nMax;
        private IList<int> pageSizeList = new List<int>();
        private DataGridLength btnDataMergeWidth;
        private bool isAllSelectedLeftShow;

        /// <summary>实体属性(EntityProperty.xml) and the chosen entity's field definitions</summary>
        private Dictionary<string, Dictionary<string, object>> entityProperties;
        private Dictionary<string, Dictionary<string, string>> entityColumns;
        private Dictionary<string, string> YVro2mcOnT;
        private readonly DetailCollectionBizLogic QpQF5DfNKo = new DetailCollectionBizLogic();
        private readonly DataBizLogic BxXF1raFo2 = new DataBizLogic();

        /// <summary>勾选的申报行, keyed by the row's unique key</summary>
        private Dictionary<string, Selected> checkedRows = new Dictionary<string, Selected>();

        /// <summary>申报号生成的语句批</summary>
        private List<string> sqlStatements = new List<string>();

        /// <summary>查询条件(筛选框的文本)</summary>
        private List<string> filterTexts = new List<string>();

        /// <summary>完成时间的查询区间 (nothing sets it, so the query takes the rows that have a completion time)</summary>
        private DeclareTimeRange completionTimeRange;

        /// <summary>申报完成时间的区间: the lower bound, and the upper bound the bonded system adds when given</summary>
        private class DeclareTimeRange
        {
            public string Begin;
            public string End;

            public string DateTimePart()
            {
                return "'" + (Begin ?? string.Empty).Replace("'", "''") + "'";
            }

            public string FormatDateString()
            {
                return string.IsNullOrEmpty(End) ? string.Empty : "'" + End.Replace("'", "''") + "'";
            }
        }

        /// <summary>
        /// The period to choose again after the period list is reloaded (this tab's and the taxable-services
        /// tab's GetDacalreList): the one with the previous period's date and number, else the first.
        /// </summary>
        internal static ColumnTemp ChoosePeriod(ObservableCollection<ColumnTemp> columns, ColumnTemp previous)
        {
            ColumnTemp item = previous == null ? null : columns.FirstOrDefault(c => c.ColumnDate == previous.ColumnDate && c.ColumnInt == previous.ColumnInt);
            return item ?? columns[0];
        }

        /// <summary>
        /// 申报期列表的派发工作 (GetDacalreList): the period chosen before the list was reloaded is chosen
        /// again (else the first), then the rows are queried.
        /// </summary>
        private class PeriodRestoreState
        {
            public DBTSViewModel Owner;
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

        /// <summary>构造时可否初始化: not in the designer</summary>
        private bool CanInitialize()
        {
            return !DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        /// <summary>初始化: the entity properties the column loads read, and the grid's operation column (column 0)</summary>
        private void InitializeSetting()
        {
            LoadEntityProperty();
            AddOperationColumn();
        }

        /// <summary>消息监听: the shared refresh callback reloads this tab's list</summary>
        private void RegisterMessageListener()
        {
            _mRefreshAction = () => GetDacalreList(IsDeclare);
        }

        /// <summary>搜索项移除: the removed filter text leaves the filter list and the rows are queried again</summary>
        private void SearchItemRemoveClick(object sender, EventArgs e, ListBoxItemClickWPF item)
        {
            ListBoxItems.Remove(item);
            EmptyFilterVisibility = ListBoxItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            QueryData();
        }

        /// <summary>明细表切换: the new table's columns and rows</summary>
        private void EntityRoute()
        {
            TableName = _mEntityName;
            QueryDeclarations();
        }

        /// <summary>字段来源: the entity's check definitions and table</summary>
        private void SetEntityAttribute(string entityName)
        {
            if (entityProperties == null)
            {
                LoadEntityProperty();
            }
            EntityAttribute = entityProperties == null ? null : QpQF5DfNKo.GetEntityColums(entityProperties, entityName);
            TableName = entityName;
        }

        private void WriteErrorLog(Exception ex, string title)
        {
            CommonFunctions.WriteLog(title);
            CommonFunctions.WriteLog(ex);
        }

        private void ShowException(Exception ex)
        {
            CommonFunctions.ShowLogForm(ex, "统计表申报异常！");
        }

        /// <summary>滚动处理暂停/恢复: the wait shade is shown while the rows change</summary>
        private void SuspendScrollChanged()
        {
            _mIsRefreshing = true;
            WaitImg = true;
        }

        /// <summary>查询后: the current page of rows and the row count</summary>
        private void RestoreScrollChangedAfterQuery()
        {
            int count;
            DeclarationsCollection = QueryExecute_WM(InputCollection(), PageSize, PageCurrent, out count);
            NMax = count;
            _mIsRefreshing = false;
            WaitImg = false;
        }

        private void RestoreScrollChangedAfterSelect()
        {
            _mIsRefreshing = false;
            WaitImg = false;
        }

        private void RestoreScrollChangedAfterError()
        {
            _mIsRefreshing = false;
            WaitImg = false;
        }

        /// <summary>行键: a row added or saved by a dialog takes its key</summary>
        private void InitDictionary(Selected dataEntity)
        {
            dataEntity.SetKey();
        }

        private string GetValue(Selected row)
        {
            return row.GetKey();
        }

        /// <summary>申报号生成的开始: a fresh statement batch</summary>
        private void SetQuaIDSql(List<string> sqls)
        {
            sqls.Clear();
        }

        /// <summary>申报号计数器: the counter table takes the first number of the batch</summary>
        private void UpdateApplicationSql(string firstValue, string counterSql)
        {
            sqlStatements.Add(BxXF1raFo2.GetCounterUpdateSql("d_application_counter", "applicationid", firstValue));
        }

        /// <summary>勾选行可否申报: nothing in the code shows a rule beyond a row being chosen</summary>
        private bool CheckSelectedItem(Selected row)
        {
            return row != null;
        }

        /// <summary>批量申报: the declaration numbers are written, then the list is reloaded</summary>
        private void DeclareSelected()
        {
            bool ok = WMNOSort();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WaitImg = false;
                if (ok)
                {
                    ClearCheckBox();
                    GetDacalreList(IsDeclare);
                }
            }));
        }
    }
}

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>界面显示的帮助: the DBTS tab's visibility of its DBTS-only parts</summary>
    internal static class CommonHelper
    {
        public static Visibility GetDBTSVisibility()
        {
            return GlobalSystemParam.IsDBTSHidden() ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    public partial class DetailCollectingViewModel
    {
        /// <summary>是否申报 as the DBTS tab reads and sets it (DBTSViewModel.IsDeclare; DeclareViewState hands the screen's mode on)</summary>
        public bool NeedIdfa { get; set; }

        /// <summary>当前明细表 (the table of the current query)</summary>
        public string EntityName
        {
            get { return TableName; }
        }
    }
}
