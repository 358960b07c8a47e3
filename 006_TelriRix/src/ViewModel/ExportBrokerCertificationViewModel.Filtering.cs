/*
 * Turns a tab's filter selection into removable filter chips and a WHERE-clause string, then
 * starts the record query on a background task. SetFilterAndQueryData resets the list-box
 * selections, applies quick filters by reflection, groups the top conditions into chips and adds
 * them to ListBoxItems. InputCollection reads the chips' ShowText back into SQL clauses.
 * SetFilterAndQueryData stores the result in sWhere, while IfAllSelectMethod builds its own copy
 * for a select-all load. The chip text format written here is the same one InputCollection parses,
 * so the two must change together.
 */
using ElraDor.LogTools;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 外贸经营者备案登记证明备案查询视图模型
    /// </summary>
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        /// <summary>
        /// Every UI and query string of this class comes through this lookup by number (hidden strings).
        /// </summary>
        internal static object GetLocalizedText(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        #region 外贸经营者备案登记证明备案查询

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="parameter"></param>
        public void SetFilterAndQueryData(TabNameAndConditionParameter parameter)
        {
            // The request carries both the parameter and this view model into the background call
            // started at the end.
            FilterRequest request = new FilterRequest();
            request.SelectionParameter = parameter;
            request.ViewModel = this;
            // Without a filter condition, the current chips and list-box indexes stay as they are,
            // and the query is rebuilt from them.
            if (request.SelectionParameter.HasFilterCondition)
            {
                // Minus one clears each list box's selection before the quick filters below set
                // new values.
                ListCKDateItemIndex = -1;
                ListBoxTypeItemIndex = -1;
                ListBoxQRStateItemIndex = -1;
                ListBoxSBStateItemIndex = -1;
                ListBoxCheckStateItemIndex = -1;
                ListBoxItems.Clear();

                //左侧选中的条件
                if (request.SelectionParameter.QuickFilters != null)
                {
                    foreach (KeyValuePair<string, string> items in request.SelectionParameter.QuickFilters)
                    {
                        // The property name is "ListBox" plus the key. Keys with no matching
                        // public property are skipped without notice.
                        PropertyInfo pi = this.GetType().GetProperty("ListBox" + items.Key);
                        if (pi != null)
                        {
                            try
                            {
                                // A null value is written as an empty string. If the setter
                                // throws, the error is logged and the remaining filters are still
                                // applied.
                                pi.SetValue(this, items.Value ?? "", null);
                            }
                            catch (Exception e)
                            {
                                LogHelper.WriteLog(e, typeof(CustomsDeclarationVM).Name);
                            }
                        }
                    }
                }

                //顶部选择
                if (request.SelectionParameter.Conditions != null)
                {
                    List<ListBoxItemClickWPF> lbic = new List<ListBoxItemClickWPF>();
                    //当前条件
                    ListBoxItemClickWPF aioic = new ListBoxItemClickWPF();
                    // The first filter always opens a new chip, because the flag starts as true.
                    bool b = true;
                    foreach (Filter filter in request.SelectionParameter.Conditions)
                    {
                        if (b)
                        {
                            aioic = new ListBoxItemClickWPF();
                            aioic.ConditionList = new List<ListBoxCondition>();
                            if (filter.FLogicalCondition.Contains("like"))
                            {
                                // Only "=" conditions produce the "label/value" form. A "like"
                                // chip has no slash, so InputCollection sees it as a single part.
                                aioic.ShowText = filter.FConditionStr + "包含" + filter.FValue;
                            }
                            else if (filter.FLogicalCondition == "=")
                            {
                                aioic.ShowText = filter.FConditionStr + "/" + filter.FValue;
                            }
                            else
                            {
                                aioic.ShowText = filter.FConditionStr + filter.FLogicalCondition + filter.FValue;
                            }
                            aioic.ConditionList.Add(new ListBoxCondition(filter.FConditionStr, filter.FLogicalCondition, filter.FValue, ""));
                            lbic.Add(aioic);
                        }
                        else if (lbic.Contains(aioic))
                        {
                            if (filter.FLogicalCondition.Contains("like"))
                            {
                                aioic.ShowText = aioic.ShowText + "," + filter.FConditionStr + "包含" + filter.FValue;
                            }
                            else if (filter.FLogicalCondition == "=")
                            {
                                aioic.ShowText = aioic.ShowText + "," + filter.FConditionStr + "/" + filter.FValue;
                            }
                            else
                            {
                                aioic.ShowText = aioic.ShowText + "," + filter.FConditionStr + filter.FLogicalCondition + filter.FValue;
                            }
                            aioic.ConditionList.Add(new ListBoxCondition(filter.FConditionStr, filter.FLogicalCondition, filter.FValue, ""));
                        }

                        // A relation containing "and" makes the next filter start a new chip. Any
                        // other relation appends the next filter to the current chip. For example,
                        // with A(or), B(and), C, the chips are "A,B" and "C".
                        b = filter.FLogicalRelation.Contains("and");
                    }
                    // The chips are shown once the loop ends, each removable like the other chips,
                    // and InputCollection below reads them into the query.
                    foreach (ListBoxItemClickWPF item in lbic)
                    {
                        item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
                        ListBoxItems.Add(item);
                    }
                    // This visibility is only updated when Conditions is present. Otherwise it
                    // keeps its last value.
                    EmptyFilterVisibility = ListBoxItems.Count > 0 ? Visibility.Visible : Visibility.Hidden;
                }
            }

            //查询操作
            sWhere = InputCollection();

            // sWhere is assigned before the task starts, so the new filter string is already in
            // place when InvokeSelectAll begins.
            Task.Factory.StartNew(new Action(request.InvokeSelectAll));
        }

        /// <summary>
        /// 输入顶部搜索条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListBoxItemClickWPF o in ListBoxItems)
            {
                string showText = o.ShowText;
                // Split always returns at least one element. A chip without a slash therefore
                // gives one part, and its value part is missing.
                string[] Content888 = showText.Split(new string[] { "/" }, StringSplitOptions.None);

                if (Content888.Length > 0 && Content888[0].Contains("证明编号"))
                {
                    // The clause uses the QueryNumber property, not the chip text. Single quotes
                    // are doubled so the value stays inside the string literal.
                    sb.Append("ZM_NO LIKE '%" + (QueryNumber ?? "").Replace("'", "''") + "%'");
                }
                else if (Content888.Length > 1)
                {
                    // Values shorter than four characters, such as "近两年", "当月" or "12月", are
                    // handled here. A longer date value reaches the final continue and adds no
                    // clause.
                    if (Content888[0].Contains("备案时间") && Content888[1].Length < 4)
                    {
                        string dateTime = DateTime.Now.Year.ToString();
                        if (Content888[1] == "近两年")
                        {
                            // The range covers last year through the current year, compared as
                            // four-digit year strings.
                            sb.Append("to_char(SB_TIME,'yyyy') >= '" + (DateTime.Now.Year - 1).ToString() + "' AND ");
                            sb.Append("to_char(SB_TIME,'yyyy') <= '" + dateTime + "'");
                        }
                        else if (Content888[1] == "当月")
                        {
                            DateTime dTime888 = DateTime.Now;
                            // Months below ten get a leading zero so the text matches the yyyyMM
                            // format. For example, month 3 gives the year followed by "03".
                            if (dTime888.Month < 10)
                            {
                                dateTime = dateTime + "0" + DateTime.Now.Month.ToString();
                            }
                            else
                            {
                                dateTime = dateTime + DateTime.Now.Month.ToString();
                            }
                            sb.Append("to_char(SB_TIME,'yyyyMM') = '" + dateTime + "'");
                        }
                        else
                        {
                            // The "月" suffix is removed and the number is padded to two digits.
                            // For example, "5月" gives the year followed by "05", and "11月" gives
                            // the year followed by "11". A value that is not a number makes
                            // Convert.ToInt32 throw.
                            if (Convert.ToInt32(Content888[1].Replace("月", "")) >= 10)
                            {
                                dateTime = dateTime + Content888[1].Replace("月", "");
                            }
                            else
                            {
                                dateTime = dateTime + "0" + Content888[1].Replace("月", "");
                            }
                            sb.Append("to_char(SB_TIME,'yyyyMM') = '" + dateTime + "'");
                        }
                    }
                    else if (Content888[0].Contains("申报状态"))
                    {
                        // The display text is mapped to a stored code by substring. A value that
                        // matches none of the texts adds no clause, but the " AND" below is still
                        // appended.
                        if (Content888[1].Contains("编辑中"))
                        {
                            sb.Append("SB_STATE = '0'");
                        }
                        else if (Content888[1].Contains("已申报"))
                        {
                            sb.Append("SB_STATE = '1'");
                        }
                        else if (Content888[1].Contains("备案完成"))
                        {
                            sb.Append("SB_STATE = '2'");
                        }
                    }
                    else if (Content888[0].Contains("确认状态"))
                    {
                        // "是" is tested first, so a value containing both characters maps to '1'.
                        if (Content888[1].Contains("是"))
                        {
                            sb.Append("QR_STATE = '1'");
                        }
                        else if (Content888[1].Contains("否"))
                        {
                            sb.Append("QR_STATE = '0'");
                        }
                    }
                    else if (Content888[0].Contains("审核状态"))
                    {
                        if (Content888[1].Contains("待审核"))
                        {
                            sb.Append("CHECK_STATE = '0'");
                        }
                        else if (Content888[1].Contains("审核通过"))
                        {
                            sb.Append("CHECK_STATE = '1'");
                        }
                        else if (Content888[1].Contains("审核退回"))
                        {
                            sb.Append("CHECK_STATE = '2'");
                        }
                    }
                    else if (Content888[0].Contains("资质类型"))
                    {
                        // The self-handled inspection text is checked before the agent text.
                        // Neither string contains the other, so their order does not affect the
                        // result.
                        if (Content888[1].Contains("企业自理报检资质备案登记证明"))
                        {
                            sb.Append("ZY_TYPE = '1'");
                        }
                        else if (Content888[1].Contains("代理报检资质备案登记证明"))
                        {
                            sb.Append("ZY_TYPE = '2'");
                        }
                    }
                    else
                    {
                        // continue skips the " AND" append, so chips with an unknown label add
                        // nothing to the string.
                        continue;
                    }
                }

                // Every handled chip ends with " AND", which makes the joined string end with
                // exactly one separator to strip.
                sb.Append(" AND");
            }

            //剔除 " AND" 4个字母
            if (sb.Length > 3)
            {
                sb.Remove(sb.Length - 4, 4);
            }

            // With no chips, or only skipped ones, the result is an empty string.
            return sb.ToString();
        }

        /// <summary>
        /// The flag and this view model go into the state object, and the loader receives a freshly
        /// built filter string. Loading then runs on a thread-pool task.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            SelectAllState state = new SelectAllState();
            state.IsAllSelected2 = bl;
            state.ViewModel = this;
            try
            {
                DeclarationLoader loader = new DeclarationLoader();
                loader.Owner = state;
                loader.QueryText = InputCollection();
                Task.Factory.StartNew(new Action(loader.LoadDeclarations));
            }
            catch (Exception e)
            {
                // The catch covers only exceptions thrown while the task is created or started.
                // Exceptions inside LoadDeclarations stay in the task. The wait state is cleared
                // synchronously on the UI dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitState), new object[0]);
                Console.WriteLine(e);
            }
        }

        #endregion
    }
}
