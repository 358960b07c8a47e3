/*
 * Builds a readable summary of the current query conditions, starts the background load of overdue
 * data, checks declaration numbers against a table for repeats, and fills the count and amount
 * line for the selected declarations. It also loads one page of declarations. IfAllSelectMethod
 * builds the summary text first and then hands it, through a closure, to a thread-pool task.
 * QueryCustomsDeclarationExecute copies each page to the UI thread before it re-marks rows as
 * selected from SelectedDC. SelectedDC is keyed by bgd_no in product mode and by the ckbgd id in
 * cargo mode, and the selection and summary code read it the same way.
 */
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.WPFControl;
using MiroMex;
using TelriRix.Model;
using Resources2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 海关报关货物报关单
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel : ElraDor.ViewModel.ScreenViewModel
    {
        /// <summary>
        /// 用户输入的查询条件说明
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            // The summary text is built up in sb. Each recognised filter chip adds one phrase plus
            // a separator, and the trailing separator is trimmed at the end.
            StringBuilder sb = new StringBuilder();
            // list starts with the show texts of every item except the "all" item. Chips the loop
            // describes are removed from it, so only the unrecognised ones reach the
            // advanced-filter clause further down.
            List<string> list = ListBoxItems.Where(IsNotAllItem).Select(AsString).ToList();
            for (int i = 0; i < ListBoxItems.Count; i++)
            {
                string item = GetShowText(ListBoxItems[i]);

                // Splitting "key=value" on "=" gives two parts. A chip with no "=" gives one part,
                // is skipped, and stays in list.
                string[] selectCont = item.Split(new string[] { "=" }, StringSplitOptions.None);
                if (selectCont.Length <= 1)
                {
                    continue;
                }
                // The date chip adds the date-range text. The flag passed to BuildDateRangeText
                // depends on which value the chip holds.
                if (selectCont[0].Contains("list_desc_kb"))
                {
                    if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(31250)))
                    {
                        sb.Append(BuildDateRangeText(false));
                    }
                    else if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(31262)))
                    {
                        sb.Append(BuildDateRangeText(true));
                    }
                }
                else if (selectCont[0].Contains("list_desc_en"))
                {
                    if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(30452)))
                    {
                        sb.Append(CryptoHelper.DecryptPayloadText(31272));
                    }
                    else if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(30442)))
                    {
                        sb.Append(CryptoHelper.DecryptPayloadText(31378));
                    }
                    else if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(30432)))
                    {
                        sb.Append(CryptoHelper.DecryptPayloadText(31422));
                    }
                }
                else if (selectCont[0].Contains(CryptoHelper.DecryptPayloadText(928)))
                {
                    if (selectCont[1].Contains(CryptoHelper.DecryptPayloadText(24442)))
                    {
                        sb.Append(CryptoHelper.DecryptPayloadText(31526));
                    }
                }
                else
                {
                    // Unrecognised keys are not removed from list, so AdvancedFilter describes
                    // them instead.
                    continue;
                }
                // A recognised key is removed and gets a separator even when none of its values
                // matched, so such a chip adds only the separator.
                list.Remove(item);
                sb.Append(CryptoHelper.DecryptPayloadText(2352));
            }
            sb.Append(CryptoHelper.DecryptPayloadText(31086));
            // When no item passes IsRecordMatch, a default sentence is added that uses both range
            // texts: the false one first, the true one second.
            if (ListBoxItems.Count(IsRecordMatch) == 0)
            {
                sb.Append(CryptoHelper.DecryptPayloadText(31212) + BuildDateRangeText(false));
                sb.Append(CryptoHelper.DecryptPayloadText(31222));
                sb.Append(BuildDateRangeText(true) + CryptoHelper.DecryptPayloadText(31234));
                sb.Append(CryptoHelper.DecryptPayloadText(2352));
            }
            if (!string.IsNullOrEmpty(filterText))
            {
                // Split always returns at least one element, so the Length check passes whenever
                // filterText is non-empty. For example, "a,b" gives two formatted entries.
                string[] filters = filterText.Split(new char[] { ',' });
                if (filters.Length > 0)
                {
                    sb.Append(CryptoHelper.DecryptPayloadText(2366));
                    foreach (string filter in filters)
                    {
                        sb.Append(string.Format(CryptoHelper.DecryptPayloadText(2374), filter));
                    }
                    // Removes the last two characters left by the final formatted filter, before
                    // the closing text is appended.
                    sb.Remove(sb.Length - 2, 2);
                    sb.Append(CryptoHelper.DecryptPayloadText(2424));
                }
            }
            // The two description columns are excluded because the loop above already describes
            // those chips.
            string detailsWhere = AdvancedFilter.GetStrWhereByShowTextAndCols(list, CargoColumns, new string[] { "list_desc_kb", "list_desc_en" }, null);
            // A result of one character or fewer counts as empty. In that case the last four
            // characters of sb are trimmed instead, but only when sb holds more than three
            // characters.
            if (detailsWhere.Length > 1)
            {
                sb.Append(detailsWhere);
            }
            else if (sb.Length > 3)
            {
                sb.Remove(sb.Length - 4, 4);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 如果查询界面参数全选
        /// </summary>
        /// <param name="bl">是否全选</param>
        public void IfAllSelectMethod(bool bl)
        {
            // The selection flag and the view model travel in a closure object, so the background
            // task can reach them without capturing locals.
            SelectAllClosure selection = new SelectAllClosure();
            selection.isSelected = bl;
            selection.viewModel = this;
            try
            {
                InputCollectionClosure closure = new InputCollectionClosure();
                closure.selectionScope = selection;
                // The summary text is computed on the calling thread before the task starts.
                // InputCollection reads ListBoxItems, so it runs here rather than inside the task.
                closure.queryText = InputCollection();
                // The task is started and not awaited. The catch below only sees exceptions thrown
                // while building the text or starting the task, not those raised inside
                // LoadOverdueData.
                Task.Factory.StartNew(new Action(closure.LoadOverdueData));
            }
            catch (Exception ex)
            {
                // On failure the wait image is hidden on the UI thread, because the caller may not
                // be on it.
                Application.Current.Dispatcher.Invoke(new Action(HideWaitImage), new object[0]);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 校验大陆备案单是否重复
        /// </summary>
        /// <param name="l_dzxx_no"></param>
        /// <param name="list_BgdDuplicate"></param>
        /// <returns></returns>
        public bool ChkWuxxBgdDuplicate(List<string> l_dzxx_no, out List<string> list_BgdDuplicate)
        {
            // The out list is created first, so it is never null, even when the method returns
            // false from the catch.
            list_BgdDuplicate = new List<string>();
            try
            {
                MiroMex.CustomerDeclarationQuery dataQuery = new MiroMex.CustomerDeclarationQuery();
                // The whole table is loaded once, and each number is then looked up in memory with
                // DataTable.Select.
                DataSet needCallWuxxDataSet = dataQuery.GetWuxxBgd();
                DataTable needCallWuxxDataTable = needCallWuxxDataSet.Tables[0];

                for (int i = 0; i < l_dzxx_no.Count; i++)
                {
                    // Quotes are doubled to escape them inside the filter expression, and a null
                    // number is searched as an empty string. For example, O'1 becomes
                    // Bgd_No='O''1'.
                    if (needCallWuxxDataTable.Select("Bgd_No='" + (l_dzxx_no[i] ?? string.Empty).Replace("'", "''") + "'").Count() > 0)
                    {
                        list_BgdDuplicate.Add(l_dzxx_no[i]);
                    }
                }
                if (list_BgdDuplicate.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null input list, is logged and reported as "no
                // duplicates". Entries found before the failure stay in the out list.
                CommonFunctions.WriteExceptionLog(ex, "CustomsDeclarationOverdueViewModel＞获取Wuxx备案单号失败");
                return false;
            }
        }

        /// <summary>
        /// 报关货物按条件统计
        /// </summary>
        /// <param name="ss">查询条件</param>
        private void RefreshCurrentNumDisplay(string ss)
        {
            // detailsSum is the total USD amount over the whole condition ss. detailsSumPrice is
            // the total over the selected rows only.
            decimal detailsSum = 0;
            try
            {
                string querwhere = string.Empty;
                decimal detailsSumPrice = new decimal(0);
                // rowsSum is reset first, so product mode shows 0 rows when nothing is selected
                // and no count query runs.
                rowsSum = 0;
                detailsSum = SelectSumUsdAmount(customerDeclarationQuery, ss, "");
                ExportTextBuilders builders = new ExportTextBuilders();
                switch (cargoOrProductValue)
                {
                    case Inquire.Cargo:
                        builders.summaryBuilder = new StringBuilder();
                        // AppendSummaryLine adds one entry per selected declaration. The last
                        // character is then removed to drop the trailing separator.
                        SelectedDC.Values.ToList().ForEach(new Action<CustomsDeclarationForExport>(builders.AppendSummaryLine));
                        if (builders.summaryBuilder.Length > 0)
                        {
                            builders.summaryBuilder.Remove(builders.summaryBuilder.Length - 1, 1);
                        }
                        // In cargo mode the condition is formatted and summed even when the
                        // builder is empty.
                        querwhere = string.Format(CryptoHelper.DecryptPayloadText(24984), builders.summaryBuilder);
                        detailsSumPrice = SelectSumUsdAmount(customerDeclarationQuery, querwhere, "");
                        this.ShowDataCurrentNum = string.Format(CryptoHelper.DecryptPayloadText(25026), SelectedDC.Values.Count, detailsSumPrice, detailsSum);
                        break;
                    case Inquire.Product:
                        builders.reportBuilder = new StringBuilder();
                        SelectedDC.Values.ToList().ForEach(new Action<CustomsDeclarationForExport>(builders.AppendBgdNoLine));
                        if (builders.reportBuilder.Length > 0)
                        {
                            builders.reportBuilder.Remove(builders.reportBuilder.Length - 1, 1);
                            // In product mode the selected bgd numbers are combined with ss, so
                            // the selected total and row count respect the current query condition
                            // as well.
                            querwhere = string.Format(CryptoHelper.DecryptPayloadText(2440), builders.reportBuilder);
                            if (!string.IsNullOrEmpty(ss))
                            {
                                querwhere = querwhere + CryptoHelper.DecryptPayloadText(2352) + ss;
                            }
                            detailsSumPrice = SelectSumUsdAmount(customerDeclarationQuery, querwhere, "");
                            rowsSum = SelectRowCount(customerDeclarationQuery, querwhere);
                        }
                        this.ShowDataCurrentNum = string.Format(CryptoHelper.DecryptPayloadText(24864), SelectedDC.Values.Count, rowsSum, detailsSumPrice, detailsSum);
                        break;
                }
            }
            catch (Exception)
            {
                // Errors are not shown or rethrown. Only a mode-specific fallback text replaces
                // the count line.
                if (cargoOrProductValue == Inquire.Product)
                {
                    this.ShowDataCurrentNum = CryptoHelper.DecryptPayloadText(25148);
                }
                else
                {
                    this.ShowDataCurrentNum = CryptoHelper.DecryptPayloadText(25256);
                    //此处不报错，不影响主流程查询
                }
            }
        }

        /// <summary>
        /// 报关货物查询
        /// </summary>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            CopyContext context = new CopyContext();
            context.viewModel = this;
            // displayCount is set by GetBgdDataOnCondition. The page is sorted by
            // DeclarationSorting.
            context.overdueDeclarations = new ObservableCollection<CustomsDeclarationForExport>(new CustomerDeclarationQuery().GetBgdDataOnCondition(condition, null, pageSize, currentPage, out displayCount, new string[] { DeclarationSorting }, CryptoHelper.DecryptPayloadText(26682)));
            foreach (CustomsDeclarationForExport item in context.overdueDeclarations)
            {
                // Dates earlier than 1900 are clamped to 1900-01-01. For example, an unset
                // DateTime.MinValue (year 1) is shown as 1900-01-01.
                if (GetSbDate(item).Year < 1900)
                {
                    SetSbDate(item, Convert.ToDateTime("1900-01-01"));
                }
            }
            // Invoke is synchronous, so CopyResults has filled CustomsDeclarationsCollection on
            // the UI thread before the next line reads it.
            Application.Current.Dispatcher.Invoke(new Action(context.CopyResults), new object[0]);
            List<CustomsDeclarationForExport> list = CustomsDeclarationsCollection.ToList();
            // Rows whose key is already in SelectedDC are marked Selected again, so selections
            // made on other pages survive paging.
            if (SelectedDC.Count > 0)
            {
                foreach (CustomsDeclarationForExport item in list)
                {
                    if (CargoOrProduct == Inquire.Product)
                    {
                        if (SelectedDC.Keys.Contains((string)GetBgdNo(item)))
                        {
                            item.Selected = true;
                        }
                    }
                    else
                    {
                        if (SelectedDC.Keys.Contains((string)GetCkbgdId(item)))
                        {
                            item.Selected = true;
                        }
                    }
                }
            }
            // Runs only after the Selected flags have been restored.
            ToggleSelectAll();
        }
    }
}
