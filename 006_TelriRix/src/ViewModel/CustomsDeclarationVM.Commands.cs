/*
 * Wires the customs-declaration query screen's buttons, paging controls and grid events to
 * handlers, and holds the data-check, refresh and background page-query logic they rely on. A
 * query first builds a filter string with InputCollection and stores it in sWhere, which is backed
 * by the lastQuery field. It then starts ReloadDeclarations on a thread-pool task and returns at
 * once. QueryDeclarationPageInBackground shows a wait image on the UI dispatcher, fetches one page
 * with that filter, stores the total row count in NMax and hides the image. The current selection
 * lives in the SelectedDC dictionary, which the data check reads and ClearSelection replaces.
 */
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MiroMex;
using Microsoft.Win32;
using Entities.CustomsDeclaration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvmeBex;
using WelveLio;
using System.Threading.Tasks;
using DetailEntities;
using TelriRix.Model;
using System.Collections;
using MahApps.Metro.Controls;
using ElraDor.Interactivity;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Xml.Schema;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Dynamic;
using Microsoft.Reporting.WinForms;
using System.Windows.Threading;
using HtmlAgilityPack;
using mshtml;
using System.Diagnostics;

namespace TelriRix.ViewModel
{       
    /// <summary>
    /// 报关查询界面－ViewModel
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        #region 方法
        /// <summary>
        /// 数据检查
        /// </summary>
        public void GetCheckData(bool isDataCheck)
        {
            // Stays null unless a selection exists, so nothing below runs on an empty selection.
            IList<CustomsDeclarationForExport> _customsDeclarationsCollection = null;
            // With no selection a message is shown and the method returns before any window is
            // created.
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                this.ShowMessageBox("没有选择项");
                return;
            }
            // Takes a list of the selected declarations from the dictionary values; their order
            // follows the dictionary's enumeration order.
            _customsDeclarationsCollection = SelectedDC.Values.ToList();

            var window = new WPF_DataCheck();
            // The first open window that passes IsValidTarget becomes the owner; if none passes,
            // FirstOrDefault yields null and the dialog opens unowned.
            window.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsValidTarget);
            // The cast requires the window's DataContext to be a DataCheckVM; any other type
            // throws InvalidCastException here.
            var dataCheckVM = (DataCheckVM)window.DataContext;

            //如果为产品
            if (CargoOrProduct == Inquire.Product)
            {
                // In product mode the extra check controls are shown only when GetCjType returns
                // true for the bgd_no values of the selected declarations.
                if (this.customerDeclarationQuery.GetCjType(_customsDeclarationsCollection.Select(p => p.bgd_no).ToList()))
                {
                    SetCheckVisibility(dataCheckVM, Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility(dataCheckVM, Visibility.Collapsed);
                }
                // Product mode passes rowsSum as the count, whereas cargo mode below passes the
                // number of selected rows, e.g. 3 selected rows gives 3.
                dataCheckVM.WPF_DataCheck(_customsDeclarationsCollection, CargoOrProduct, isDataCheck, rowsSum);
            }
            else
            {
                // In cargo mode the extra check controls are shown when at least one selected
                // declaration has GLKindName equal to the literal 邮路快件.
                if (_customsDeclarationsCollection.Where(p => p.GLKindName == "邮路快件").Count() > 0)
                {
                    SetCheckVisibility(dataCheckVM, Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility(dataCheckVM, Visibility.Collapsed);
                }
                dataCheckVM.WPF_DataCheck(_customsDeclarationsCollection, CargoOrProduct, isDataCheck, SelectedDC.Values.Count);
            }
            // ShowDialog blocks until the check window closes, so f_Refresh reloads the list only
            // afterwards and shows whatever the check changed.
            window.ShowDialog();
            f_Refresh();
        }
        
        /// <summary>
        /// 刷新
        /// </summary>
        public void f_Refresh()
        {
            //获取刷新时的功能点
            var TabHeader = this.SelectTag.ToString();
            // The tab is chosen by the SelectTag text; any text other than these two literals
            // matches no case, and nothing is refreshed.
            switch (TabHeader)
            {
                case "以下是常规报关单":
                    // On the regular tab the page resets to 1, both the select-all flag and
                    // SelectedDC are cleared, and the query is rerun.
                    PageCurrent = 1;
                    IsAllSelected = false;
                    ClearSelection();
                    CargoOrProductQuery();
                    break;
                case "以下是简化报关单":
                    // The simplified tab refreshes through importViewModel; only its select-all
                    // flag and page number are reset here.
                    importViewModel.PageCurrent = 1;
                    importViewModel.IsAllSelected = false;
                    importViewModel.CargoOrProductQuery();
                    break;
            }
        }

        /// <summary>
        /// 货物查询
        /// </summary>
        public void CargoOrProductQuery()
        {
            try
            {
                // The filter is built on the calling thread before the task starts, so the
                // background query reads a finished string through sWhere.
                sWhere = InputCollection();
                // StartNew returns immediately; an exception thrown inside ReloadDeclarations is
                // not caught by the catch below, which covers only InputCollection and starting
                // the task.
                Task.Factory.StartNew(ReloadDeclarations);
            }
            catch (Exception ex)
            {
                // Failures go only to the console; the user gets no message.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// A plain pass-through to lastQuery; UpdateSelectAllState reuses it for the summary, so
        /// the summary and the page use the same filter.
        /// </summary>
        public string sWhere
        {
            get
            {
                return lastQuery;
            }
            set
            {
                lastQuery = value;
            }
        }

        #region 页面加载时，加载报关单对象
        /// <summary>
        /// 后台查询报关单
        /// </summary>
        private void QueryDeclarationPageInBackground()
        {
            int rowsCount;
            try
            {
                // Waits on the dispatcher operation until ShowWaitImage has run on the UI thread,
                // so the image is up before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage)).Wait();
                // An 80 ms pause between showing the wait image and running the query.
                Thread.Sleep(80);
                // Fetches page PageCurrent of size PageSize with the stored filter and returns the
                // total matching row count through rowsCount.
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out rowsCount);
                // After a successful query, the opposite mode's switch is enabled: product mode
                // enables cargo, and cargo mode enables product.
                if (CargoOrProduct == Inquire.Product)
                {
                    IsEnabledCargo = true;
                }
                else if (CargoOrProduct == Inquire.Cargo)
                {
                    IsEnabledProduct = true;
                }
                // NMax takes the total row count; e.g. 250 matching rows gives NMax = 250,
                // whatever the page size.
                NMax = rowsCount;
                Application.Current.Dispatcher.Invoke(new Action(HideWaitImage2));
                // Cleared only on success; if the query throws, IsFirstLoadData keeps its previous
                // value.
                IsFirstLoadData = false;
            }
            catch (Exception ex)
            {
                // On failure the image is removed with ClearWaitImage instead of HideWaitImage2
                // and the error is logged; NMax and the enable flags stay as they were.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitImage));
                ElraDor.LogTools.LogHelper.Error(ex, "已终止");
            }
        }
        #endregion

        /// <summary>
        /// 根据当前行的选择状态更新全选状态
        /// </summary>
        private void UpdateSelectAllState()
        {
            // Select-all turns on only when the list has rows and none matches IsNotEmptyValue,
            // and turns off when any row matches IsNotEmptyItem. In all other cases, including an
            // empty list, the flag is left unchanged.
            if (CustomsDeclarationsCollection.Count(IsNotEmptyValue) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(IsNotEmptyItem) > 0)
            {
                IsAllSelected = false;
            }
            // The summary is recomputed after every call with the last query's filter, whichever
            // branch ran.
            RefreshSummary(sWhere);
        }

        /// <summary>
        /// 清除选择状态
        /// </summary>
        private void ClearSelection()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one instead of clearing it, so code still holding
            // the old reference keeps the old entries.
            SelectedDC = new Dictionary<string, CustomsDeclarationForExport>();
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool IsAlwaysEnabled()
        {
            return true;
        }
        #endregion

        #region  Command

        /// <summary>
        /// 产品分页事件
        /// </summary>
        public ICommand ProductStyleCommand
        {
            get
            {
                // Every read of the property creates a new RelayCommand, so no command state is
                // kept between reads.
                return new RelayCommand<ETRIMP_PagingControlWPF>((ETRIMP_PagingControlWPF et) =>
                {
                    OnPageChanged(et);
                });
            }
        }

        /// <summary>
        /// 货物分页事件
        /// </summary>
        public ICommand CargoStyleCommand
        {
            get
            {
                return new RelayCommand<ETRIMP_PagingControlWPF>((ETRIMP_PagingControlWPF et) =>
                {
                    // Unlike the product paging command, the cargo paging command runs
                    // InitializeSortingState on the paging control.
                    InitializeSortingState(et);
                });
            }
        }

        /// <summary>
        /// 双击进入产品窗体
        /// </summary>
        public ICommand DataGridLeftDoubleClickProductCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((ExCommandParameter exCommandParameter) =>
                {
                    OnProductDoubleClick(exCommandParameter);
                });
            }
        }

        /// <summary>
        /// 下载上传日志
        /// </summary>
        public ICommand DownloadLogCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenDownloadLogWindow();
                });
            }
        }

        /// <summary>
        /// 分页控件页码改变时执行的命令
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(() =>
                {                    
                    RefreshCargoOrProduct();
                });
            }
        }

        /// <summary>
        /// 获取匹配单证资料
        /// </summary>
        public ICommand MatchingDocumentCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenSpreadsheetApplication();
                });
            }
        }

        /// <summary>
        /// 发票
        /// </summary>
        public ICommand InvoiceCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenBrowserApplication();
                });
            }
        }

        /// <summary>
        /// 材料明细
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenManualApplication();
                });
            }
        }

        /// <summary>
        /// 应用工具执行，以外部程序的形式执行
        /// </summary>
        /// <param name="appName"></param>
        public void OpenApplication(string appName)
        {
            try
            {
                // Process.Start with a single string lets the shell resolve appName. If the start
                // fails, the name is logged and a generic path-error message is shown.
                System.Diagnostics.Process.Start(appName);
            }
            catch (Exception ex)
            {
                ElraDor.LogTools.LogHelper.Error(ex, appName + "启动失败!");
                this.ShowMessageBox("应用系统的执行路径错误，请联系系统维护人员");
            }
        }

        /// <summary>
        /// 报关打印
        /// </summary>
        public ICommand BgdPrintBtnClick
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ShowPrintingOptions();
                });
            }
        }

        public ICommand BtnOption_OnClick
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenOptionWindow();
                });
            }
        }

        public ICommand BtnMax_Click
        {
            get
            {
                // The window to resize arrives as the command parameter from the binding.
                return new RelayCommand<Window>((window) =>
                {
                    ApplyWindowState(window);
                });
            }
        }

        public ICommand Button_Click_Min
        {
            get
            {
                return new RelayCommand<Window>((window) =>
                {
                    MinimizeWindow(window);
                });
            }
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        public ICommand btnCheckData_Click
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CheckDataFlagged();
                });
            }
        }

        /// <summary>
        /// 数据确认
        /// </summary>
        public ICommand btnDataConfirm_Click
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CheckDataUnflagged();
                });
            }
        }

        /// <summary>
        /// 单证关联
        /// </summary>
        public ICommand BtnRelation_OnClick
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenAllocationRelations();
                });
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        public ICommand BtnDown_Click
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenDownloadDialog();
                });
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        public ICommand BtnExport_OnClick
        {
            get
            {
                return new RelayCommand(() =>
                {                   
                    ExportData();
                });
            }
        }

        public ICommand BtnReadInCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenReadIn();
                });
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand btnQuery_Click
        {
            get
            {
                return new RelayCommand(() =>
                {
                    UpdateListBoxItems();
                });
            }
        }

        /// <summary>
        /// 高级筛选
        /// </summary>
        public ICommand AdvancedFilterCommand
        {
            get
            {

                return new RelayCommand(() =>
                {
                    OpenAdvancedFilter();
                });
            }
        }

        /// <summary>
        /// Each item's RemoveClick is subscribed to OnFilterItemClick before the item is added, so
        /// an item added twice is subscribed twice.
        /// </summary>
        void AddFilterItems(IEnumerable<ListBoxItemClickWPF> listBoxItems)
        {
            foreach (var item in listBoxItems)
            {
                item.RemoveClick += OnFilterItemClick;

                this.ListBoxItems.Add(item);
            }

            // If any item matches IsNamedItem, sorting switches to the P_CheckState property name.
            if (ListBoxItems.Where(IsNamedItem).Count() > 0)
            {
                DeclarationSorting = nameof(Entities.CustomsDeclaration.CustomsDeclarationForExport.P_CheckState);
            }

            // The clear-filter control is visible while any filter item exists; otherwise it
            // becomes Hidden, which keeps its layout space.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion


        /// <summary>
        /// 打开/收缩筛选框
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((ExCommandParameter exCommandParameter) =>
                {
                    OnListBoxItemClick(exCommandParameter);
                });
            }
        }

        /// <summary>
        /// 报关单界面表格按某列排序
        /// </summary>
        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((ExCommandParameter exCommandParameter) =>
                {
                    OnDataGridSorting(exCommandParameter);
                });
            }
        }

        /// <summary>
        /// 置空高级删选列表
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ResetFilters();
                });
            }
        }

        /// <summary>
        /// Despite its name, this command runs OnSelectAllChecked with the event parameter.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((ExCommandParameter exCommandParameter) =>
                {
                    OnSelectAllChecked(exCommandParameter);
                });
            }
        }

        /// <summary>
        /// 批量修改事件
        /// </summary>
        public ICommand btnBatchModifying_Click
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OpenBatchModifying();
                });
            }
        }

        /// <summary>
        /// Declared as the concrete RelayCommand type rather than ICommand, and also rebuilt on
        /// every read.
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ApplySelectAll();
                });
            }
        }

        /// <summary>
        /// 选项卡切换事件
        /// </summary>
        public ICommand TabSelectCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((ExCommandParameter exCommandParameter) =>
                {
                    UpdateVisibilityForTab(exCommandParameter);
                });

            }

        }
    }
}
