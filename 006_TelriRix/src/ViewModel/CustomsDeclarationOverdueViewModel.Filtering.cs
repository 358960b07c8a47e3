/*
 * Handles the screen's filter list: removing one filter entry, rebuilding all entries from a tab's
 * conditions before starting a background query, and building a date-range text measured against a
 * yearly date. The methods share ListBoxItems, the three list-box index properties, the query text
 * boxes, filterText and sWhere. SetFilterAndQueryData resets indexes and entries, sets
 * quick-filter properties, groups conditions into entries, and only then builds sWhere, so the
 * background load sees the new state. All compared and displayed text comes from GetLocalizedText
 * by numeric id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {
        /// <summary>
        /// Every UI and query string of this class comes through this lookup by number (hidden strings).
        /// </summary>
        internal static object GetLocalizedText(int id)
        {
            // The result is typed as object, so callers cast it to string wherever a string is
            // needed.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        #region 查询或过滤
        /// <summary>
        /// 过滤条件点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="value"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnListBoxItemClick(object sender, EventArgs e, ListBoxItemClickWPF value)
        {
            // Any exception is written to the console so it never leaves the click handler.
            try
            {
                // If the sender is not a Button, this cast throws before anything is removed, and
                // the catch handles it.
                Button btnCurrent = (Button)sender;
                #region 删除ucListBox单个选项
                ListBoxItems.Remove(value);
                #endregion
                // Removing an entry whose text contains looked-up text 2094 also drops the stored
                // free filter text.
                if (StringContains(GetShowText(value), GetLocalizedText(2094)))
                {
                    filterText = string.Empty;
                }
                // The Tag picks which filter source to reset; -1 deselects that list. Any other
                // non-null Tag clears both query texts, and a null Tag resets nothing beyond the
                // removal.
                if (btnCurrent.Tag != null)
                {
                    if (StringEquals(btnCurrent.Tag.ToString(), GetLocalizedText(30760)))
                    {
                        this.ListBoxTypeItemIndex = -1;
                    }
                    else if (StringEquals(btnCurrent.Tag.ToString(), GetLocalizedText(928)))
                    {
                        ListBoxSbStateItemIndex = -1;
                    }
                    else if (StringEquals(btnCurrent.Tag.ToString(), GetLocalizedText(30772)))
                    {
                        ListBoxStateItemIndex = -1;
                    }
                    else
                    {
                        ComboBoxQueryText = "";
                        TextBoxQueryText = "";
                    }
                }
                //设置筛选信息筛选项的显示隐藏
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // The selection is cleared before the query reruns with the remaining entries.
                ClearSelection();
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                WriteToConsole(ex);
            }
        }

        /// <summary>
        /// 过滤条件查询
        /// </summary>
        /// <param name="parameter"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetFilterAndQueryData(TabNameAndConditionParameter parameter)
        {
            // The context carries the parameter and this view model into the background action
            // started at the end.
            FilterContext context = new FilterContext();
            context.tabCondition = parameter;
            context.viewModel = this;
            // Without an active filter, the existing entries and indexes stay as they are, but
            // sWhere is still rebuilt and the load still starts.
            if (HasActiveFilter(context.tabCondition))
            {
                this.ListBoxTypeItemIndex = -1;
                this.ListBoxStateItemIndex = -1;
                ListBoxSbStateItemIndex = -1;
                ListBoxItems.Clear();
                if (context.tabCondition.QuickFilters != null)//如果快速添加条件不为空添加筛选条件
                {
                    foreach (KeyValuePair<string, string> quickFilter in context.tabCondition.QuickFilters)
                    {
                        // The property name is looked-up text 30864 followed by the key. Keys with
                        // no matching property are skipped, and null values become empty strings.
                        PropertyInfo property = GetType().GetProperty(string.Concat(GetLocalizedText(30864), quickFilter.Key));
                        if (property != null)
                        {
                            try
                            {
                                property.SetValue(this, quickFilter.Value ?? "", null);
                            }
                            catch (Exception ex)
                            {
                                // A failing SetValue, for example a wrong type or no setter, is
                                // logged and the loop moves on to the next key.
                                LogException(ex, GetMemberName(typeof(CustomsDeclarationVM)));
                            }
                        }
                    }
                }
                // Conditions are grouped into entries: YMTtD true starts a new entry, otherwise
                // the condition joins the current one. With A (relation containing text 30910), B
                // (relation without it) and C, the result is two entries, [A] and [B C].
                if (context.tabCondition.Conditions != null)
                {
                    List<ListBoxItemClickWPF> listBoxItemClickWPF =
                        new List<ListBoxItemClickWPF>();
                    // loItem always refers to the entry that later conditions are appended to.
                    ListBoxItemClickWPF loItem = new ListBoxItemClickWPF();
                    bool YMTtD =
                        true;
                    foreach (Filter lo in context.tabCondition.Conditions)
                    {
                        string propertyName = (string)GetConditionString(lo);
                        string operatorValue = (string)GetLogicalCondition(lo);
                        string stringValue = (string)GetFilterValue(lo);
                        if (YMTtD)
                        {
                            ListBoxItemClickWPF item = new ListBoxItemClickWPF();
                            item.ConditionList = new List<ListBoxCondition>();
                            loItem = item;
                            // Only the display text swaps operators: one containing text 30878
                            // shows as 30884, one equal to 30894 shows as 2110, and any other
                            // shows unchanged. ConditionList keeps the raw operator.
                            if (StringContains(operatorValue, GetLocalizedText(30878)))
                            {
                                SetShowText(loItem, string.Concat(propertyName, GetLocalizedText(30884), stringValue));
                            }
                            else if (StringEquals(operatorValue, GetLocalizedText(30894)))
                            {
                                SetShowText(loItem, string.Concat(propertyName, GetLocalizedText(2110), stringValue));
                            }
                            else
                            {
                                SetShowText(loItem, string.Concat(propertyName, operatorValue, stringValue));
                            }
                            loItem.ConditionList.Add(new ListBoxCondition(propertyName, operatorValue, stringValue, ""));
                            listBoxItemClickWPF.Add(loItem);
                        }
                        else if (listBoxItemClickWPF.Contains(loItem))
                        {
                            string showText = GetShowText(loItem);
                            if (StringContains(operatorValue, GetLocalizedText(30878)))
                            {
                                // Joined conditions are separated by looked-up text 30900 within
                                // the same entry.
                                SetShowText(loItem, string.Concat(showText, (string)GetLocalizedText(30900), propertyName, (string)GetLocalizedText(30884), stringValue));
                            }
                            else if (StringEquals(operatorValue, GetLocalizedText(30894)))
                            {
                                SetShowText(loItem, string.Concat(showText, (string)GetLocalizedText(30900), propertyName, (string)GetLocalizedText(2110), stringValue));
                            }
                            else
                            {
                                SetShowText(loItem, string.Concat(showText, (string)GetLocalizedText(30900), propertyName, operatorValue, stringValue));
                            }
                            loItem.ConditionList.Add(new ListBoxCondition(propertyName, operatorValue, stringValue, ""));
                        }
                        // The relation of this condition decides whether the next one opens a new
                        // entry.
                        YMTtD = StringContains(GetLogicalRelation(lo), GetLocalizedText(30910));
                    }
                    // All entries are added in one call after every condition has been read.
                    AddListBoxItems(listBoxItemClickWPF);
                }
            }
            // sWhere is built after the properties and entries are set. The load then runs on a
            // thread-pool task, so this method returns before any data arrives.
            sWhere = InputCollection();
            Task.Factory.StartNew(new Action(context.LoadAndApplySelectAll));
        }
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string BuildDateRangeText(bool acurrency)
        {
            string result = "";
            DateTime now = DateTime.Now;
            int year = now.Year;
            // The due date is the current year joined with text 30920, then parsed.
            DateTime overdueTime = ParseDate(string.Concat(year.ToString(), GetLocalizedText(30920)));
            // The reminder window in days is the gap between the due date and the remind date,
            // stored for the check further down.
            TimeSpan remindSpan = overdueTime - GetOverdueRemindDate();
            SetOverdueRemindDays(remindSpan.Days);
            // TimeSpan.Days truncates toward zero, so a due time less than a day ahead or behind
            // gives 0. It turns negative only once a full day has passed.
            TimeSpan della = overdueTime - now;

            // These lines step back to January 1 and keep the time of day. For now = 15 March,
            // last year's 15 March moves back 2 months to 15 January, then 14 days to 1 January.
            // The same steps without AddYears give 1 January of this year.
            DateTime shangNianTime = now.AddYears(-1);
            DateTime shangNianShouYue = shangNianTime.AddMonths(-now.Month + 1);
            DateTime ShangNianFirstDayTime = shangNianShouYue.AddDays(-now.Day + 1);
            DateTime shangYueShouTian = now.AddMonths(-now.Month + 1);
            DateTime BenNianFirstDayTime = shangYueShouTian.AddDays(-now.Day + 1);

            // In this mode the range starts on last year's January 1 until the due date passes,
            // and on this year's after it. Both use format 2058.
            if (acurrency)
            {
                if (della.Days >= 0)
                {
                    result = string.Concat(GetLocalizedText(31050), ShangNianFirstDayTime.ToString((string)GetLocalizedText(2058)), GetLocalizedText(2262));
                }
                else
                {
                    result = string.Concat(GetLocalizedText(31050), BenNianFirstDayTime.ToString((string)GetLocalizedText(2058)), GetLocalizedText(2262));
                }
            }
            else if (della.Days >= GetOverdueRemindDays() || della.Days < 0)
            {
                result = (string)GetLocalizedText(31030);
            }
            else
            {
                result = string.Concat(
                    (string)GetLocalizedText(30934),
                    ShangNianFirstDayTime.ToString((string)GetLocalizedText(2058)),
                    (string)GetLocalizedText(30974),
                    BenNianFirstDayTime.ToString((string)GetLocalizedText(2058)),
                    (string)GetLocalizedText(31018));
            }
            return result;
        }
    }
}
