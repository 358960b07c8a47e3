/*
 * Turns a saved query parameter into the screen's filter state, builds the advanced-query key
 * list, and adds a hyperlink template column to the grid. SetFilterAndQueryData copies
 * quick-filter values onto same-named QuickFilter properties by reflection, groups the structured
 * conditions into display items, rebuilds sWhere through InputCollection, and then starts the
 * select-all step on a background task. SetQtbFilterValue fills QueryConditions from the cargo or
 * product column map, skipping keys listed in three localized texts. BuildGridColumns builds a
 * column from XAML text and appends it to GridColumn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;

using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// 向查询条件集合中添加数据
        /// </summary>
        private void SetFilterAndQueryData(TabNameAndConditionParameter parameter)
        {
            List<ListBoxItemClickWPF> delList = new List<ListBoxItemClickWPF>();
            // The context carries the parameter and this view model into ApplySelectAll, which is
            // started at the end of the method.
            FilterContext context = new FilterContext();
            context.SelectAllParameter = parameter;
            context.Owner = this;

            if (HasFilter(parameter))
            {
                // Clearing the four selection indexes and the item list drops the previous filter
                // before the new one is loaded.
                ListCKDateItemIndex = -1;
                ListBoxTypeItemIndex = -1;
                ListBoxStateItemIndex = -1;
                ListBoxCheckStateItemIndex = -1;

                ListBoxItems.Clear();

                if (parameter.QuickFilters != null)
                {
                    foreach (KeyValuePair<string, string> Condition in parameter.QuickFilters)
                    {
                        // The lookup uses the runtime type, so a key such as "No" is written to a
                        // property named QuickFilterNo; keys with no matching property are
                        // ignored.
                        PropertyInfo property = this.GetType().GetProperty("QuickFilter" + Condition.Key);
                        if (property != null)
                        {
                            try
                            {
                                // A null value is stored as an empty string. A failed assignment
                                // is logged, and the remaining keys are still applied.
                                property.SetValue(this, Condition.Value ?? "", null);
                            }
                            catch (Exception ex)
                            {
                                WriteExceptionLog(ex, typeof(CustomsDeclarationVM).Name);
                            }
                        }
                    }
                }

                if (parameter.Conditions != null)
                {
                    ListBoxItemClickWPF item = new ListBoxItemClickWPF();
                    // Starts as true, so the first condition always opens a new display item.
                    bool isClick = true;
                    ListBoxItemClickWPF newItem = null;

                    foreach (ElraDor.ViewModel.Filter filter in parameter.Conditions)
                    {
                        string conditionStr = (string)GetFilterConditionStr(filter);
                        string logicalCondition = (string)GetFilterLogicalCondition(filter);
                        string filterValue = (string)GetFilterValue(filter);

                        if (isClick)
                        {
                            newItem = new ListBoxItemClickWPF();
                            newItem.ConditionList = new List<ListBoxCondition>();
                            item = newItem;

                            // Only the displayed operator is replaced here. ConditionList below
                            // keeps the raw logical condition.
                            if (logicalCondition.Contains((string)GetLocalizedText(30878)))
                            {
                                SetShowText(item, string.Concat(conditionStr, GetLocalizedText(30884), filterValue));
                            }
                            else if (logicalCondition == (string)GetLocalizedText(30894))
                            {
                                SetShowText(item, string.Concat(conditionStr, GetLocalizedText(2110), filterValue));
                            }
                            else
                            {
                                SetShowText(item, string.Concat(conditionStr, logicalCondition, filterValue));
                            }

                            item.ConditionList.Add(new ListBoxCondition(conditionStr, logicalCondition, filterValue, ""));
                            delList.Add(item);
                        }
                        else if (delList.Contains(item))
                        {
                            // A condition that continues the current item is joined to its
                            // existing text with separator text 30900, using the same three-way
                            // operator choice as above.
                            if (logicalCondition.Contains((string)GetLocalizedText(30878)))
                            {
                                SetShowText(item, string.Concat(GetClickedItemText(item), GetLocalizedText(30900), conditionStr, GetLocalizedText(30884), filterValue));
                            }
                            else if (logicalCondition == (string)GetLocalizedText(30894))
                            {
                                SetShowText(item, string.Concat(GetClickedItemText(item), GetLocalizedText(30900), conditionStr, GetLocalizedText(2110), filterValue));
                            }
                            else
                            {
                                SetShowText(item, string.Concat(GetClickedItemText(item), GetLocalizedText(30900), conditionStr, logicalCondition, filterValue));
                            }

                            item.ConditionList.Add(new ListBoxCondition(conditionStr, logicalCondition, filterValue, ""));
                        }

                        // The relation of this filter decides where the next one goes. If it
                        // contains text 30910, the next filter opens a new item; otherwise it is
                        // appended. For example, with A (contains), then B (does not), then C, the
                        // result is two items: A alone, and B joined with C.
                        isClick = ((string)GetFilterLogicalRelation(filter)).Contains((string)GetLocalizedText(30910));
                    }

                    AddFilterItems(delList);
                }
            }

            // This runs whether or not the parameter had a filter, so the where clause is always
            // rebuilt from the current inputs.
            sWhere = InputCollection();

            // The task is not awaited, so this method returns before ApplySelectAll finishes.
            Task.Factory.StartNew(new Action(context.ApplySelectAll));
        }


        /// <summary>
        /// 为高级查询和快速过滤设置查询值
        /// </summary>
        public void SetQtbFilterValue()
        {
            try
            {
                Dictionary<string, string> cargoOrProduct = new Dictionary<string, string>();
                // Reusing and clearing the existing collection keeps the same instance for
                // anything already bound to it.
                if (QueryConditions == null) QueryConditions = new ObservableCollection<QueryCondition>();
                else QueryConditions.Clear();

                // If CargoOrProduct is neither value, the empty dictionary stays in use and no
                // conditions are added.
                if (CargoOrProduct == Inquire.Product) cargoOrProduct = cargoLookup;
                else if (CargoOrProduct == Inquire.Cargo) cargoOrProduct = CargoColumnMap;

                foreach (KeyValuePair<string, string> item in cargoOrProduct)
                {
                    // The key is wrapped on both sides in text 1048 before the exclusion lists are
                    // searched. This way it matches only an entry bracketed by that same text, not
                    // a fragment of a longer key.
                    string key = string.Concat(GetLocalizedText(1048), item.Key, GetLocalizedText(1048));
                    if (((string)GetLocalizedText(984)).Contains(key))
                    {
                        continue;
                    }
                    else if (((string)GetLocalizedText(1054)).Contains(key))
                    {
                        continue;
                    }
                    else if (((string)GetLocalizedText(1224)).Contains(key))
                    {
                        continue;
                    }

                    QueryConditions.Add(new QueryCondition()
                    {
                        Key = item.Key,
                        Value = item.Value
                    });
                }

            }
            catch (Exception ex)
            {
                // On an exception the collection keeps the entries added so far; the error only
                // goes to the console.
                Console.WriteLine(ex);
            }
        }

        #region 二次开发添加代码区域
        /// <summary>
        /// 根据数据库类型设置GridColumn的值
        /// </summary>
        private void BuildGridColumns()
        {
            StringBuilder backRightStringBuilder = new StringBuilder();

            // The root element declares the WPF presentation namespace, which XamlReader.Parse
            // needs to resolve the element names in this text.
            backRightStringBuilder.Append("<DataGridTemplateColumn Header=\"报关单号\" xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" IsReadOnly=\"False\">");
            backRightStringBuilder.Append("<DataGridTemplateColumn.CellTemplate>");
            backRightStringBuilder.Append("<DataTemplate>");
            // The HyperlinkButton style is looked up as a static resource, so it must be reachable
            // from where the column is shown.
            backRightStringBuilder.Append(" <Button Style=\"{StaticResource HyperlinkButton}\" VerticalAlignment=\"Center\" HorizontalContentAlignment=\"Center\">");
            backRightStringBuilder.Append("<Hyperlink HorizontalAlignment=\"Center\">");
            backRightStringBuilder.Append("<Run Text=\"{Binding WCustomsDecl_ID}\" Foreground=\"Black\" FontFamily=\"Microsoft YaHei\"/>");
            backRightStringBuilder.Append(" </Hyperlink>");
            backRightStringBuilder.Append("</Button>");
            backRightStringBuilder.Append("</DataTemplate>");
            backRightStringBuilder.Append("</DataGridTemplateColumn.CellTemplate>");
            // Localized text 36142 is inserted as raw markup inside the column element, so it has
            // to be valid XAML for this position.
            backRightStringBuilder.Append(GetLocalizedText(36142));
            backRightStringBuilder.Append("</DataGridTemplateColumn>");

            // A parse failure throws here and is not caught, so no column is added.
            DataGridTemplateColumn dataGridTemplateColumn = (DataGridTemplateColumn)XamlReader.Parse(backRightStringBuilder.ToString());
            GridColumn.Add(dataGridTemplateColumn);
        }


        #endregion
    }
}
