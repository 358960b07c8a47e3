/*
 * Builds the customs declaration import grid and turns the user's filter chips into a query
 * condition string. BuildCheckBoxColumn adds an import-button column whose header is a check box.
 * RebuildTextColumns then clears every column after the first and adds one read-only text column
 * per entry in CustomsDeclarationColumns, but only in Product mode. OnRemoveFilterClick removes a
 * chip, resets the matching inputs and re-runs CargoOrProductQuery. InputCollection reads the
 * remaining chips and filterText to build the condition string.
 */
using ETRIMP_Common;
using ElraDor.ViewModel;
using TelriRix.Model;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using MiroMex;
using ElraDor.WPFControl;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关下载VM
    /// </summary>
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        private const string FilterKeyDelimiter = "<filter-key-delimiter>";
        private const string ExcludedFilterKeys1 = "<excluded-filter-keys-1>";
        private const string ExcludedFilterKeys2 = "<excluded-filter-keys-2>";
        private const string ExcludedFilterKeys3 = "<excluded-filter-keys-3>";
        private const string DateColumnFormat = "<date-column-format>";
        private const string FilterTextItemMarker = "<filter-text-item-marker>";
        private const string FilterNameValueSeparator = "<filter-name-value-separator>";
        private const string LastYearText = "<last-year-text>";
        private const string LastYearBeginPrefix = "<last-year-begin-prefix>";
        private const string LastYearBeginSuffix = "<last-year-begin-suffix>";
        private const string LastYearEndPrefix = "<last-year-end-prefix>";
        private const string PeriodSuffix = "<period-suffix>";
        private const string CurrentMonthText = "<current-month-text>";
        private const string MonthPadding = "<month-padding>";
        private const string PeriodPrefix = "<period-prefix>";
        private const string MonthSuffix = "<month-suffix>";
        private const string ConditionJoiner = "<condition-joiner>";
        private const string FilterListPrefix = "<filter-list-prefix>";
        private const string FilterListItemFormat = "<filter-list-item-format>{0}";
        private const string FilterListSuffix = "<filter-list-suffix>";

        /// <summary>
        /// 设置查询条件文本
        /// </summary>
        /// <returns></returns>
        public void SetQtbFilterValue()
        {
            try
            {
                var filtercols = new Dictionary<string, string>();
                if (QueryConditions == null)
                    QueryConditions = new
                        ObservableCollection<QueryCondition>();
                else
                    //如果QueryConditions不为空，为了清除原来的过滤条件，创建新的QueryCondition集合
                    QueryConditions.Clear();
                filtercols = customsDeclarationColumns;
                foreach (var item in filtercols)
                {
                    // The key is wrapped in delimiters so that a key only matches a whole
                    // delimited entry in an exclusion list, not a fragment of a longer key.
                    var wrappedKey = FilterKeyDelimiter + item.Key + FilterKeyDelimiter;
                    if (ExcludedFilterKeys1.Contains(wrappedKey))
                        continue;
                    if (ExcludedFilterKeys2.Contains(wrappedKey))
                        continue;
                    if (ExcludedFilterKeys3.Contains(wrappedKey))
                        continue;
                    //将过滤条件添加到快速过滤的过滤条件集合中
                    QueryConditions.Add(new QueryCondition()
                    {
                        Key = item.Key,
                        Value = item.Value
                    });
                }
            }
            catch (Exception exp)
            {
                // Any failure is passed to ProcessErr instead of being thrown, so QueryConditions
                // may be left partly filled.
                ProcessErr(exp);
            }
        }

        /// <summary>
        /// 生成Grid列
        /// </summary>
        private void BuildCheckBoxColumn()
        {
            StringBuilder dataTempStr;
            DataTemplate dataTemplate;

            dataTempStr = new System.Text.StringBuilder();
            // XamlReader.Parse needs the default WPF namespace on the root element to resolve
            // StackPanel and Button.
            dataTempStr.Append("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>");
            dataTempStr.Append("<StackPanel Orientation='Horizontal'>");
            // Inside a cell template this binding resolves against the row's data item, not
            // against this view model.
            dataTempStr.Append("<Button Command='{Binding OnImportCommand}'>导入</Button>");           
            dataTempStr.Append("</StackPanel>");
            dataTempStr.Append("</DataTemplate>");
            dataTemplate =
                  (DataTemplate)System.Windows.Markup.XamlReader.Parse(
                        dataTempStr.ToString());

            var ckb = new CheckBox();
            // Setting the view model as the header's DataContext makes its bindings resolve here
            // rather than against the grid's context.
            ckb.DataContext = this;
            ckb.SetBinding(ButtonBase.CommandProperty, new Binding("OnImportCmd"));
            //打钩
            ckb.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ImportState"));

            var gridCol = new DataGridTemplateColumn();
            gridCol.Header = ckb;
            gridCol.CellTemplate = dataTemplate;
            GridColumnImport.Add(gridCol);
        }
        /// <summary>
        /// 生成配置多列
        /// </summary>
        private void RebuildTextColumns()
        {
            // Removal stops at index 0, so the first column survives every rebuild. If
            // BuildCheckBoxColumn ran first on an empty collection, that is the import column.
            var len = GridColumnImport.Count - 1;
            while (len > 0)
            {
                GridColumnImport.RemoveAt(len);
                len--;
            }
            // In any mode other than Product, the grid is left with just its first column.
            if (CargoOrProduct != Inquire.Product)
                return;
            foreach (var item in CustomsDeclarationColumns)
            {
                var gridCol = new DataGridTextColumn();
                gridCol.Header = item.Value; //将Value作为列标题
                gridCol.Binding = new Binding(item.Key); //将Key作为列绑定
                gridCol.IsReadOnly = true;

                // These two headers copy to the clipboard with DateColumnFormat; all other columns
                // copy their bound value as it is.
                if (gridCol.Header.ToString() == "报关到期日")
                    gridCol.ClipboardContentBinding.StringFormat = DateColumnFormat;
                if (gridCol.Header.ToString() == "报关备注")
                    gridCol.ClipboardContentBinding.StringFormat = DateColumnFormat;

                GridColumnImport.Add(gridCol);
            }
        }
        /// <summary>
        /// 每页显示行数设置
        /// </summary>
        private void InitializePaging()
        {
            IList<int> dispRowRange = new List<int>();
            dispRowRange.Add(50);
            dispRowRange.Add(100);
            dispRowRange.Add(200);
            dispRowRange.Add(300);
            dispRowRange.Add(500);

            PageSizeList = dispRowRange;
            //设置初始PageCurrent,PageSize
            PageCurrent = 1;
            // 200 is one of the PageSizeList entries, so the page-size selector opens on a valid
            // choice.
            PageSize = 200;
        }
        /// <summary>
        /// 移除符合过滤条件的元素
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="listBoxItem"></param>
        private void OnRemoveFilterClick(object sender, EventArgs e, ListBoxItemClickWPF listBoxItem)
        {
            try
            {
                // The sender must be a Button, or the cast throws and ProcessErr handles it.
                var b = (Button)sender;
                //隐藏过滤条件
                ListBoxItemsImport.Remove(listBoxItem);
                // Chips carrying the marker stand for the text in filterText, so it is cleared
                // here; otherwise InputCollection would still add the list condition.
                if (listBoxItem.ShowText.Contains(FilterTextItemMarker))
                    filterText = string.Empty;
                if (b.Tag != null)
                {
                    // A date-period chip resets the date list selection to -1. Any other tagged
                    // chip clears both query text inputs, and an untagged chip resets neither.
                    if (b.Tag.ToString() == "if_customs_local")
                    {
                        ListJKDateItemIndex = -1;
                    }
                    else
                    {
                        ComboBoxQueryText = "";
                        TextBoxQueryText = "";
                    }
                }
                //检查是否隐藏清空过滤条件的按钮
               EmptyFilterVisibility = ListBoxItemsImport.Any() ? Visibility.Visible
                                                            : Visibility.Hidden;
                // Clearing the selection before re-querying stops stale selected rows from
                // carrying over into the new result.
                ClearSelection();
                //查询
                CargoOrProductQuery();
            }

            catch (Exception exp)
            {
                ProcessErr(exp);
            }
        }
        /// <summary>
        /// 输入条件集合条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            var outputSql = new System.Text.StringBuilder();
            // fileterr starts with the chips that pass IsNotClickedItem. Date-period chips are
            // removed from it below, so AdvancedFilter never sees them.
            var fileterr = ListBoxItemsImport.Where(IsNotClickedItem)
                                             .Select<ListBoxItemClickWPF, string>(ToSafeString)
                                             .ToList();
            var str = "";

            // 日期期间条件
            foreach (var item in ListBoxItemsImport)
            {
                var showText = item.ShowText;
                var strFilter = showText.Split(new[] { FilterNameValueSeparator }, StringSplitOptions.None);
                // A chip is a date-period condition only if its name part contains
                // if_customs_local and its value is under four characters long.
                if (strFilter.Length <= 1)
                    continue;
                if (!strFilter[0].Contains("if_customs_local"))
                    continue;
                if (strFilter[1].Length >= 4)
                    continue;

                fileterr.Remove(showText);
                var period = DateTime.Now.Year.ToString();
                if (strFilter[1] == LastYearText)
                {
                    outputSql.Append(LastYearBeginPrefix + (DateTime.Now.Year - 1).ToString() + LastYearBeginSuffix);
                    outputSql.Append(LastYearEndPrefix + period + PeriodSuffix);
                }
                else
                {
                    if (strFilter[1] == CurrentMonthText)
                    {
                        // Example for the current month in March: period becomes the year, then
                        // MonthPadding, then "3". In December it is the year followed by "12".
                        if (DateTime.Now.Month >= 10)
                            period = period + DateTime.Now.Month.ToString();
                        else
                            period = period + MonthPadding + DateTime.Now.Month.ToString();
                    }
                    else
                    {
                        var month = strFilter[1].Replace(MonthSuffix, "");
                        // int.Parse throws if the value left after removing MonthSuffix is not
                        // numeric; no exception is caught in this method.
                        if (int.Parse(month) >= 10)
                            period = period + month;
                        else
                            period = period + MonthPadding + month;
                    }
                    outputSql.Append(PeriodPrefix + period + PeriodSuffix);
                }
                // Each period condition is followed by ConditionJoiner.
                outputSql.Append(ConditionJoiner);
            }

            if (!string.IsNullOrEmpty(filterText))
            {
                // Split always returns at least one element, so this branch runs whenever
                // filterText is non-empty.
                var lists = filterText.Split(',');
                if (lists.Length > 0)// 多提单
                {
                    outputSql.Append(FilterListPrefix);
                    foreach (var li in lists)
                    {
                        // Single quotes are doubled so each item stays inside its quoted literal.
                        outputSql.Append(string.Format(FilterListItemFormat, li.Replace("'", "''")));
                    }
                    // The last two characters of the builder are removed before FilterListSuffix
                    // closes the list.
                    outputSql.Remove(outputSql.Length - 2, 2);
                    outputSql.Append(FilterListSuffix);
                }
            }

            // The remaining chips are turned into a where string based on the declaration columns.
            str = AdvancedFilter.GetStrWhereByShowTextAndCols(fileterr, CustomsDeclarationColumns, null, null);
            // If that string is one character or less, it is not appended. Instead the last four
            // characters of the built text are removed, provided the text is longer than three
            // characters.
            if (str.Length > 1)
                outputSql.Append(str);
            else if (outputSql.Length > 3)
                outputSql = outputSql.Remove(outputSql.Length - 4, 4);

            return outputSql.ToString();
        }
    }
}
