/*
 * Turns the filter chips in ListBoxItems into the condition text used by the declaration queries.
 * It also resets the matching picker when a chip is closed, and starts the worker-thread
 * select-all query. InputCollection reads each chip's ShowText, split into a label and a value.
 * Date, type, status and check-result chips become fixed fragments from LookupString, while any
 * others go to AdvancedFilter with the column map for the current mode. HandleFilterButtonClick
 * removes one chip and then calls ClearSelection and CargoOrProductQuery. So the condition is
 * always rebuilt from the chips that remain.
 */
namespace TelriRix.ViewModel
{
    using TelriRix.Model;
    using ElraDor.ViewModel;
    using ElraDor.WPFControl;
    using ETRIMP_Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        /// <summary>
        /// The click handler receives the chip being closed, and its sender must be the chip's
        /// Button.
        /// </summary>
        private void HandleFilterButtonClick(object sender, EventArgs e, ListBoxItemClickWPF listBoxItemClick)
        {
            try
            {
                // The cast comes before the chip is removed, so if the sender is not a Button the
                // exception is caught and the chip stays in place.
                Button button = (System.Windows.Controls.Button)sender;
                //关闭筛选条件
                ListBoxItems.Remove(listBoxItemClick);
                // Closing a chip whose text contains LookupString(2094) also empties bgdNoFilter,
                // so InputCollection stops adding the declaration-number part.
                if (listBoxItemClick.ShowText.Contains((string)LookupString(2094)))
                    bgdNoFilter = string.Empty;

                // A button without a Tag resets neither the pickers nor the query text boxes.
                if (button.Tag != null)
                {
                    if (button.Tag.ToString() == (string)LookupString(23986))
                    {
                        //筛选出关日期
                        ListCKDateItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == (string)LookupString(916))
                    {
                        //筛选类型
                        ListBoxTypeItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == (string)LookupString(928))
                    {
                        //筛选状态
                        ListBoxStateItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == (string)LookupString(23998))
                    {
                        //筛选验核结果
                        ListBoxCheckStateItemIndex = -1;
                    }
                    else
                    {
                        //查询条件的文本
                        ComboBoxQueryText = "";
                        //查询框快速查询
                        TextBoxQueryText = "";
                    }
                }

                // Sorting is reset only when no filter is active and no chip left passes
                // IsDeclarationRow.
                if (!filterActive && ListBoxItems.Where(IsDeclarationRow).Count() == 0)
                    DeclarationSorting = string.Empty;
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // The selection is cleared before the query runs, so rows checked under the old
                // filter are not carried over.
                ClearSelection();

                //重新查询
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public string InputCollection()
        {
            // Starts from the chip texts that pass IsNotSelectedItem. Each chip handled below is
            // removed from this list, so only the rest reach AdvancedFilter.
            List<string> showTexts = ListBoxItems.Where(IsNotSelectedItem).Select(AsString).ToList();
            StringBuilder str = new StringBuilder();

            foreach (var item in ListBoxItems)
            {
                string listBoxItemString = item.ShowText;//ListBoxItems的文本
                // The text is split on the LookupString(2110) separator. A chip without it gives
                // one part and is skipped.
                string[] textArray = listBoxItemString.Split(new string[] { (string)LookupString(2110) }, StringSplitOptions.None);
                if (textArray.Length <= 1)
                    continue;

                // Date chips are handled here only when their value is under four characters long.
                // Longer date values stay in showTexts for AdvancedFilter.
                if (textArray[0].Contains((string)LookupString(23986)) && textArray[1].Length < 4)
                {
                    //筛选出关日期
                    showTexts.Remove(listBoxItemString);
                    string yearMonth = DateTime.Now.Year.ToString();
                    if (textArray[1] == (string)LookupString(2116))
                    {
                        // For the LookupString(2116) value, two fragments are written: one with
                        // the previous year and one with the current year.
                        str.Append(string.Concat((string)LookupString(2124), (DateTime.Now.Year - 1).ToString(), (string)LookupString(2186)));
                        str.Append(string.Concat((string)LookupString(2202), yearMonth, (string)LookupString(2262)));
                    }
                    else if (textArray[1] == (string)LookupString(2270))
                    {
                        // A one-digit month gets LookupString(2278) between year and month. For
                        // month 7 that is the year, then LookupString(2278), then "7", while month
                        // 11 is just the year followed by "11".
                        if (DateTime.Now.Month >= 10)
                            yearMonth = yearMonth + DateTime.Now.Month.ToString();
                        else
                            yearMonth = string.Concat(yearMonth, (string)LookupString(2278), DateTime.Now.Month.ToString());
                        str.Append(string.Concat((string)LookupString(2284), yearMonth, (string)LookupString(2262)));
                    }
                    else
                    {
                        string month = textArray[1].Replace((string)LookupString(2346), "");
                        // int.Parse throws FormatException if, after LookupString(2346) is
                        // removed, the value is not a number. The exception leaves
                        // InputCollection.
                        if (int.Parse(month) >= 10)
                            yearMonth = yearMonth + month;
                        else
                            yearMonth = string.Concat(yearMonth, (string)LookupString(2278), month);
                        str.Append(string.Concat((string)LookupString(2284), yearMonth, (string)LookupString(2262)));
                    }
                    // Every handled chip's fragment is followed by LookupString(2352), even when
                    // no branch matched and nothing else was appended.
                    str.Append((string)LookupString(2352));
                }
                else if (textArray[0].Contains((string)LookupString(916)))
                {
                    //筛选类型
                    showTexts.Remove(listBoxItemString);
                    if (textArray[1].Contains((string)LookupString(24148)))
                    {
                        str.Append((string)LookupString(24160)).Append((string)LookupString(24172));
                    }
                    else if (textArray[1].Contains((string)LookupString(24196)))
                    {
                        str.Append((string)LookupString(24160)).Append((string)LookupString(24210));
                    }
                    else if (textArray[1].Contains((string)LookupString(24236)))
                    {
                        str.Append((string)LookupString(24248));
                    }
                    str.Append((string)LookupString(2352));
                }
                else if (textArray[0].Contains((string)LookupString(928)))
                {
                    //筛选状态
                    showTexts.Remove(listBoxItemString);
                    if (textArray[1].Contains((string)LookupString(24320)))
                    {
                        str.Append((string)LookupString(24160)).Append((string)LookupString(24330));
                    }
                    else if (textArray[1].Contains((string)LookupString(17640)))
                    {
                        str.Append((string)LookupString(24354));
                    }
                    else if (textArray[1].Contains((string)LookupString(17622)))
                    {
                        str.Append((string)LookupString(24160)).Append((string)LookupString(24418));
                    }
                    else if (textArray[1].Contains((string)LookupString(24442)))
                    {
                        str.Append((string)LookupString(24160)).Append((string)LookupString(24454));
                    }
                    else if (textArray[1].Contains((string)LookupString(24478)))
                    {
                        str.Append((string)LookupString(24488));
                    }
                    str.Append((string)LookupString(2352));
                }
                else if (textArray[0].Contains((string)LookupString(23998)))
                {
                    //筛选验核结果
                    showTexts.Remove(listBoxItemString);
                    if (textArray[1].Contains((string)LookupString(24644)))
                    {
                        str.Append((string)LookupString(24656));
                    }
                    else if (textArray[1].Contains((string)LookupString(24720)))
                    {
                        str.Append((string)LookupString(24730));
                    }
                    str.Append((string)LookupString(2352));
                }
            }

            if (!string.IsNullOrEmpty(bgdNoFilter))
            {
                // The filter is split on commas. Each number is written through the
                // LookupString(2374) format, and the last two characters are cut before
                // LookupString(2424) closes the group.
                string[] bgdNumbers = bgdNoFilter.Split(',');
                if (bgdNumbers.Length > 0)
                {
                    str.Append((string)LookupString(2366));
                    foreach (string bgdNo in bgdNumbers)
                    {
                        str.Append(string.Format((string)LookupString(2374), bgdNo));
                    }
                    str.Remove(str.Length - 2, 2);
                    str.Append((string)LookupString(2424));
                }
            }

            // In Product mode the chips are mapped through CustomsDeclarationColumns, in any other
            // mode through CargoColumns.
            string whereText = AdvancedFilter.GetStrWhereByShowTextAndCols(showTexts, CargoOrProduct == Inquire.Product ? CustomsDeclarationColumns : CargoColumns, null, null);
            whereText = whereText.Replace((string)LookupString(24792), (string)LookupString(24810));
            // A result of one character or less counts as empty. Then, if the built text is longer
            // than three characters, its last four characters are cut, at the end where the final
            // LookupString(2352) was appended.
            if (whereText.Length > 1)
            {
                str.Append(whereText);
            }
            else if (str.Length > 3)
            {
                str.Remove(str.Length - 4, 4);
            }

            return str.ToString();
        }

        public void IfAllSelectMethod(bool bl)
        {
            DisplayState state = new DisplayState();
            state.IsPending = bl;
            state.Owner = this;
            // The filter starts out empty, and the empty catch swallows any exception from
            // InputCollection. In that case the query still runs, with an empty filter.
            state.Filter = "";
            try
            {
                state.Filter = InputCollection();
            }
            catch
            {
            }
            // The query runs on a thread-pool thread, so this method returns before any data is
            // loaded.
            Task.Factory.StartNew(state.LoadData2);
        }

        private void BuildCkDateList()
        {
            DateTime time = DateTime.Now;
            int temp = time.Month;
            // The do-while adds at least one entry, and since the month is at least 1 it fills the
            // same countdown as a plain loop. For month 2 that is entries for 2 and 1, then the
            // LookupString(2116) entry.
            do
            {
                ListCKDate.Add(string.Format((string)LookupString(2678), temp));
                temp = temp - 1;
            } while (temp > 0);
            ListCKDate.Add((string)LookupString(2116));
            // An index of -1 leaves no entry chosen after the list is rebuilt.
            ListCKDateItemIndex = -1;
        }
    }
}
