/*
 * This partial view model lists import customs declarations one page at a time and keeps a
 * selection that survives paging. SelectedDC maps each declaration number, read with GetBgdNo, to
 * its row. CargoOrProductQuery saves the filter in sWhere and starts ReloadInquire on a worker
 * task. RunBackgroundQuery shows the wait image and calls QueryCustomsDeclarationExecute. That
 * method swaps in the new page on the UI thread, re-marks rows found in SelectedDC and refreshes
 * the count text. The total match count is kept in NMax, and select-all later uses it as a page
 * size to fetch every match at once.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using MiroMex;
using TelriRix.Model;
using System;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using System.Linq;
using Entities.CustomsDeclaration;
using SolriRix;

namespace TelriRix.ViewModel
{

    /// <summary>
    /// 进口报关单视图模型
    /// </summary>
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        /// <summary>
        /// Every UI and query string of this class comes through this lookup by number (hidden strings).
        /// </summary>
        internal static object GetMessageText(int id)
        {
            // The result is an object, so callers convert it: QueryCustomsDeclarationExecute
            // parses it with Convert.ToDateTime, and OpenApplication concatenates it into a file
            // path.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        #region 选中处理

        /// <summary>
        /// 全选/反全选：全选时按当前条件查询全部报关单并记为选中
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // Only rows on the current page get their flag changed here; SelectedDC holds the
                // selection across all pages.
                CustomsDeclarationsImportCollection.ToList().ForEach(p => p.Selected = bl);
                ObservableCollection<CustomsDeclarationForImport> resultImports = new ObservableCollection<CustomsDeclarationForImport>();
                if (bl)
                {
                    // Dictionary.Add throws on a key that is already present, so the dictionary is
                    // emptied before being rebuilt.
                    SelectedDC.Clear();
                    int dicout;
                    // Page 1 with NMax, the total from the last query, as the page size returns
                    // every row matching the current filter in one call.
                    resultImports = QueryAll(InputCollection(), NMax, 1, out dicout);
                    foreach (var ei in resultImports)
                    {
                        SelectedDC.Add((string)GetBgdNo(ei), ei);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }

                // The recount uses the filter stored at the last query, not the one now in the
                // input fields.
                UpdateSelectedCountText(sWhere);
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// 更新选中记录条数显示
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private void UpdateSelectedCountText(string e)
        {
            string condition = null;
            try
            {
                int dicout = 0;
                StringBuilder diclist = new StringBuilder();

                // The ids are joined with a trailing separator, and the last character is removed
                // below.
                SelectedDC.Values.ToList().ForEach(item => diclist.Append(item.jkbgd_ID + ";"));

                if (diclist.Length > 0)
                {
                    diclist.Remove(diclist.Length - 1, 1);
                    condition = string.Format("T_AC_CustomDecImport.AC_id in ({0})", diclist);
                    if (!string.IsNullOrEmpty(e)) condition = condition + " and " + e;

                    // The count is only queried when something is selected; otherwise dicout stays
                    // 0 and the text reads 当前0条（合计0条）.
                    dicout = CountImportRows(new CustomerDeclarationQuery(), condition);
                }

                // The first number is how many declarations are held in SelectedDC; the second is
                // how many of their ids still match the filter.
                ShowDataCurrentNum = string.Format("当前{0}条（合计{1}条）", SelectedDC.Values.Count, dicout);
            }
            catch (Exception)
            {
                // Any failure while counting shows dashes rather than leaving stale numbers on
                // screen.
                ShowDataCurrentNum = "-（合计-条）";
            }
        }

        #endregion

        #region 查询

        /// <summary>
        /// 查询AC_CustomDecImport数据
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">显示记录数</param>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // In product mode the product flag is passed to the query; otherwise null is passed.
            // Sorting uses DeclarationSorting as its only key.
            var resultImports = new ObservableCollection<CustomsDeclarationForImport>(new CustomerDeclarationQuery().GetImportBgdDataOnCondition(condition, CargoOrProduct == Inquire.Product ? InquireStr.Product : null, pageSize, currentPage, out displayCount, new string[] { DeclarationSorting }));
            foreach (var item in resultImports)
            {
                DateTime enterTime = GetSbDate(item);
                // Dates before year 1900 are replaced by the date parsed from message text 2558,
                // so unset dates show one fixed value.
                if (enterTime.Year < 1900) SetSbDate(item, Convert.ToDateTime(GetMessageText(2558)));
            }

            // The method runs on a worker task, so the bound collection is assigned through the
            // dispatcher. Invoke waits for this, so the lines below read the new collection.
            Application.Current.Dispatcher.Invoke(new Action(() => { CustomsDeclarationsImportCollection = resultImports; }), new object[0]);

            List<CustomsDeclarationForImport> customsDeclarations = CustomsDeclarationsImportCollection.ToList<CustomsDeclarationForImport>();
            if (SelectedDC.Count > 0)
            {
                foreach (var ei in customsDeclarations)
                {
                    // Rows whose number is already in SelectedDC are re-checked, so checks made on
                    // other pages come back when the user returns.
                    if (SelectedDC.ContainsKey((string)GetBgdNo(ei))) ei.Selected = true;
                }
            }
            UpdateAllSelectedState();
        }

        /// <summary>
        /// 查询AC_CustomDecImport数据
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">显示记录数</param>
        public ObservableCollection<CustomsDeclarationForImport> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            var resultImports = new CustomerDeclarationQuery().GetImportBgdDataOnCondition(condition, CargoOrProduct == Inquire.Product ? InquireStr.Product : null, pageSize, currentPage, out displayCount, new string[] { DeclarationSorting });
            return new ObservableCollection<CustomsDeclarationForImport>(resultImports);
        }

        /// <summary>
        /// 代理信息集合加载
        /// </summary>
        private void LoadLookupCache()
        {
            // Agent entities come back keyed by Agent_No. Only those with EnableFlag "1" and
            // DeletedState "0" are kept, as a map from name to number; a repeated name would make
            // Add throw.
            Dictionary<string, Dictionary<string, string>> dicAgentsInfo = new BatchModifying().LoadEntitiesDictionary("AgentInfo", "Agent_No");
            if (customsDeclarationColumns == null)
            {
                customsDeclarationColumns = new Dictionary<string, string>();
            }
            else
            {
                customsDeclarationColumns.Clear();
            }
            if (dicAgentsInfo != null)
            {
                foreach (var dicAgentInfo in dicAgentsInfo.Values.Where(p => (p["EnableFlag"] == "1" && p["DeletedState"] == "0")))
                {
                    customsDeclarationColumns.Add(dicAgentInfo["Agent_Name"], dicAgentInfo["Agent_No"]);
                }
            }
        }

        /// <summary>
        /// 刷新功能按钮执行方法
        /// </summary>
        public void f_Refresh()
        {
            // The query returns to the first page and drops the select-all state before running
            // again.
            PageCurrent = 1;
            IsAllSelected = false;
            CargoOrProductQuery();
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        public void CargoOrProductQuery()
        {
            try
            {
                // The filter is captured once here; later count updates reuse this stored value.
                sWhere = InputCollection();
                // The query runs off the UI thread. Only errors thrown while building the filter
                // or starting the task reach the catch below.
                Task.Factory.StartNew(new Action(ReloadInquire));
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        public string sWhere
        {
            get { return pendingQueryText; }
            set { pendingQueryText = value; }
        }

        /// <summary>
        /// 后台执行查询
        /// </summary>
        private void RunBackgroundQuery()
        {
            try
            {
                // Waiting on the dispatcher operation makes sure the wait image is shown before
                // the query begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage), new object[0]).Wait();
                Pause(80);

                int dicout;
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out dicout);
                if (CargoOrProduct == Inquire.Cargo) IsEnabledProduct = true;
                // The total is kept so that select-all can fetch every match in a single page.
                NMax = dicout;

                Application.Current.Dispatcher.Invoke(new Action(HideWaitImage), new object[0]);
                SetFirstLoadData(this, false);
            }
            catch (Exception ex)
            {
                // On failure the wait image is cleared so the screen is not left blocked.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitImage), new object[0]);
                LogException(ex);
            }
        }

        /// <summary>
        /// 全选/反全选状态
        /// </summary>
        private void UpdateAllSelectedState()
        {
            // If the page has rows and all are checked, the flag becomes true. If only some are
            // checked, it becomes false. If none are checked, it is left unchanged. For example, 3
            // rows with 2 checked gives false.
            if (CustomsDeclarationsImportCollection.Count(c => c.Selected == false) == 0 && CustomsDeclarationsImportCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsImportCollection.Count(c => c.Selected) > 0)
            {
                IsAllSelected = false;
            }
            UpdateSelectedCountText(sWhere);
        }

        /// <summary>
        /// 清空选中
        /// </summary>
        private void ClearSelection()
        {
            IsAllSelected = false;
            // A new dictionary is assigned instead of clearing the old one, so any other holder of
            // the old reference keeps its contents.
            SelectedDC = new Dictionary<string, CustomsDeclarationForImport>();
        }

        /// <summary>
        ///     进口日期集合
        /// </summary>
        private void LoadDateOptions()
        {
            // In June this adds "6月", "5月", "4月", "3月", "2月", "1月" and then "本月". Index 0 picks
            // the current month's entry.
            DateTime now = DateTime.Now;
            int intMonth = now.Month;
            while (intMonth > 0)
            {
                ListJKDate.Add(intMonth + "月");
                intMonth--;
            }
            ListJKDate.Add("本月");
            ListJKDateItemIndex = 0;
        }

        /// <summary>
        /// A can-execute check that leaves a command enabled at all times.
        /// </summary>
        private bool CanAlwaysExecute()
        {
            return true;
        }

        #endregion

        #region 命令

        /// <summary>
        /// 双击DataGrid
        /// </summary>
        public ICommand DataGridLeftDoubleClickProductCommand
        {
            // Each read of this property builds a new RelayCommand instance, as the other command
            // properties do.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(OnDataGridMouseDown)); }
        }

        /// <summary>
        /// 下载日志
        /// </summary>
        public ICommand DownloadLogCommand
        {
            get { return new RelayCommand(new Action(ShowDownloadLog)); }
        }

        /// <summary>
        /// 页大小、页码变更触发
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get { return new RelayCommand(new Action(ReloadCargoQuery)); }
        }

        public ICommand MatchingDocumentCommand
        {
            get { return new RelayCommand(new Action(OpenSystemApp)); }
        }

        public ICommand InvoiceCommand
        {
            get { return new RelayCommand(new Action(OpenAreaApp)); }
        }

        #endregion

        /// <summary>
        /// 打开外部程序
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="_globalSystemParam"></param>
        public void OpenApplication(string appName, object[] _globalSystemParam = null)
        {
            try
            {
                DeclarationSystemHelper helper = new DeclarationSystemHelper();
                // The process is started only when it is not already running. Its path is the
                // application base directory, then message text 2690, then appName.
                if (!IsProcessRunning(helper, appName))
                {
                    StartHelperProcess(helper, AppDomain.CurrentDomain.BaseDirectory + GetMessageText(2690) + appName, _globalSystemParam);
                }
            }
            catch (Exception ex)
            {
                // The caught exception is rethrown wrapped, with its full ToString text as the
                // message and the original as the inner exception.
                throw new Exception(ex.ToString(), ex);
            }
        }
    }
}
