/*
 * Turns the active filter chips in ListBoxItems into a query-condition string and starts a
 * background load with it. Removing a chip resets the control it came from, then recomputes
 * visibility, selection and query mode. InputCollection builds the date, type, state and
 * check-state clauses itself from each chip's "prefix, separator, value" text. It appends a clause
 * for lastQueryBgdNo and hands all remaining chips to AdvancedFilter. IfAllSelectMethod is the
 * entry point that runs InputCollection and passes its result to LoadContext.ExecuteLoad on a
 * worker task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TelriRix.Model;
using ETRIMP_Common;
using System.Windows.Controls;
using System.Windows;
using ElraDor.WPFControl;

namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM : ElraDor.ViewModel.ScreenViewModel
    {
        /// <summary>
        /// 自定义过滤器
        /// </summary>
        private void ButtonClickFilter_Click(object e, EventArgs o, ListBoxItemClickWPF s)
        {
            try
            {
                // The sender is cast directly, so an event raised by anything other than a Button
                // throws here and ends up in the catch below.
                Button button = (Button)e;
                // The chip is removed first so the emptiness checks further down already see the
                // shortened list.
                ListBoxItems.Remove(s);
                // Removing a chip whose text contains this resource also drops the remembered
                // number list, so InputCollection stops adding that clause.
                if (GetListBoxItemShowText(s).Contains(GetResourceString(2094)))
                {
                    lastQueryBgdNo = string.Empty;
                }
                // The tag selects which input control is cleared; a tag matching none of the four
                // resources clears both free-text query fields.
                if (button.Tag != null)
                {
                    if (button.Tag.ToString() == GetResourceString(23986))
                    {
                        //重置日期选择框
                        ListCKDateItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == GetResourceString(916))
                    {
                        //重置报关单/清单查询
                        ListBoxTypeItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == GetResourceString(928))
                    {
                        //重置审核状态
                        ListBoxStateItemIndex = -1;
                    }
                    else if (button.Tag.ToString() == GetResourceString(23998))
                    {
                        //重置查验状态
                        ListBoxCheckStateItemIndex = -1;
                    }
                    else
                    {
                        //重置combobox与TextBox查询
                        ComboBoxQueryText = "";
                        TextBoxQueryText = "";
                    }
                }
                // Sorting is cleared only when idle and no remaining chip passes IsTaggedItem.
                if (!isBusy && ListBoxItems.Where(IsTaggedItem).Count() == 0)
                {
                    DeclarationSorting = string.Empty;
                }
                //决定最近筛选栏是否显示
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ResetSelection();
                //更改检索方式
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so a partly applied reset can remain.
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Returns the condition text; the date, type, state and check-state chips are translated
        /// here and taken out of inputCollectiones so AdvancedFilter does not handle them a second
        /// time.
        /// </summary>
        public string InputCollection()
        {
            List<string> inputCollectiones = ListBoxItems.Where(IsDifferentItem).Select(AsText).ToList();
            var input = new StringBuilder();
            foreach (var listBoxItem in ListBoxItems)
            {
                string showText = GetListBoxItemShowText(listBoxItem);
                // Chips without the separator give one element and are skipped; they stay in
                // inputCollectiones if IsDifferentItem accepted them.
                string[] aa = showText.Split(new string[] { GetResourceString(2110) }, StringSplitOptions.None);
                if (aa.Length <= 1)
                {
                    continue;
                }
                // Only date values shorter than four characters are translated here; longer ones
                // fall through to the next branches and then to the final else.
                if (aa[0].Contains(GetResourceString(23986)) && aa[1].Length < 4)
                {
                    inputCollectiones.Remove(showText);
                    string year = DateTime.Now.Year.ToString();
                    if (aa[1] == GetResourceString(2116))
                    {
                        input.Append(GetResourceString(2124) + (DateTime.Now.Year - 1).ToString() + GetResourceString(2186));
                        input.Append(GetResourceString(2202) + year + GetResourceString(2262));
                    }
                    else if (aa[1] == GetResourceString(2270))
                    {
                        // Pads the month to two digits, e.g. month 3 in 2024 gives "2024" +
                        // resource 2278 + "3".
                        if (DateTime.Now.Month >= 10)
                        {
                            year = year + DateTime.Now.Month.ToString();
                        }
                        else
                        {
                            year = year + GetResourceString(2278) + DateTime.Now.Month.ToString();
                        }
                        input.Append(GetResourceString(2284) + year + GetResourceString(2262));
                    }
                    else
                    {
                        // Strips the suffix and parses the rest; text that is not a number makes
                        // int.Parse throw, which IfAllSelectMethod swallows, leaving the keyword
                        // empty.
                        if (int.Parse(aa[1].Replace(GetResourceString(2346), "")) >= 10)
                        {
                            year = year + aa[1].Replace(GetResourceString(2346), "");
                        }
                        else
                        {
                            year = year + GetResourceString(2278) + aa[1].Replace(GetResourceString(2346), "");
                        }
                        input.Append(GetResourceString(2284) + year + GetResourceString(2262));
                    }
                }
                else if (aa[0].Contains(GetResourceString(916)))
                {
                    // A type value matching none of the three options appends nothing but still
                    // gets the joiner at the end of the loop.
                    inputCollectiones.Remove(showText);
                    if (aa[1].Contains(GetResourceString(24148)))
                    {
                        input.Append(GetResourceString(24160));
                        input.Append(GetResourceString(24172));
                    }
                    else if (aa[1].Contains(GetResourceString(24196)))
                    {
                        input.Append(GetResourceString(24160));
                        input.Append(GetResourceString(24210));
                    }
                    else if (aa[1].Contains(GetResourceString(24236)))
                    {
                        input.Append(GetResourceString(24248));
                    }
                }
                else if (aa[0].Contains(GetResourceString(928)))
                {
                    inputCollectiones.Remove(showText);
                    if (aa[1].Contains(GetResourceString(24320)))
                    {
                        input.Append(GetResourceString(24160));
                        input.Append(GetResourceString(24330));
                    }
                    else if (aa[1].Contains(GetResourceString(17640)))
                    {
                        input.Append(GetResourceString(24354));
                    }
                    else if (aa[1].Contains(GetResourceString(17622)))
                    {
                        input.Append(GetResourceString(24160));
                        input.Append(GetResourceString(24418));
                    }
                    else if (aa[1].Contains(GetResourceString(24442)))
                    {
                        input.Append(GetResourceString(24160));
                        input.Append(GetResourceString(24454));
                    }
                    else if (aa[1].Contains(GetResourceString(24478)))
                    {
                        input.Append(GetResourceString(24488));
                    }
                }
                else if (aa[0].Contains(GetResourceString(23998)))
                {
                    inputCollectiones.Remove(showText);
                    if (aa[1].Contains(GetResourceString(24644)))
                    {
                        input.Append(GetResourceString(24656));
                    }
                    else if (aa[1].Contains(GetResourceString(24720)))
                    {
                        input.Append(GetResourceString(24730));
                    }
                }
                else
                {
                    continue;
                }
                // Reached only by the four recognised categories; the else branch above skips it
                // with continue.
                input.Append(GetResourceString(2352));
            }
            if (string.IsNullOrEmpty(lastQueryBgdNo) == false)
            {
                // Split on commas always yields at least one element, so a non-empty value always
                // produces this clause.
                string[] strnum = lastQueryBgdNo.Split(',');
                if (strnum.Length > 0)
                {
                    input.Append(GetResourceString(2366));
                    foreach (var item in strnum)
                    {
                        input.Append(string.Format(GetResourceString(2374), item));
                    }
                    // Drops the last two characters written by the final formatted entry before
                    // the closing text is appended.
                    input.Remove(input.Length - 2, 2);
                    input.Append(GetResourceString(2424));
                }
            }
            // The column set depends on CargoOrProduct: Product uses CustomsDeclarationColumns,
            // anything else uses CargoColumns.
            string whereaa = AdvancedFilter.GetStrWhereByShowTextAndCols(inputCollectiones,
                 (CargoOrProduct == Inquire.Product ? CustomsDeclarationColumns : CargoColumns), null, null);
            whereaa = whereaa.Replace(GetResourceString(24792), GetResourceString(24810));
            // A result of one character or less counts as no advanced condition.
            if (whereaa.Length > 1)
            {
                input.Append(whereaa);
            }
            else if (input.Length > 3)
            {
                // With no advanced clause following, the last four characters are cut off the
                // built text; this step is skipped when three or fewer characters were built.
                input = input.Remove(input.Length - 4, 4);
            }
            return input.ToString();
        }
        /// <summary>
        /// The flag is passed through as applyQuery.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            var context = new LoadContext();
            context.applyQuery = bl;
            context.viewModel = this;
            context.keyword = "";
            try
            {
                // If building the conditions throws, the load still runs with the empty keyword
                // set above.
                context.keyword = InputCollection();
            }
            catch { }
            // The task is not awaited, so the load finishes after this method returns.
            Task.Factory.StartNew(context.ExecuteLoad);
        }
        /// <summary>
        /// Fills ListCKDate with one entry per month from the current month down to 1, e.g. in
        /// March: 3, 2, 1, followed by the resource 2116 entry; existing entries are kept.
        /// </summary>
        private void PopulateCkDates()
        {
            var date = DateTime.Now;
            int dm = date.Month;
            for (; dm > 0; dm--)
            {
                ListCKDate.Add(string.Format(GetResourceString(2678), dm));
            }
            ListCKDate.Add(GetResourceString(2116));
            // An index of -1 leaves the date selector with nothing selected after it is filled.
            ListCKDateItemIndex = -1;
        }
    }
}
