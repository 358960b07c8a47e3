/*
 * Builds the declaration grid's columns and paging defaults, and handles removing a filter item
 * from the side filter list. BuildGridColumns2 picks a column set from CargoOrProduct and adds a
 * read-only text column for each dictionary entry, using the key as the binding path and the value
 * as the header. It then replaces selected status columns with templated cells. InitializePaging
 * sets the page number, the page-size choices and the page size. OnFilterItemClick removes the
 * clicked filter, resets the matching filter state from the button Tag, and reruns
 * CargoOrProductQuery so the grid reflects the filters that remain.
 */
namespace TelriRix.ViewModel
{
    using ETRIMP_Common;
    using TelriRix.Model;
    using ElraDor.ViewModel;
    using ElraDor.WPFControl;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Shapes;

    /// <summary>
    /// 报关单查询视图
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// 设置当前所使用的grid所有列。
        /// </summary>
        private void BuildGridColumns2()
        {
            // The loop counts down only to 1, so every column except the one at index 0 is
            // removed. The first column survives each rebuild, and the new columns are added after
            // it. With 5 columns, indices 4, 3, 2 and 1 are removed.
            var len = GridColumn.Count - 1;
            for (; len > 0; len--)
            {
                GridColumn.RemoveAt(len);
            }

            // Product mode uses CustomsDeclarationColumns, and any other value uses CargoColumns.
            if (CargoOrProduct == Inquire.Product)
            {
                foreach (var kv in CustomsDeclarationColumns)
                {
                    var dc = new DataGridTextColumn();
                    dc.Binding = new Binding(kv.Key);
                    dc.IsReadOnly = true;
                    dc.Header = kv.Value;
                    GridColumn.Add(dc);
                }
            }
            else
            {
                foreach (var kv in CargoColumns)
                {
                    var dc = new DataGridTextColumn();
                    dc.Binding = new Binding(kv.Key);
                    dc.IsReadOnly = true;
                    dc.Header = kv.Value;
                    GridColumn.Add(dc);
                }
            }

            // This second pass runs over the whole list, including the kept first column. Columns
            // that are not text columns are skipped, because they have no binding path to inspect.
            for (int i = 0; i < GridColumn.Count; i++)
            {
                var dc = GridColumn[i] as DataGridTextColumn;
                if (dc == null)
                {
                    continue;
                }

                var bindingColumnName = (dc.Binding as Binding).Path.Path;

                // Matching is by substring, so any header whose text contains one of these markers
                // gets the format string.
                if (dc.Header.ToString().Contains("DateColumnHeader1")
                    || dc.Header.ToString().Contains("DateColumnHeader2")
                    || dc.Header.ToString().Contains("DateColumnHeader3"))
                {
                    dc.Binding.StringFormat = "DateStringFormat";
                }

                // The column is replaced in place, keeping its index and header. Its cells become
                // a 12 by 12 ellipse whose fill comes from the column value through the converter.
                if (bindingColumnName == "Operation")
                {
                    var fTemplates = new FrameworkElementFactory(typeof(Ellipse));
                    var fillBinding = new Binding(bindingColumnName);
                    fillBinding.Converter = new CD_StringToBrushConverter4();
                    fTemplates.SetBinding(Shape.FillProperty, fillBinding);
                    fTemplates.SetValue(FrameworkElement.WidthProperty, 12.0d);
                    fTemplates.SetValue(FrameworkElement.HeightProperty, 12.0d);
                    fTemplates.SetValue(FrameworkElement.ToolTipProperty, "操作状态");
                    GridColumn[i] = new DataGridTemplateColumn() { Header = dc.Header, CellTemplate = new DataTemplate() { VisualTree = fTemplates } };
                }
                else if (bindingColumnName == "ChgState")
                {
                    // This builds the same ellipse cell as the Operation branch, with the same
                    // converter but a different tooltip.
                    var fTemplate = new FrameworkElementFactory(typeof(Ellipse));
                    var fillBinding = new Binding(bindingColumnName);
                    fillBinding.Converter = new CD_StringToBrushConverter4();
                    fTemplate.SetBinding(Shape.FillProperty, fillBinding);
                    fTemplate.SetValue(FrameworkElement.WidthProperty, 12.0d);
                    fTemplate.SetValue(FrameworkElement.HeightProperty, 12.0d);
                    fTemplate.SetValue(FrameworkElement.ToolTipProperty, "审核状态");
                    GridColumn[i] = new DataGridTemplateColumn() { Header = dc.Header, CellTemplate = new DataTemplate() { VisualTree = fTemplate } };
                }
                else if (bindingColumnName == "CkState")
                {
                    // A plain text cell is built as a template so it can carry a tooltip. The
                    // tooltip wording depends on whether the current declare system type is
                    // ELKPRT.
                    var emTextTem = new FrameworkElementFactory(typeof(TextBlock));
                    emTextTem.SetBinding(TextBlock.TextProperty, new Binding(bindingColumnName));

                    if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.ELKPRT)
                    {
                        emTextTem.SetValue(FrameworkElement.ToolTipProperty, "海关反馈");
                    }
                    else
                    {
                        emTextTem.SetValue(FrameworkElement.ToolTipProperty, "回执（来自海关）");
                    }

                    GridColumn[i] = new DataGridTemplateColumn() { Header = dc.Header, CellTemplate = new DataTemplate() { VisualTree = emTextTem } };
                }
            }
        }

        /// <summary>
        /// 设置可选择页面大小集合。
        /// </summary>
        private void InitializePaging()
        {
            // Paging restarts at page 1, and the default size of 200 is one of the listed choices.
            PageCurrent = 1; //页码设置为1；
            PageSizeList = new List<int>() { 50, 100, 200, 300, 500 };
            PageSize = 200;
        }

        /// <summary>
        /// 右侧功能过滤器点击事件。
        /// </summary>
        /// <param name="sender">触发按钮添加。</param>
        /// <param name="e">路由事件。</param>
        /// <param name="filterItem">列表项对象。</param>
        private void OnFilterItemClick(object sender, EventArgs e, ListBoxItemClickWPF filterItem)
        {
            try
            {
                var clickItem = (Button)sender;

                // The item is removed first, so the checks below see only the remaining filters.
                ListBoxItems.Remove(filterItem);

                if (GetClickedItemText(filterItem).Contains("SortFilterText"))
                {
                    declarationFilter = string.Empty;
                }

                // The Tag tells which kind of filter this button represents. A Tag that matches
                // none of the four names clears both query texts, and a null Tag resets nothing
                // here.
                if (clickItem.Tag != null)
                {
                    if (clickItem.Tag.ToString() == "CKDateFilter")
                    {
                        ListCKDateItemIndex = -1;
                    }
                    else if (clickItem.Tag.ToString() == "TypeFilter")
                    {
                        ListBoxTypeItemIndex = -1;
                    }
                    else if (clickItem.Tag.ToString() == "StateFilter")
                    {
                        ListBoxStateItemIndex = -1;
                    }
                    else if (clickItem.Tag.ToString() == "CheckStateFilter")
                    {
                        ListBoxCheckStateItemIndex = -1;
                    }
                    else
                    {
                        ComboBoxQueryText = "";
                        TextBoxQueryText = "";
                    }
                }

                // Sorting is reset only when isLoaded is false and no remaining filter item
                // satisfies MatchesLookupValue.
                if (!isLoaded && ListBoxItems.Where(MatchesLookupValue).Count() == 0)
                {
                    DeclarationSorting = string.Empty;
                }

                // The empty-filter control is hidden once the last filter item has been removed.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearSelection();
                // The query runs again with only the filters left after the removal.
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                // Any failure, including a sender that is not a Button, is written to the console
                // and not rethrown. Every step after the failing one is skipped.
                Console.WriteLine(ex);
            }
        }
    }
}
