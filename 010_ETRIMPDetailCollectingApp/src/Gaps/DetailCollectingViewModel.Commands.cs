// Piece of DetailCollectingViewModel written for the pieces brought in with it:
// (the screen's query condition InputCollection is .InputCollectionAndBadData's own now; its names stand in
// Gaps/DetailCollectingViewModel.InputCollection.Gaps.cs; the constructor is DetailCollectingViewModel.Constructor.cs, its helpers in
// Gaps/DetailCollectingViewModel.Choice.Gaps.cs)
// - the command handlers the command properties of .RefreshAndCommands/.QueryAndCommands name and no built piece declares,
//   each doing the job its name and command tell, through the pieces' own methods;
// - the obfuscated helpers the pieces call, typed and done as their uses show.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DetailEntities;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ETRIMP_Common;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region commands of first-commit handlers that no command started
        /// <summary>小计: the subtotal window of the chosen table (.WindowOpeners ShowSubtotal)</summary>
        public System.Windows.Input.ICommand SubtotalCommand
        {
            get { return new RelayCommand(ShowSubtotal, () => AsEntity != null); }
        }

        /// <summary>不达标存档: the chosen period's sub-standard rows to an Excel archive (.WindowOpeners SaveBadDataExcelSafely, .InputCollectionAndBadData SaveBadzDataExcel)</summary>
        public System.Windows.Input.ICommand SaveBadzDataCommand
        {
            get { return new RelayCommand(SaveBadDataExcelSafely, () => AsEntity != null); }
        }
        #endregion

        #region command handlers (.RefreshAndCommands/.QueryAndCommands)
        private void SearchItemSelectionChanged()
        {
            QueryData();
        }

        /// <summary>
        /// 申报/未申报切换: the grids are reloaded only when the mode really changed
        /// </summary>
        private void IsDeclareChanged()
        {
            if (LastState != IsDeclare)
            {
                FillDataGridState();
            }
        }

        private void BtnRefresh()
        {
            ClearCheckBox();
            QueryData();
        }

        /// <summary>修改: the dialog of the chosen table (.OpenModifyWindow)</summary>
        private void BtnModify()
        {
            OpenModifyWindow();
        }

        private void DataGridSBDoubleClick(ExCommandParameter e)
        {
            OpenModifyWindow();
        }

        /// <summary>
        /// 删除: the ticked rows are deleted (DeleteData) and the page reloaded
        /// </summary>
        private void BtnDelete()
        {
            if (SelectedDC.Count == 0)
            {
                MessageBox.Show("请选择要删除的数据", ETRIMP_DetailCollecting.Properties.Resources.CaptionText);
                return;
            }
            if (MessageBox.Show("确定删除选中的数据吗？", ETRIMP_DetailCollecting.Properties.Resources.CaptionText, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            DeleteData();
            ClearCheckBox();
            QueryData();
        }

        /// <summary>导入: the import window of the chosen table (.SearchAndImport ImportCom)</summary>
        private void BtnImport()
        {
            if (AsEntity != null)
                ImportCom();
        }

        /// <summary>数据导入: as 导入 (.SearchAndImport ImportCom)</summary>
        private void DataImport()
        {
            BtnImport();
        }

        /// <summary>导出: the export window of the chosen table (.WindowOpeners ShowExport)</summary>
        private void BtnExport()
        {
            if (AsEntity != null)
                ShowExport();
        }

        /// <summary>
        /// 购货企业导出 (the income table's button, shown in the online-filing edition): the export window of the table
        /// (.WindowOpeners ShowExport); no body of its own stands anywhere
        /// </summary>
        private void GhqyExport()
        {
            BtnExport();
        }

        /// <summary>
        /// 报关单号查询 (.DeductAndNumberQuery QueryByBgdNo): the rows whose bgd_no holds the typed number. The number becomes the
        /// value of the condition "bgd_no like ?" (numberValue), which InputCollection takes, with its value among those
        /// it hands DataBizLogic.ConditionParameters, while the filter it shows (the text returned) is among the filters
        /// (noCols). Removing the filter or emptying the filters clears it.
        /// </summary>
        private string NumberCondition(string searchItem, string number)
        {
            string bgdNo = (number ?? string.Empty).Trim();
            IsKssbFlag = true;
            KssbWhere = "bgd_no like ?";
            numberValue = "%" + bgdNo + "%";
            PageCurrent = 1;
            return searchItem + " = " + bgdNo;
        }

        private void ClearNumberCondition()
        {
            IsKssbFlag = false;
            KssbWhere = string.Empty;
            numberValue = null;
        }

        /// <summary>a failed search is shown with its log, as the query's own failures are</summary>
        private void ErrorDeal(Exception ex)
        {
            MahAppsDialogs.MessageBox.ShowLog(ex, CustomMessage.ShowAppInfo);
        }

        /// <summary>
        /// 行勾选变化: the selection map and the select-all box follow the ticks
        /// </summary>
        private void DataGridDeclarationSourceUpdatedBgd(ExCommandParameter e)
        {
            AllSelected();
        }

        private void CheckAllItems()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        private void XtaiGetData()
        {
            // the pull dialog for the chosen declaration period (its month and batch)
            XTAiDataConfirm window = new XTAiDataConfirm();
            ColumnTemp period = ImportanceCommanCollectionItem;
            window.DataContext = new XTAiDataConfirmViewModel(period == null ? string.Empty : period.ColumnDate,
                period == null ? string.Empty : period.ColumnInt, window);
            ShowOwnedDialog(window);
        }

        /// <summary>
        /// 打印: the screen is printed through the printer the user picks
        /// </summary>
        private void PrintTheReport()
        {
            Window shell = Owner();
            PrintDialog dialog = new PrintDialog();
            if (shell != null && dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(shell, ETRIMP_DetailCollecting.Properties.Resources.CaptionText);
            }
        }

        /// <summary>
        /// 高级筛选: shows or hides the filter panel
        /// </summary>
        private void AdvancedFilter()
        {
            SearchVis = SearchVis == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// 清空筛选: the filter items and the number filter go, all rows of the period come back
        /// </summary>
        private void EmptyFilter()
        {
            ListBoxItems.Clear();
            ClearNumberCondition();
            QueryBgdNo = string.Empty;
            EmptyFilterVisibility = Visibility.Collapsed;
            PageCurrent = 1;
            QueryData();
        }

        /// <summary>
        /// 申报期全选: every declaration period of the left list is ticked or unticked
        /// </summary>
        private void CheckAllLeftShowItems()
        {
            foreach (ColumnTemp column in ColumnsDecalre)
            {
                column.Selected = IsAllSelectedLeftShow;
            }
            SyncSelectedLeftShow();
        }

        private void DataGridDeclarationSourceUpdatedLeftShow(ExCommandParameter e)
        {
            SyncSelectedLeftShow();
            IsAllSelectedLeftShow = ColumnsDecalre.Count > 0 && ColumnsDecalre.All(c => c.Selected);
        }

        /// <summary>
        /// 数据合并: the rows of all ticked declaration periods, exported together: .WindowOpeners ShowExport hands the export window
        /// the ticked periods (SelectedDCLeftShow), whose rows it exports when no row is ticked (the merge window of
        /// .AdvancedFilterAndExport DataExportMethod, DataMerging, stands nowhere)
        /// </summary>
        private void DataMerge()
        {
            if (SelectedDCLeftShow.Count == 0)
            {
                MessageBox.Show("请选择要合并的申报期", ETRIMP_DetailCollecting.Properties.Resources.CaptionText);
                return;
            }
            BtnExport();
        }

        /// <summary>
        /// 切换Tab: the chosen tab's Tag becomes the screen's SelectTag
        /// </summary>
        private void TabSelect(ExCommandParameter e)
        {
            SelectionChangedEventArgs args = e == null ? null : e.EventArgs as SelectionChangedEventArgs;
            if (args == null || !(args.OriginalSource is TabControl))
                return;
            TabItem tab = args.AddedItems.OfType<TabItem>().FirstOrDefault();
            // the tabs carry no Tag (their tags are hidden strings): the screen's tag stays
            if (tab != null && tab.Tag != null)
            {
                SelectTag = tab.Tag;
            }
        }

        /// <summary>
        /// 序号整理: the serials of the period's rows are renumbered and the page reloaded
        /// </summary>
        private void NOSort()
        {
            if (SCNOSort())
            {
                QueryData();
            }
        }

        /// <summary>撤回明细单号: .TabSwitchAndRevoke ExCutRevokeBtn, under the name the command gives</summary>
        private void DataCancellation()
        {
            ExCutRevokeBtn();
        }

        /// <summary>
        /// the WM edition's renumbering that ExCutRevokeBtn runs: .WMNOSort renumbers another product's
        /// settlement tables (left out, see the project file), so the WM revoke refuses here and ExCutRevokeBtn shows
        /// its failure notice
        /// </summary>
        private bool WMNOSort()
        {
            throw new NotSupportedException("WMNOSort (DetailCollectingViewModel.WMNOSort) is not built");
        }

        /// <summary>
        /// 提取: the ticked rows are taken into the chosen declaration period (sb_flag '1')
        /// </summary>
        private void ExtractDeclarations()
        {
            MarkSelectedRows(true);
        }

        /// <summary>
        /// 撤销申报: the ticked rows leave their declaration (sb_flag '0')
        /// </summary>
        private void CancelSb()
        {
            MarkSelectedRows(false);
        }

        /// <summary>
        /// 预计算: the number of rows the current filter finds
        /// </summary>
        private void DoCalculation()
        {
            if (AsEntity == null)
                return;
            FilterTexts = _listBoxItems.Select(GetShowText).ToList(); // the filter items' texts, as QueryData takes them
            ShowDataCurrentNum = _dataBizLogic.Get_tab_count(GetEntityTableName(AsEntity.GetType().Name), InputCollection()).ToString();
        }

        /// <summary>
        /// 滚到底: the next page is loaded while there is one
        /// </summary>
        private void IsBottomClick(ExCommandParameter e)
        {
            if (PageSize > 0 && PageCurrent * PageSize < NMax)
            {
                PageCurrent++;
                QueryData();
            }
        }

        /// <summary>
        /// 选项: the options window (ElraDor's WPF_Options), then the screen's option (GHQY export) is read again and applied
        /// </summary>
        private void BtnOption()
        {
            new ElraDor.WPFWindow.WPF_Options().ShowDialog();
            bool ghqyExport;
            bool.TryParse(new ElraDor.Model.OptionXmlCommon().GetValueByEntityID(ETRIMP_DetailCollectingApp.Common.Constants.Constants.cnWebMessages.OptionIsDetailGhqyExport), out ghqyExport);
            IsDetailGhqyExport = ghqyExport;
            BtnGhqyExporteVisibility = ghqyExport && CommonConst.FilePath_IncomeSituationTable == TableName ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region work of the handlers
        private static Window Owner()
        {
            return Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w is DetailCollecting);
        }

        private static void ShowOwnedDialog(Window window)
        {
            window.Owner = Owner();
            window.ShowDialog();
        }

        private void SyncSelectedLeftShow()
        {
            SelectedDCLeftShow.Clear();
            foreach (ColumnTemp column in ColumnsDecalre.Where(c => c.Selected))
            {
                SelectedDCLeftShow[column.ColumnDate + column.ColumnInt] = column;
            }
        }

        private void MarkSelectedRows(bool declared)
        {
            if (SelectedDC.Count == 0)
            {
                MessageBox.Show("请选择数据", ETRIMP_DetailCollecting.Properties.Resources.CaptionText);
                return;
            }
            foreach (Selected row in SelectedDC.Values.ToList())
            {
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { row.GetPrimaryKeyName(), row.GetPrimaryKeyValue() },
                    { "sb_flag", declared ? "1" : "0" }
                };
                if (declared && ImportanceCommanCollectionItem != null && !string.IsNullOrEmpty(ImportanceCommanCollectionItem.ColumnDate))
                    values[CommonConst.F_SBYM] = ImportanceCommanCollectionItem.ColumnDate;
                _dataBizLogic.UpdateData(values, GetEntityTableName(row.GetType().Name), row.GetPrimaryKeyName());
            }
            ClearCheckBox();
            GetDacalreList(IsDeclare);
            QueryData();
        }

        // .SCQueryAndDelete DeleteData: the delete statements of the ticked rows, gathered on the UI thread
        private void GatherDeleteStatements()
        {
            foreach (Selected row in SelectedDC.Values)
            {
                _sqlStatements.Add(_dataBizLogic.GetValue(GetEntityTableName(row.GetType().Name), row.GetPrimaryKeyName(), row.GetPrimaryKeyValue()));
            }
        }
        #endregion

        #region helpers the pieces call
        private void LogException(Exception ex, string caption)
        {
            CommonFunctions.WriteExceptionLog(ex, caption);
        }

        private void ExceptionMethod(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, CommonConst.ExceptionMessageKindUserOperHandler);
        }

        /// <summary>
        /// 清空全选集合
        /// </summary>
        private void ClearAllSelected()
        {
            AllSelectedCollection.Clear();
        }

        /// <summary>
        /// 勾选状态同步: the rows of the page are ticked as the selection map holds them
        /// </summary>
        private void RefreshSelectedState()
        {
            foreach (Selected row in DeclarationsCollection)
            {
                row.IsSelected = SelectedDC.ContainsKey(row.RelevancyCodeKey);
            }
        }

        /// <summary>
        /// 重新加载表格 (from the first page when asked)
        /// </summary>
        private void LoadGridData(bool fromFirstPage)
        {
            if (fromFirstPage)
            {
                PageCurrent = 1;
            }
            QueryData();
        }

        // .SettingAndQuery QueryData (and 小计, 预计算): the filter items' texts, taken before the condition is built; .InputCollectionAndBadData
        // InputCollection reads them as noCols (one field under two names) and empties them when the number's filter applies
        private List<string> FilterTexts
        {
            get { return noCols; }
            set { noCols = value; }
        }

        private static string GetShowText(ListBoxItemClickWPF item)
        {
            return item.ShowText;
        }

        // .SettingAndQuery QueryData: the query run in the background (QueryDeclarations)
        private void RunQueryDeclarations()
        {
            QueryDeclarations();
        }

        private static BackgroundWorker AsyncBaceWork()
        {
            return new BackgroundWorker();
        }

        private static void DataAsyncBaceWork(BackgroundWorker worker, Action work)
        {
            worker.DoWork += (sender, args) => work();
            worker.RunWorkerCompleted += (sender, args) => worker.Dispose();
            worker.RunWorkerAsync();
        }

        // .SettingAndQuery AllSelected: the selection map follows the ticked rows
        private void UpdateSelectedCustoms()
        {
            SelectedCustomsCollection();
        }

        // .SettingAndQuery Query: the buttons of the chosen entity, then (GoToFirstPage) its first page
        private void ShowEntityButtons(string name)
        {
            SetButtonVisibility(name);
        }

        private void GoToFirstPage()
        {
            PageCurrent = 1;
        }
        #endregion
    }
}
