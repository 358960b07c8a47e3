/*
 * View model logic for the overdue customs declaration list. It runs paged declaration queries,
 * builds the column map used by the filter box, opens the data-check and export dialogs for the
 * selected declarations, and exposes commands that forward to these handlers. The filter condition
 * travels through sWhere: CargoOrProductQuery builds it on the calling thread and then starts
 * RefreshCargoData on a background task, while LoadDeclarations reads sWhere, PageSize and
 * PageCurrent for the query. SelectedDC holds the checked rows, and the dialogs read it.
 * CargoOrProduct switches both the filter and the counts between product and cargo modes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MiroMex;
using System.Collections;
using TelriRix.Model;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using DetailEntities;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using WelveLio;
using Resources2;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单逾期列表界面VM
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {
        #region P

        /// <summary>
        /// 查询条件
        /// </summary>
        public string sWhere
        {
            // The setter writes pendingQueryText, and CargoOrProductQuery sets it before starting
            // the load, so LoadDeclarations and ToggleSelectAll always use the last condition
            // built.
            get { return pendingQueryText; }
            set { pendingQueryText = value; }
        }

        #endregion P



        #region M

        /// <summary>
        /// 查询:报关单
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="displayCount">分页datagrid显示总数量</param>
        /// <returns>符合条件的报关单集合</returns>
        public ObservableCollection<CustomsDeclarationForExport> QueryAll(string condition,
            int pageSize, int currentPage, out int displayCount)
        {
            // A new query object is created on each call. displayCount is filled by
            // GetBgdDataOnCondition, and DeclarationSorting and the DeclareDate-descending clause
            // are passed along as the ordering arguments.
            var customerDeclaration = new CustomerDeclarationQuery();

            //获取符合查询到的报关单对象
            return new ObservableCollection<CustomsDeclarationForExport>(customerDeclaration.GetBgdDataOnCondition(
                condition,
                CargoOrProduct == Inquire.Product ? "FileType != 1903" : null, // 关联“产品”查询不显入境通关清单
                pageSize,
                currentPage, out displayCount,
                new string[] { DeclarationSorting },
                " CustomsDeclaration.DeclareDate desc"));
        }

        /// <summary>
        /// 初始化查询框和DataGrid列名称
        /// </summary>
        private void BuildFilterValues()
        {
            // If the dictionary cannot be loaded, the method returns before adding anything, so
            // cargoColumnMap stays as it was, without even the fixed first entry.
            var dic = new BatchModifying().LoadEntitiesDictionary("ccdw2-contract-000-000-003", "Vname");
            if (dic == null)
                return;

            cargoColumnMap.Add("€9999002415BE059D", "报关单号");

            // Only entries that pass both HasCargoColumnKey and HasCargoColumnValue are mapped,
            // and two specific values are skipped entirely.
            foreach (var item in dic.Values.Where(HasCargoColumnKey).Where(HasCargoColumnValue))
            {
                if (item["Value"] == CryptoHelper.DecryptPayloadText(24124) ||
                    item["Value"] == CryptoHelper.DecryptPayloadText(24136))
                    continue;

                cargoColumnMap.Add(item["Value"], item["Vname"]);

                // When this value appears, one of the skipped keys is added back with a fixed
                // display name instead of its dictionary name; otherwise that key stays unmapped.
                if (item["Value"] == CryptoHelper.DecryptPayloadText(16258))
                {
                    cargoColumnMap.Add(CryptoHelper.DecryptPayloadText(24124), CryptoHelper.DecryptPayloadText(928));
                }
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void GetCheckData(bool isDataCheck)
        {
            IList<CustomsDeclarationForExport> cdList = null;
            // A null or empty selection shows a warning and opens no dialog.
            if (SelectedDC == null || SelectedDC.Count() == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择左边的平台 再点击数据审核；目前左边的选中公司是0个", ETRIMP_MessageBoxCaption.Warning,
                           ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            cdList = SelectedDC.Values.ToList();
            WPF_DataCheck win = new WPF_DataCheck();
            // The owner is the first open window that satisfies IsFilterWindow, or null if none
            // does.
            win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsFilterWindow);
            // In product mode the dialog gets rowsSum as its count; in cargo mode it gets the
            // number of selected declarations.
            if (CargoOrProduct == Inquire.Product)
            {
                ((DataCheckVM)win.DataContext).WPF_DataCheck(cdList, CargoOrProduct, isDataCheck, rowsSum);
            }
            else
            {
                ((DataCheckVM)win.DataContext).WPF_DataCheck(cdList, CargoOrProduct, isDataCheck, SelectedDC.Values.Count);
            }
            // ShowDialog blocks until the dialog closes, and f_Refresh then reloads from page 1
            // whatever the dialog returned.
            win.ShowDialog();
            f_Refresh();
        }


        /// <summary>
        /// 获得高级筛选中的数据
        /// </summary>
        public void f_Refresh()
        {
            // The page is reset to 1 so the new filter is not applied to a page that may no longer
            // exist, and select-all is cleared before the query runs.
            PageCurrent = 1;
            IsAllSelected = false;
            //按照关联货物/产品查询
            CargoOrProductQuery();
        }

        /// <summary>
        /// 按照关联货物/产品查询
        /// </summary>
        public void CargoOrProductQuery()
        {
            try
            {
                // The try block covers only building the condition and starting the task;
                // exceptions thrown later inside RefreshCargoData do not reach this catch.
                sWhere = InputCollection();
                Task.Factory.StartNew(new Action(RefreshCargoData));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 加载报关单数据
        /// </summary>
        private void LoadDeclarations()
        {
            try
            {
                // This runs off the UI thread, so Wait blocks until ShowWaitImage has run on the
                // dispatcher, and the thread then pauses 80 ms before querying.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage), new object[0]).Wait();
                Thread.Sleep(80);

                int displayCount;
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out displayCount);

                // A product query enables the cargo option and a cargo query enables the product
                // option; neither flag is cleared here.
                if (CargoOrProduct == Inquire.Product)
                {
                    IsEnabledCargo = true;
                }
                else if (CargoOrProduct == Inquire.Cargo)
                {
                    IsEnabledProduct = true;
                }
                // NMax takes the total row count reported by the query.
                NMax = displayCount;

                // IsFirstLoadData is set to false only after a successful load; on failure it
                // keeps its value.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitState), new object[0]);
                IsFirstLoadData = false;
            }
            catch (Exception ex)
            {
                // On failure the wait image is reset on the UI thread and the exception is only
                // written to the console.
                Application.Current.Dispatcher.Invoke(new Action(ResetWaitImage), new object[0]);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 根据当前行的选中状态刷新全选状态
        /// </summary>
        private void ToggleSelectAll()
        {
            // Select-all turns on when the list is not empty and no row satisfies IsNotNullItem.
            // It turns off when any row satisfies IsNotNullValue, and otherwise, as with an empty
            // list, it stays as it was.
            if (CustomsDeclarationsCollection.Count(IsNotNullItem) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(IsNotNullValue) > 0)
            {
                IsAllSelected = false;
            }
            RefreshCurrentNumDisplay(sWhere);
        }

        /// <summary>
        /// 清空选中
        /// </summary>
        private void ClearSelection()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one, so anything still holding the previous
            // instance keeps its entries.
            SelectedDC = new Dictionary<string, CustomsDeclarationForExport>();
        }

        /// <summary>
        /// 加载最近的查询框
        /// </summary>
        /// <param name="items"></param>
        private void AddListBoxItems(IEnumerable<ListBoxItemClickWPF> items)
        {
            //为所有查询项添加清除的事件添加事件
            foreach (var item in items)
            {
                // Every item passed in gets the remove handler before it joins ListBoxItems, and
                // this method never removes items.
                item.RemoveClick += OnListBoxItemClick;
                ListBoxItems.Add(item);
            }
            //根据查询项是否为空，控制清空过滤器的显示
            EmptyFilterVisibility = ListBoxItems.Any()
                ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// 文询文核单导出
        /// </summary>
        public void ExportWuxx()
        {
            try
            {
                var dateFilter = new DateFilter();
                NoneFilingInformation window = new NoneFilingInformation();
                window.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsEligibleItem);

                // The dialog window is already created at this point, but it is never shown when
                // nothing is selected.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, CryptoHelper.DecryptPayloadText(2842), ETRIMP_MessageBoxCaption.Warning,
                               ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                var lastYear = DateTime.Now.AddYears(-1);
                // This gives 1 January of the previous year at the current time of day. For
                // example, on 17 May of year Y, lastYear is 17 May of Y-1; AddMonths(-4) gives 17
                // January, and AddDays(-16) gives 1 January of Y-1.
                dateFilter.cutoffDate = lastYear.AddMonths(-lastYear.Month + 1).AddDays(-lastYear.Day + 1);

                var overdueItems = SelectedDC.Values.Where(dateFilter.IsOverdue);
                // If any selected declaration satisfies IsOverdue, the whole export is refused
                // with a warning.
                if (overdueItems.ToList().Count > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, CryptoHelper.DecryptPayloadText(31672), ETRIMP_MessageBoxCaption.Warning,
                               ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                ((NoneFilingInformationViewModel)window.DataContext).ZhuanWuxxBAInfo(SelectedDC);
                // Only a true dialog result requeries and clears the selection, and Clear empties
                // the same dictionary instance that was handed to the dialog's view model.
                if (window.ShowDialog() == true)
                {
                    CargoOrProductQuery();
                    SelectedDC.Clear();
                }
            }
            catch (Exception ex)
            {
                // Any exception raised in this method is logged with a message, not rethrown.
                LogException(ex, CryptoHelper.DecryptPayloadText(31724));
            }
        }

        #endregion M



        #region I

        /// <summary>
        /// 全选/全不选
        /// </summary>
        public RelayCommand CheckAll
        {
            // Each read of the property creates a new RelayCommand instance.
            get { return new RelayCommand(SelectAllItems); }
        }

        /// <summary>
        /// 与用户控件QueryBoxControl3btBgdQuery的Click事件相关联
        /// </summary>
        public ICommand BtnExport_OnClick
        {
            get { return new RelayCommand(ExportOverdue); }
        }

        /// <summary>
        /// Passes the event parameter from the filter text block to UpdateListBoxItems.
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get { return new RelayCommand<ExCommandParameter>(UpdateListBoxItems); }
        }

        /// <summary>
        /// Runs ResetFilters when the clear-filter control is clicked.
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get { return new RelayCommand(ResetFilters); }
        }

        /// <summary>
        /// 高级筛选
        /// </summary>
        public ICommand AdvancedFilterCommand
        {
            get { return new RelayCommand(ShowAdvancedFilter); }
        }

        /// <summary>
        /// 报关单列表DataGrid的列头点击事件
        /// </summary>
        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnDataGridSorting);
            }
        }

        /// <summary>
        /// 报关单列表-行选中改变
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(HandleCheckBoxSelection);
            }
        }

        /// <summary>
        /// 报关单列表-双击
        /// </summary>
        public ICommand DataGridLeftDoubleClickProductCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnDataGridDoubleClick);
            }
        }

        /// <summary>
        /// Unlike f_Refresh, this keeps the current page number, so the same filter is queried for
        /// the newly chosen page.
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get { return new RelayCommand(CargoOrProductQuery); }
        }

        /// <summary>文询文核单</summary>
        public ICommand WxxbaBtnClick
        {
            get { return new RelayCommand(ExportWuxx); }
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        public ICommand btnBgdQuery_Click
        {
            // The query button's event parameter goes to ApplyQuery.
            get { return new RelayCommand<ExCommandParameter>(ApplyQuery); }
        }

        #endregion I
    }
}
