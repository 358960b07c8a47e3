using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Entities;
using TalviFen;
using ColumnTemp = Entities.ColumnTemp;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names (backing fields of the properties,
    /// cached command delegates, the business objects) and the hidden-string lookup.
    /// </summary>
    public partial class PIMVerificationViewModel
    {
        private object _asEntity;
        private ObservableCollection<DataGridColumn> _gridColumnsCollection = new ObservableCollection<DataGridColumn>();
        private ObservableCollection<ParentClass> _declarationsCollection = new ObservableCollection<ParentClass>();
        private ObservableCollection<ColumnTemp> kqmOcjybdH = new ObservableCollection<ColumnTemp>();
        private ColumnTemp _columnsDecalreItem;
        private ObservableCollection<ColumnTemp> _columnsTab2Decalre = new ObservableCollection<ColumnTemp>();
        private ColumnTemp RRXOjhgiG8;
        private bool _waitImg;
        private bool _tabControlCkeck;
        private string UfcOytdaO5;
        private Dictionary<string, string> _declarationColumns;
        private Dictionary<string, Dictionary<string, object>> _entityXml;
        private Dictionary<string, Dictionary<string, string>> HFjOlpleFI;
        private string _declarationSorting;
        private int _nMax;
        private ComboBoxItem _searchSelectedItem;
        private string _queryContent;
        private Visibility _btnAdjustVisibility;
        private int _pageSize;
        private int _pageCurrent;
        private Visibility _btnDownloadTemplateVisibility;
        private Visibility _btnSb_noSortVisibility;
        private Visibility _btnTryCalculateVisibility;
        private Visibility _btnTotalVisibility;
        private Visibility _searchVisibility;
        private Visibility _btnCustomCollectionVisibility;
        private ObservableCollection<ColumnTemp> _selectSb_ymCollection = new ObservableCollection<ColumnTemp>();
        private ObservableCollection<ParentClass> _selectCollection = new ObservableCollection<ParentClass>();
        private ColumnTemp _selectSb_ymCollectionItem;
        private ObservableCollection<DataGridColumn> _gridColumnsCollection1 = new ObservableCollection<DataGridColumn>();
        private ObservableCollection<ParentClass> _realAllocationFeedBackCollection = new ObservableCollection<ParentClass>();
        private ParentClass _selectItemFeedBack;
        private bool _isAllJlfkSelected;
        private object mYAOw2orWs;
        private IList<int> _pageSizeList = new List<int>();
        private Dictionary<string, ParentClass> FVhOpLlfZf = new Dictionary<string, ParentClass>();
        private Dictionary<string, ParentClass> _primaryKeyItems = new Dictionary<string, ParentClass>();
        private Dictionary<string, string> U28xqrD7GI = new Dictionary<string, string>();
        private Action<Window> OPtdmbkOJu;
        private Action printFeedbackAction;
        private Action confirmFeedbackAction;
        private readonly BizLogic cHLOAgSETr = new BizLogic();
        private readonly BizXMLLogic R7oOKyx2ee = new BizXMLLogic();

        /// <summary>
        /// Loads the current page off the UI thread (as JhfplViewModel.QueryData does).
        /// </summary>
        public void QueryData()
        {
            if (AsEntity == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(new Action(LoadPageData));
        }

        /// <summary>
        /// Moves the screen to the verification stage named (the stage radio buttons bind CheckRadioBtn).
        /// </summary>
        private void IsCheckedChange(string stage)
        {
            CheckRadioBtn = stage;
        }

        /// <summary>
        /// The stage radio chosen (CheckRadioClick hands its Content, the stage): the screen moves to that stage, then OnShowAll
        /// sets the record type of the stage's table and its toolbar. OnShowAll's keys are tab descriptions, chosen by the
        /// step each stage leads to (ChangeTag): mapping reads the trade feedback in (HXBGD, the one tab showing 贸易反馈读入),
        /// the next verification works on the export declarations (JLSB_NOSORT: jlck_info, the table the template download
        /// offers), allocation on the ledger (FKTL: jltz_info, the type LoadPageData reads as the allocation's rows).
        /// </summary>
        private void ChangeCheckRadio(string stage)
        {
            IsCheckedChange(stage);
            if (stage == PIMVerificationModel.MappingVerification)
                OnShowAll(EnumItemTab.HXBGD.GetDescription());
            else if (stage == PIMVerificationModel.EmsVerificationNextTime)
                OnShowAll(EnumItemTab.JLSB_NOSORT.GetDescription());
            else if (stage == PIMVerificationModel.VerificationAllocation)
                OnShowAll(EnumItemTab.FKTL.GetDescription());
        }

        /// <summary>
        /// The query condition of the screen: the month chosen in the tab's month list (核销查询: its own list; else
        /// the 核销申报 list, as JhfplViewModel.InputCollection), then the typed search (商品序号 / 核查合同号) through the
        /// first commit's SetHXSBSqlComplate.
        /// </summary>
        public string InputCollection()
        {
            ColumnTemp month = SelectTag.Equals(VerificationOperation.HXCX.ToString()) ? SelectSb_ymCollectionItem : ColumnsDecalreItem;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool hasMonth = month != null && !string.IsNullOrEmpty(month.ColumnCode);
            if (hasMonth)
                sb.Append(" where sb_ym = ?");
            if (!string.IsNullOrEmpty(QueryContent) && SearchSelectedItem != null)
            {
                SetHXSBSqlComplate(sb);
                // SetHXSBSqlComplate appends "AND ..." conditions; without a month they open the where clause
                if (!hasMonth)
                    return " where 1=1" + sb.ToString();
            }
            // the month goes in as the paged read's parameter (008 QueryDataAndPagingGroupBy binds the condition's values)
            return hasMonth ? EvmeBex.DataOperationFunctions.WithValues(sb.ToString(), month.ColumnCode) : sb.ToString();
        }

        /// <summary>
        /// One page of the chosen table (TableName) read as the current record type (AsEntity), with the total count.
        /// </summary>
        private ObservableCollection<ParentClass> GetCollectionPage(string condition, int pageSize, int pageCurrent, out int total)
        {
            var query = typeof(BizLogic).GetMethod("QueryAndPagingGroupBy").MakeGenericMethod(AsEntity.GetType());
            object[] args = { TableName, condition, null, pageSize, pageCurrent, 0, null };
            var rows = (System.Collections.IEnumerable)query.Invoke(cHLOAgSETr, args);
            total = (int)args[5];
            return new ObservableCollection<ParentClass>(System.Linq.Enumerable.Cast<ParentClass>(rows));
        }

        /// <summary>
        /// Redraws the rows of the active tab's list (the lists RestoreSelection fills), so changed ticks and values show.
        /// </summary>
        private void ReloadGridList()
        {
            ObservableCollection<ParentClass> list = null;
            if (SelectTag.Equals(VerificationOperation.HXSB.ToString()))
                list = DeclarationsCollection;
            else if (SelectTag.Equals(VerificationOperation.FPL.ToString()))
                list = RealAllocationFeedBackCollection;
            else if (SelectTag.Equals(VerificationOperation.HXCX.ToString()))
                list = SelectCollection;
            if (list == null)
                return;
            Application.Current.Dispatcher.Invoke(new Action(() => System.Windows.Data.CollectionViewSource.GetDefaultView(list).Refresh()));
        }

        /// <summary>
        /// Reloads the current page of the chosen table (the screens call it after a save, a tab change or a dialog).
        /// </summary>
        public void GetTableData()
        {
            // 核销查询: the tab's lists reset (first commit's GetColumnsDecalre), then it offers the months of the 核销申报 list
            if (SelectTag.Equals(VerificationOperation.HXCX.ToString()))
            {
                ResetTabColumns();
                SelectSb_ymCollection = new ObservableCollection<ColumnTemp>(ColumnsDecalre);
            }
            QueryData();
        }

        /// <summary>
        /// Drops the recorded selection and the select-all mark (as JhfplViewModel.ClearCheckBox does).
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            FVhOpLlfZf = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// Ticks or unticks every row (SetDeclarationsChecked) off the UI thread, as that method waits on the dispatcher.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => SetDeclarationsChecked(bl));
        }

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string GetString(int id)
        {
            return string.Empty;
        }

        /// <summary>
        /// Writes a caught exception to the program's exception log under the job's name.
        /// </summary>
        private static void catchException(Exception e, string jobName)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, jobName);
        }

        /// <summary>
        /// The module gate the constructor asks: the verification tab is set up only when the start handed module rights.
        /// </summary>
        private bool IsModuleAvailable()
        {
            return !string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.ModulePermissions);
        }

        /// <summary>
        /// After the record type (AsEntity) changes: the old ticks go. The rows of the new type are loaded by the setter's
        /// callers, once, after it (the start and CheckRadioClick run GetTableData last).
        /// </summary>
        private void AfterDataGridBindingComplet()
        {
            ClearCheckBox();
        }
    }
}
