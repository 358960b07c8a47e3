/*
 * Turns the clicked list box items and a comma-separated declaration filter into one filter string
 * for customs declaration queries, and fills the date choice list. InputCollection splits each
 * item's text on a localized separator. Items whose left part holds one of four localized markers
 * become fixed localized fragments and are taken out of the list that goes on. The remaining items
 * go to AdvancedFilter.GetStrWhereByShowTextAndCols, using the column set that CargoOrProduct
 * selects. IfAllSelectMethod clears the item list on the UI thread from a background task, and
 * BuildCkDateList fills ListCKDate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using TelriRix.Model;
using DDIT.OnlineDeclare;
using System.Data.SqlClient;
using EvmeBex;
using ETRIMP_Common;
using System.Threading.Tasks;


namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// Builds the result in filterString1 in a fixed order: fragments for marked items, then
        /// the declaration number list, then the text from AdvancedFilter for every item left in
        /// necessaryNumberList.
        /// </summary>
        public string InputCollection()
        {
            // The default selector is kept in the field, so later calls reuse it.
            if (itemNameSelector == null)
            {
                itemNameSelector = AsStringValue;
            }
            // Every item passing IsNotCurrentItem starts here, and the branches below remove the
            // ones they handle. List.Remove drops only the first entry equal to itemText, and does
            // nothing if no entry is equal.
            List<string> necessaryNumberList = ListBoxItems.Where(IsNotCurrentItem).Select(itemNameSelector).ToList();

            StringBuilder filterString1 = new StringBuilder();
            string[] array;
            foreach (ListBoxItemClickWPF item in ListBoxItems)
            {
                string itemText = GetClickedItemText(item);
                // StringSplitOptions.None keeps empty pieces. Only array[0] and array[1] are read,
                // so any text after a second separator is ignored.
                array = itemText.Split(new string[] { (string)GetLocalizedText(2110) }, StringSplitOptions.None);
                // Items without the separator keep their place in necessaryNumberList.
                if (array.Length <= 1)
                {
                    continue;
                }

                // The branches test array[0] in this order, so the first marker it contains
                // decides the branch.
                if (array[0].Contains((string)GetLocalizedText(23986)) && array[1].Length < 4)
                {
                    necessaryNumberList.Remove(itemText);
                    string yearText = DateTime.Now.Year.ToString();
                    if (array[1] == (string)GetLocalizedText(2116))
                    {
                        // This branch writes two fragments: one uses the current year minus one,
                        // the other the current year.
                        int year = DateTime.Now.Year - 1;
                        filterString1.Append(string.Concat(GetLocalizedText(2124), year.ToString(), GetLocalizedText(2186)));
                        filterString1.Append(string.Concat(GetLocalizedText(2202), yearText, GetLocalizedText(2262)));
                    }
                    else if (array[1] == (string)GetLocalizedText(2270))
                    {
                        DateTime dateTime = DateTime.Now;
                        // Months 10 to 12 are appended directly after the year. Months 1 to 9 get
                        // localized text 2278 between them, so month 3 becomes year, text 2278,
                        // then "3".
                        if (dateTime.Month >= 10)
                        {
                            yearText = yearText + DateTime.Now.Month.ToString();
                        }
                        else
                        {
                            yearText = string.Concat(yearText, GetLocalizedText(2278), DateTime.Now.Month.ToString());
                        }
                        filterString1.Append(string.Concat(GetLocalizedText(2284), yearText, GetLocalizedText(2262)));
                    }
                    else
                    {
                        // The text left after removing localized text 2346 is parsed as a number.
                        // Non-numeric text throws FormatException out of InputCollection.
                        string monthText = array[1].Replace((string)GetLocalizedText(2346), "");
                        if (Convert.ToInt32(monthText) >= 10)
                        {
                            yearText = yearText + monthText;
                        }
                        else
                        {
                            yearText = string.Concat(yearText, GetLocalizedText(2278), monthText);
                        }
                        filterString1.Append(string.Concat(GetLocalizedText(2284), yearText, GetLocalizedText(2262)));
                    }
                }
                else if (array[0].Contains((string)GetLocalizedText(916)))
                {
                    necessaryNumberList.Remove(itemText);
                    // Within a branch, the Contains checks run in order and only the first match
                    // adds text. If nothing matches, only the joiner below is added.
                    if (array[1].Contains((string)GetLocalizedText(24148)))
                    {
                        filterString1.Append(GetLocalizedText(24160));
                        filterString1.Append(GetLocalizedText(24172));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(24196)))
                    {
                        filterString1.Append(GetLocalizedText(24160));
                        filterString1.Append(GetLocalizedText(24210));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(24236)))
                    {
                        filterString1.Append(GetLocalizedText(24248));
                    }
                }
                else if (array[0].Contains((string)GetLocalizedText(928)))
                {
                    necessaryNumberList.Remove(itemText);
                    if (array[1].Contains((string)GetLocalizedText(24320)))
                    {
                        filterString1.Append(GetLocalizedText(24160));
                        filterString1.Append(GetLocalizedText(24330));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(17640)))
                    {
                        filterString1.Append(GetLocalizedText(24354));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(17622)))
                    {
                        filterString1.Append(GetLocalizedText(24160));
                        filterString1.Append(GetLocalizedText(24418));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(24442)))
                    {
                        filterString1.Append(GetLocalizedText(24160));
                        filterString1.Append(GetLocalizedText(24454));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(24478)))
                    {
                        filterString1.Append(GetLocalizedText(24488));
                    }
                }
                else if (array[0].Contains((string)GetLocalizedText(23998)))
                {
                    necessaryNumberList.Remove(itemText);
                    if (array[1].Contains((string)GetLocalizedText(24644)))
                    {
                        filterString1.Append(GetLocalizedText(24656));
                    }
                    else if (array[1].Contains((string)GetLocalizedText(24720)))
                    {
                        filterString1.Append(GetLocalizedText(24730));
                    }
                }
                else
                {
                    // Unmarked items get no joiner and stay in necessaryNumberList.
                    continue;
                }
                // The joiner follows each marked item, including ones whose inner checks matched
                // nothing.
                filterString1.Append(GetLocalizedText(2352));
            }

            if (!String.IsNullOrEmpty(declarationFilter))
            {
                string[] declarationNumbers = declarationFilter.Split(new char[] { ',' });
                if (declarationNumbers.Length > 0)
                {
                    filterString1.Append(GetLocalizedText(2366));
                    foreach (string declarationNumber in declarationNumbers)
                    {
                        // Doubling single quotes keeps a quote inside a number from ending the
                        // quoted text in the format.
                        filterString1.Append(string.Format((string)GetLocalizedText(2374), declarationNumber.Replace("'", "''")));
                    }
                    // The last two characters written by the final formatted number are dropped
                    // before the closing text 2424.
                    filterString1.Remove(filterString1.Length - 2, 2);
                    filterString1.Append(GetLocalizedText(2424));
                }
            }

            string filterString = AdvancedFilter.GetStrWhereByShowTextAndCols(necessaryNumberList, CargoOrProduct == Inquire.Product ? CustomsDeclarationColumns : CargoColumns, null, null);
            // Every occurrence of localized text 24792 in the AdvancedFilter result becomes text
            // 24810.
            filterString = filterString.Replace((string)GetLocalizedText(24792), (string)GetLocalizedText(24810));
            // A result of one character or less is not appended. In that case, if more than three
            // characters were built, the last four are cut before returning.
            if (filterString.Length > 1)
            {
                filterString1.Append(filterString);
            }
            else if (filterString1.Length > 3)
            {
                filterString1.Remove(filterString1.Length - 4, 4);
            }
            return filterString1.ToString();
        }

		/// <summary>
		/// Exceptions from InputCollection are swallowed here. The clearing runs in a started task
		/// through MainUITask, so this method returns before ListBoxItems is empty.
		/// </summary>
		public void IfAllSelectMethod(bool isAllSelect)
        {
            string str = string.Empty;
            try
            {
                str = this.InputCollection();
            }
            catch
            { }
            Task.Factory.StartNew(() =>
            {
                MainUITask(() =>
                {
                    if (isAllSelect)
                    {
                        ListBoxItems.Clear();
                    }
                    else
                    {
                        ListBoxItems.Clear();
                    }
                });
            });



        }

        /// <summary>
        /// bgdList is read inside a background task, so the caller must not change the list until
        /// the task has run.
        /// </summary>
        public void IfAllSelect_List(List<string> bgdList)
        {
            string str = string.Empty;
            Task.Factory.StartNew(() =>
            {
                List<string> list = bgdList;
                if (list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        try
                        {
                        }
                        catch
                        { }
                    }
                }


            });
        }

        private void BuildCkDateList()
        {
            var time = DateTime.Now;
            for (int i = time.Month; i > 0; i--)
            {
                ListCKDate.Add(string.Format((string)GetLocalizedText(2678), i));
            }
            ListCKDate.Add((string)GetLocalizedText(2116));
            // An index of -1 leaves no entry selected after refilling.
            ListCKDateItemIndex = -1;
        }
    }
}
