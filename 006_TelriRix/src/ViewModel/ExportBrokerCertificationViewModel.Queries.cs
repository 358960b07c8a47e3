/*
 * Computes the USD amount sums for the summary line, and runs the paged declaration query that
 * fills the grid, keeping checked rows checked across pages. f_Refresh and CargoOrProductQuery
 * rebuild the condition into sWhere and start ReloadView on a worker thread. On that worker path,
 * ExecuteQueryWithDispatch shows the wait image, then QueryCustomsDeclarationExecute fetches a
 * page and copies it into CustomsDeclarationsCollection on the UI thread. It then re-marks rows
 * whose id is a key of SelectedDC, rewrites the status texts and recomputes select-all and the
 * summary. SelectedDC is the shared selection state: it outlives page changes and is only replaced
 * by ClearSelection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using Entities.CustomsDeclaration;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        #region 工具方法
        /// <summary>
        /// 显示当前查看条数
        /// </summary>
        private void UpdateSummaryText(string sWhere)
        {
            // Any exception in either sum or in formatting falls back to the fixed zero text
            // below, so the summary never keeps a stale figure after a failure.
            try
            {
                decimal iCheckedOhter = 0; //未勾选条目
                decimal iTotalCount = 0; //全部条目
                string strWhere = string.Empty;
                var helper = new CallSiteHelpers();

                // The figure for the whole filtered set is the GetSumUsdAmount result over sWhere,
                // a decimal, not a row count.
                iTotalCount = GetSumUsdAmount(customerDeclarationQuery, sWhere, CryptoHelper.DecryptPayloadText(12396));

                helper.Builder = new StringBuilder();
                // helper.AppendDeclaration writes one fragment per selected declaration into the
                // shared builder. The selection order is that of the dictionary's values.
                SelectedDC.Values.ToList().ForEach(helper.AppendDeclaration);

                if (helper.Builder.Length > 0)
                {
                    // Cuts the one trailing character left after the last appended fragment; this
                    // runs only when at least one declaration is selected.
                    helper.Builder.Remove(helper.Builder.Length - 1, 1);
                    // The selected fragments are wrapped by the DecryptPayloadText(38694) format
                    // into one condition over just the checked declarations.
                    strWhere = string.Format(CryptoHelper.DecryptPayloadText(38694), helper.Builder);

                    //查询未选中
                    if (!string.IsNullOrEmpty(sWhere))
                    {
                        // A non-empty outer condition is joined on, so the second sum covers only
                        // checked rows that also match the current filter.
                        strWhere = strWhere + CryptoHelper.DecryptPayloadText(2352) + sWhere;
                    }

                    // With nothing selected this call is skipped and the middle figure stays 0.
                    iCheckedOhter = GetSumUsdAmount(customerDeclarationQuery, strWhere, CryptoHelper.DecryptPayloadText(12396));
                }

                // The three placeholders get, in order, the number of selected entries, the sum
                // over the checked rows, and the sum over the whole filtered set.
                ShowDataCurrentNum = string.Format(CryptoHelper.DecryptPayloadText(38732), SelectedDC.Values.Count, iCheckedOhter, iTotalCount);
            }
            catch (Exception)
            {
                ShowDataCurrentNum = "查看 0/0条";
            }
        }
        #endregion

        #region 核查指令
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // Every read of this property builds a new RelayCommand; the same holds for the
                // other command properties below.
                return new RelayCommand(ApplySelectAll);
            }
        }

        /// <summary>
        /// 点查询按钮
        /// </summary>
        public ICommand btnQuery_Click
        {
            get
            {
                return new RelayCommand(ApplyTextQuery);
            }
        }

        /// <summary>
        /// 清空左侧过滤条件
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(ClearAllFilters);
            }
        }

        /// <summary>
        /// 排序字段
        /// </summary>
        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                // The delegate is created once and cached in commandExecuteAction, but each get
                // still wraps it in a new RelayCommand.
                if (commandExecuteAction == null)
                {
                    commandExecuteAction = OnDataGridSorting;
                }
                return new RelayCommand<ExCommandParameter>(commandExecuteAction);
            }
        }

        /// <summary>
        /// 清空左侧过滤条件
        /// </summary>
        public void f_Refresh()
        {
            // Going back to page 1 first keeps the reload from asking for a page that may not
            // exist under the new filter.
            PageCurrent = 1;
            IsAllSelected = false;
            IfAllSelectMethod(false);
            // The reload itself runs last, after the page number and select-all flag are reset, so
            // it sees the reset state.
            CargoOrProductQuery();
        }

        public void CargoOrProductQuery()
        {
            try
            {
                // sWhere is assigned before the task starts so ReloadView reads the new condition.
                // If InputCollection throws, the catch logs it and no reload is started.
                sWhere = InputCollection();
                Task.Factory.StartNew(ReloadView);
                // This runs right after StartNew returns, so the flag may be cleared before
                // ReloadView has run.
                SetIsFirstLoadData(this, false);
            }
            catch (Exception ex)
            {
                LogToConsole(ex);
            }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        public string sWhere{
            // Backed by pendingQueryText. The summary text and the reload both read the condition
            // through this property.
            get { return pendingQueryText; }
            set { pendingQueryText = value; }
        }

        private void ExecuteQueryWithDispatch()
        {
            try
            {
                // Wait on the DispatcherOperation blocks this worker thread until the UI thread
                // has shown the wait image, so the image is up before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage), new object[0]).Wait();
                // After the wait image is up, a fixed 80 ms pause comes before the query.
                Thread.Sleep(80);
                int displayCount;
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out displayCount);
                // The out value of the paged query is stored in NMax once the page has loaded.
                NMax = displayCount;
                // Invoke is synchronous, so the wait image is reset before the first-load flag is
                // cleared.
                Application.Current.Dispatcher.Invoke(new Action(ResetWaitImage), new object[0]);
                SetIsFirstLoadData(this, false);
            }
            catch (Exception ex)
            {
                // On any failure the wait state is cleared on the UI thread, so the wait image
                // does not stay up after an error.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitState), new object[0]);
                LogToConsole(ex);
            }
        }

        /// <summary>
        /// 核查指令查询
        /// </summary>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // DeclarationCopier holds the fetched page so the copy into the bound collection can
            // run on the UI thread as a parameterless Action.
            var copier = new DeclarationCopier();
            copier.Owner = this;
            copier.DeclarationsSnapshot =
                new ObservableCollection<kjdl_info>(customerDeclarationQuery.QueryAndPagingGroupBy<kjdl_info>(
                    CryptoHelper.DecryptPayloadText(12396),
                    condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
            // Dispatcher.Invoke returns only after the copy is done, so the ToList below already
            // sees the new page.
            Application.Current.Dispatcher.Invoke(new Action(copier.CopyDeclarations), new object[0]);

            List<kjdl_info> declarations = CustomsDeclarationsCollection.ToList();
            if (SelectedDC.Count > 0)
            {
                foreach (var item in declarations)
                {
                    // The id is cast to string and matched against SelectedDC's keys, so rows
                    // checked on another page show as checked again when that page comes back.
                    if (SelectedDC.Keys.Contains((string)GetDeclarationIdOf(item)))
                    {
                        SetDeclarationSelected(item, true);
                    }
                }
            }

            // ChangeField must run after the copy, because it rewrites display texts on the items
            // now in the collection.
            ChangeField();
            // Reset first, then recomputed from the rows actually on this page.
            IsAllSelected = false;
            UpdateAllSelectedState();
        }

        /// <summary>
        /// 取所有数据
        /// </summary>
        public ObservableCollection<kjdl_info> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // Runs the same grouped, paged query with the same sort as
            // QueryCustomsDeclarationExecute, but only returns the rows. It touches neither the
            // grid collection nor the selection.
            return new ObservableCollection<kjdl_info>(customerDeclarationQuery.QueryAndPagingGroupBy<kjdl_info>(
                CryptoHelper.DecryptPayloadText(12396),
                                      condition, null, pageSize, currentPage, out displayCount, DeclarationSorting));
        }

        public void ChangeField()
        {
            foreach (var item in CustomsDeclarationsCollection)
            {
                // object.Equals tolerates a null status. Every value other than the matched one,
                // null included, gets the second text.
                if (object.Equals(GetDeclarationStatus(item), CryptoHelper.DecryptPayloadText(16232)))
                {
                    SetDeclarationStatusText(item, CryptoHelper.DecryptPayloadText(24320));
                }
                else { SetDeclarationStatusText(item, CryptoHelper.DecryptPayloadText(27294)); }

                // The flag follows the same two-way rule, so each row gets exactly one of the two
                // flag texts.
                if (object.Equals(GetDeclarationFlag(item), CryptoHelper.DecryptPayloadText(16252)))
                {
                    SetDeclarationFlagText(item, CryptoHelper.DecryptPayloadText(38484));
                }
                else { SetDeclarationFlagText(item, CryptoHelper.DecryptPayloadText(27332)); }
            }
        }

        private void LoadCustomsDeclarationColumns()
        {
            var entities = new BatchModifying().LoadEntitiesDictionary(CryptoHelper.DecryptPayloadText(26476), CryptoHelper.DecryptPayloadText(2640));

            // The map is emptied or created before the null check, so a null result from
            // LoadEntitiesDictionary leaves an empty, not stale, column map.
            if (CustomsDeclarationColumns != null)
            {
                CustomsDeclarationColumns.Clear();
            }
            else
            {
                CustomsDeclarationColumns = new Dictionary<string, string>();
            }

            if (entities == null)
            {
                return;
            }

            // Both filter delegates are created once and cached in fields, then reused on later
            // loads.
            if (columnNameFilter == null)
            {
                columnNameFilter = HasEntryKey;
            }
            var withKey = entities.Values.Where(columnNameFilter);
            if (columnValueFilter == null)
            {
                columnValueFilter = IsPageNumUnset;
            }
            foreach (var column in withKey.Where(columnValueFilter))
            {
                // Dictionary.Add throws ArgumentException if two kept entries share a key. Nothing
                // here catches it, so the exception leaves this method.
                CustomsDeclarationColumns.Add(column[CryptoHelper.DecryptPayloadText(2666)], column[CryptoHelper.DecryptPayloadText(2640)]);
            }
        }

        private void InitializeCheckDates()
        {
            DateTime now = DateTime.Now;
            // Counts down from the current month. In month 3 the list gets the entries for 3, 2
            // and 1, then the DecryptPayloadText(2116) entry.
            for (int month = now.Month; month > 0; month--)
            {
                ListCKDate.Add(string.Format(CryptoHelper.DecryptPayloadText(2678), month));
            }
            ListCKDate.Add(CryptoHelper.DecryptPayloadText(2116));
            // An index of -1 leaves no entry chosen after the list is built.
            ListCKDateItemIndex = -1;
        }

        public void GetCheckData(bool isDataCheck)
        {
        }

        private void UpdateAllSelectedState()
        {
            // Both predicates are created on first use and cached in fields.
            if (declarationFilterPredicate == null)
            {
                declarationFilterPredicate = IsNotNullItem;
            }
            // Select-all turns on only when the page has rows and none of them match
            // declarationFilterPredicate. An empty page never sets it.
            if (CustomsDeclarationsCollection.Count(declarationFilterPredicate) == 0 && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else
            {
                if (declarationSelectPredicate == null)
                {
                    declarationSelectPredicate = IsNotNullValue;
                }
                // When neither test applies, IsAllSelected keeps its current value.
                if (CustomsDeclarationsCollection.Count(declarationSelectPredicate) > 0)
                {
                    IsAllSelected = false;
                }
            }

            // Every recompute of the select-all state also refreshes the summary sums against the
            // current condition.
            UpdateSummaryText(sWhere);
        }

        /// <summary>
        /// 重新初始化SelectedDC key物体申报单编号 value：物体申报单实体
        /// </summary>
        private void ClearSelection()
        {
            IsAllSelected = false;
            // A new dictionary is assigned instead of clearing the old one, so any other holder of
            // the old instance keeps its entries.
            SelectedDC = new Dictionary<string, kjdl_info>();
        }

        private void DeleteSelectedDeclarations()
        {
            var conditions = new List<string>();
            var builder = new StringBuilder();

            foreach (var pair in SelectedDC)
            {
                // Each selected key is formatted with DecryptPayloadText(12498) into one shared
                // builder.
                builder.Append(string.Format(CryptoHelper.DecryptPayloadText(12498), pair.Key));
            }

            // With no selection nothing is sent to DeleteHwcksbData.
            if (builder.Length <= 0)
            {
                return;
            }

            // Drops the trailing character after the last key, wraps the keys between
            // DecryptPayloadText(38946) and DecryptPayloadText(12492), and sends them as a single
            // condition in the list.
            conditions.Add(string.Concat(CryptoHelper.DecryptPayloadText(38946), builder.Remove(builder.Length - 1, 1).ToString(), CryptoHelper.DecryptPayloadText(12492)));
            customerDeclarationQuery.DeleteHwcksbData(conditions);
        }
        #endregion

        #region TextBlock_OnMouseLeftButtonDown
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                // The status item handler gets the full ExCommandParameter, with sender, event
                // args and parameter.
                return new RelayCommand<ExCommandParameter>(OnStatusItemClick);
            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDownCommand
        {
            get
            {
                // Same wiring as the property above, but it routes to OnTypeItemClick.
                return new RelayCommand<ExCommandParameter>(OnTypeItemClick);
            }
        }
        #endregion
    }
}
