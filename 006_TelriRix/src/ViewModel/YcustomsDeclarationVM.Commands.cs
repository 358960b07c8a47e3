/*
 * Backs a customs declaration list screen: it refreshes and pages the list, tracks which rows are
 * selected, and exposes the screen's commands. A refresh resets paging and selection, builds the
 * filter string into sWhere, and loads data on a background task so the UI thread stays free.
 * LoadDeclarations runs off the UI thread and uses the Dispatcher to show and hide the wait image
 * around a paged query. Its result sets the pager maximum and enables the cargo or product button.
 * Most commands are thin RelayCommand wrappers around handlers. SetCargoMode also picks the sort
 * column from the declare system type and an option value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using TelriRix.Model;
using MahApps.Metro.Controls;

namespace TelriRix.ViewModel
{
    ///<summary>
    /// Y向报关单数据界面
    ///</summary>
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        #region 初始化

        /// <summary>
        /// 刷新报关单列表
        /// </summary>
        public void f_Refresh()
        {
            // Reset to the first page before querying; the filter may have changed, so an old page
            // number could point past the new result set.
            PageCurrent = 1;
            IsAllSelected = false;
            // Selections from the previous result set are dropped so stale keys do not stay in
            // SelectedDC after the list is reloaded.
            ResetSelection();
            CargoOrProductQuery();
        }

        /// <summary>
        /// Captures the current filter into sWhere on the calling thread, then hands the reload to
        /// the thread pool.
        /// </summary>
        public void CargoOrProductQuery()
        {
            try
            {
                sWhere = InputCollection();
                // 为了防止dispatcherUI和thread死锁，线程启动要异步
                Task.Factory.StartNew(new Action(ReloadCustomsList));
            }
            catch (Exception ex)
            {
                // A failure while building the filter or starting the task is only written to the
                // console, so the list keeps its previous contents.
                Console.WriteLine(ex);
            }
        }
        /// 查询条件
        public string sWhere
        {
            get
            {
                // sWhere is a plain pass-through to filterText; the background load reads it after
                // CargoOrProductQuery has set it.
                return filterText;
            }
            set
            {
                filterText = value;
            }
        }

        /// <summary>
        /// Meant to run off the UI thread: every UI change goes through
        /// Application.Current.Dispatcher. Calling it on the UI thread would block on the Wait
        /// below, because the queued ShowWaitImage could not run until the call returned.
        /// </summary>
        private void LoadDeclarations()
        {
            try
            {
                // BeginInvoke(...).Wait() blocks this worker until the wait image has actually
                // been shown, so the indicator appears before the slow query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage)).Wait();
                // A short pause after showing the indicator, before the query begins.
                Thread.Sleep(80);

                int totalCount;
                // Pages with PageSize and PageCurrent; for example PageSize 20 and PageCurrent 3
                // ask for the third block of 20 rows, and totalCount returns the unpaged row
                // count.
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out totalCount);
                // Enables the button for the mode that is not active, so the user can switch to
                // it; the active mode's button state is left as it is.
                if (CargoOrProduct == Inquire.Product)
                {
                    IsEnabledCargo = true;
                }
                else if (CargoOrProduct == Inquire.Cargo)
                {
                    IsEnabledProduct = true;
                }
                // NMax gives the paging control the total row count, not the number of rows on the
                // current page.
                NMax = totalCount;

                Application.Current.Dispatcher.Invoke(new Action(HideWaitImage));
                // Clears the first-load flag only after a successful load, so a failed first load
                // keeps the flag set.
                SetIsFirstLoadData(this, false);
            }
            catch (Exception ex)
            {
                // ResetWaitImage, not HideWaitImage, is used on failure so the indicator does not
                // stay on screen after the query throws.
                Application.Current.Dispatcher.Invoke(new Action(ResetWaitImage));
                LogException(ex, GetResourceString(25136));
            }
        }

        /// <summary>
        /// Keeps the header "select all" box in step with the rows, then refreshes the displayed
        /// count for the current filter.
        /// </summary>
        private void UpdateSelection()
        {
            // All-selected is set only when the list has rows and none match IsNotNullValue; an
            // empty list never turns the header box on.
            if (CustomsDeclarationsCollection.Count(IsNotNullValue) == 0
                && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(IsNotNullItem) > 0)
            {
                IsAllSelected = false;
            }
            UpdateShowDataCurrentNum(sWhere);
        }

        private void ResetSelection()
        {
            IsAllSelected = false;
            // Replaced with a new, empty dictionary keyed by string rather than cleared in place.
            SelectedDC = new Dictionary<string, CustomsDeclarationForExport>();
        }

        /// <summary>
        /// Returns true in every case; any command given this as its CanExecute check is always
        /// enabled.
        /// </summary>
        private bool CanExecuteAlways()
        {
            return true;
        }

        #endregion

        #region Command
        /// <summary>
        /// 成品按钮
        /// </summary>
        public ICommand ProductStyleCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand instance; this one
                // receives the paging control so the pager can be reset.
                return new RelayCommand<ETRIMP_PagingControlWPF>(SetProductMode);
            }
        }
        /// <summary>
        /// 原材料按钮
        /// </summary>
        public ICommand CargoStyleCommand
        {
            get
            {
                return new RelayCommand<ETRIMP_PagingControlWPF>(SetCargoMode);
            }
        }

        public ICommand DataGridLeftDoubleClickProductCommand
        {
            get
            {
                // Receives the event parameter from a DataGrid double-click binding.
                return new RelayCommand<ExCommandParameter>(OnDataGridDoubleClick);
            }
        }

        /// <summary>
        /// 下载日志
        /// </summary>
        public ICommand DownloadLogCommand
        {
            get
            {
                return new RelayCommand(OpenDownloadLog);
            }
        }

        /// <summary>
        /// 翻页公共调用
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                // Page changes reuse RefreshCargoList, which reloads with the current filter and
                // the new PageCurrent.
                return new RelayCommand(RefreshCargoList);
            }
        }

        public ICommand MatchingDocumentCommand//匹配单证
        {
            get
            {
                return new RelayCommand(OpenFirstTool);
            }
        }

        /// <summary>
        /// 发票下载
        /// </summary>
        public ICommand InvoiceCommand
        {
            get
            {
                return new RelayCommand(OpenSecondTool);
            }
        }

        public ICommand DetailCommand
        {
            get
            {
                return new RelayCommand(OpenThirdTool);
            }

        }
        /// <summary>
        /// 申报系统打开
        /// </summary>
        public void OpenApplication(string appName)
        {
            try
            {
                // Passes null as the second argument; any exception from opening the window is
                // caught below.
                OpenApplicationWindow(appName, null);
            }
            catch (Exception ex)
            {
                LogException(ex, appName + "打开超时，或者路径不存在");
                // The user gets a fixed prompt asking them to check that the file exists and that
                // the configured path is correct, while the log entry records the app name.
                ETRIMP_MessageBoxWPF.Show(null, "打开程序失败：请核实文件是否存在或者后台管理方案路径配置是否正确！",
                   ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        public ICommand BgdPrintBtnClick
        {
            get
            {
                return new RelayCommand(ShowPrintOptions);
            }

        }

        public ICommand BtnOption_OnClick
        {
            get
            {
                return new RelayCommand(OpenOptionTree);
            }
        }

        public ICommand BtnMax_Click
        {
            get
            {
                return new RelayCommand<Window>(ToggleWindowState);
            }
        }

        /// <summary>
        /// 最小化
        /// </summary>
        public ICommand Button_Click_Min
        {
            get
            {
                return new RelayCommand<Window>(MinimizeWindow);
            }
        }

        /// <summary>
        /// 批量校验
        /// </summary>
        public ICommand btnCheckData_Click
        {
            get
            {
                return new RelayCommand(CheckAllDeclarations);
            }
        }
        /// <summary>
        /// 批量确认
        /// </summary>
        public ICommand btnDataConfirm_Click
        {
            get
            {
                return new RelayCommand(UncheckAllDeclarations);
            }
        }
        /// <summary>
        /// 往来账查看
        /// </summary>
        public ICommand BtnRelation_OnClick
        {
            get
            {
                return new RelayCommand(ShowAllocationRelations);
            }
        }
        public ICommand BtnDown_Click
        {
            get
            {
                return new RelayCommand(HandleSelectTag);
            }
        }
        /// <summary>
        /// XML导出
        /// </summary>
        public ICommand BtnExport_OnClick
        {
            get
            {
                return new RelayCommand(YbgDataExport);
            }
        }
        /// <summary>
        /// 批量读入单据
        /// </summary>
        public ICommand BtnReadInCommand
        {
            get
            {
                return new RelayCommand(ShowReadIn);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand btnQuery_Click
        {
            get
            {
                return new RelayCommand(ApplyQueryFilter);
            }
        }
        /// <summary>
        /// 高级筛选
        /// </summary>
        public ICommand AdvancedFilterCommand
        {
            get
            {
                return new RelayCommand(ShowAdvancedFilter);
            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ListBoxItemClickChecked);
            }
        }

        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(ListViewColumnHeaderSort);
            }
        }

        /// <summary>
        /// 清空筛选条件
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(RefreshOnInquire);
            }
        }

        /// <summary>
        /// 报关单状态编辑
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(SelectedDecM);
            }
        }
        /// <summary>
        /// 批量修改
        /// </summary>
        public ICommand btnBatchModifying_Click
        {
            get
            {
                // Batch modify is bound to BlockMethod.
                return new RelayCommand(BlockMethod);
            }
        }
        /// <summary>
        /// 勾选框事件
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(CheckBoxIsAllSelect);
            }
        }
        /// <summary>
        /// 切换到普报、特案、原材料成品
        /// </summary>
        public ICommand TabSelectCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(UpdateButtonVisibility);
            }
        }

        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand(ConfirmSelectedDeclarations);
            }
        }

        public ICommand btnBgdQuery_Click
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(UpdateQueryFilter);
            }
        }

        public ICommand DownloadTemplateCommand
        {
            get
            {
                return new RelayCommand(OpenDownloadTemplate);
            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDownCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnFilterItemClick);
            }
        }

        public ICommand InfoDetectCommand
        {
            get
            {
                return new RelayCommand(OpenInformationDetection);
            }
        }

        public ICommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(RefreshDeclarations);
            }
        }

        public ICommand AICustomsDLCommand
        {
            get
            {
                return new RelayCommand(OpenAiDownloadDialog);
            }
        }

        public ICommand XtaiUploadingCommand
        {
            get
            {
                return new RelayCommand(OpenUploadWindow);
            }
        }

        /// <summary>
        /// Product mode resets the pager to page 1 and needs no sort change.
        /// </summary>
        private void SetProductMode(ETRIMP_PagingControlWPF e)
        {
            // Sets page 1 through the pager control itself so the control and the view model agree
            // on the current page.
            SetPageCurrent(e, 1);
            CargoOrProduct = Inquire.Product;
        }

        /// <summary>
        /// Cargo mode also resets the pager, then picks a sort column based on the configured
        /// declare system type.
        /// </summary>
        private void SetCargoMode(ETRIMP_PagingControlWPF e)
        {
            SetPageCurrent(e, 1);
            CargoOrProduct = Inquire.Cargo;
            // For every declare system type other than DDIT, cargo always sorts by DIEBS.REG_DATE
            // and skips the option lookup.
            if (GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.DDIT)
            {
                DeclarationSorting = "DIEBS.REG_DATE";
                return;
            }

            // The option value is read as a string; a missing or empty value leaves isBusy at its
            // previous value.
            string overridedFourQuery = GetOptionNodeValue(new OptionXmlCommon(), GetResourceString(25494)) as string;
            if (!string.IsNullOrEmpty(overridedFourQuery))
            {
                // TryParse writes into the isBusy field. "True" gives true, but an unparsable
                // value such as "yes" sets it to false rather than leaving it unchanged.
                bool.TryParse(overridedFourQuery, out isBusy);
            }
            // With isBusy false and no ListBoxItems matching IsShowTextMatch, the sort is cleared
            // to an empty string. If either condition fails, sorting falls back to DIEBS.REG_DATE.
            // For example, with option "True" the sort is REG_DATE whatever ListBoxItems holds.
            if (!isBusy && ListBoxItems.Where(IsShowTextMatch).Count() <= 0)
            {
                DeclarationSorting = "";
            }
            else
            {
                DeclarationSorting = "DIEBS.REG_DATE";
            }
        }
        #endregion
    }
}
