/*
 * Sets up the customer risk-control grid and builds the where clause used to query it, with both
 * steps steered by MenuTag and RiskControlViewModel.Instence.isWZF. InitialCall adjusts headers,
 * then swaps each text column for a template column whose cells come from a
 * FrameworkElementFactory, adding WZF-specific converters and coloured dots for menus 21 and 23.
 * InputCollection extends the base clause with a ZT condition per menu. In WZF mode for menus 31
 * and 21 it then rebuilds the clause from the filter chips in ListBoxItems and passes the chips it
 * did not handle to AdvancedFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using MahApps.Metro.Controls;
using ElraDor.WPFControl;
using YWLXToStringConverter = ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.YWLXToStringConverter;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel
    {
        protected override void InitialCall()
        {
            base.InitialCall();
            #region 具体模块界面逻辑
            if (this.MenuTag == "19" || this.MenuTag == "20")
            {
                // Menus 19 and 20 relabel the second column, so the collection must hold at least
                // two columns here.
                GridColumnsCollection[1].Header = "客户名称";
            }
            // Passes the runtime entity type name with the menu tag so minimum-length rules are
            // set per entity and menu.
            SetEntityAtributeMinlenth(AsEntity.GetType().Name.ToString(), this.MenuTag);
            #endregion
            #region 填充列表列
            // Iterates by index so each slot can be overwritten with its template column at the
            // end of the loop body.
            for (int i = 0; i < GridColumnsCollection.Count; i++)
            {
                DataGridTextColumn col = GridColumnsCollection[i] as DataGridTextColumn;
                // Columns that are not DataGridTextColumn are left unchanged.
                if (col == null)
                    continue;
                // The template cell reuses the column's own binding path, so it shows the same
                // field as before.
                string bindField = (col.Binding as Binding).Path.Path;
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
                factory.SetBinding(TextBlock.TextProperty, new Binding(bindField));
                // Text colour comes from the row's CheckboxCheck value through
                // StringToBrushConverter, not from the displayed field.
                factory.SetBinding(TextBlock.ForegroundProperty, new Binding("CheckboxCheck") { Converter = new StringToBrushConverter() });
                if (col.Header.ToString().Contains("核注清单最后更新时间从") || col.Header.ToString().Contains("核注清单最后更新时间到"))
                {
                    // Replaces the plain text binding for the two update-time columns so their
                    // dates show as yyyy-MM-dd HH:mm:ss.
                    factory.SetBinding(TextBlock.TextProperty, new Binding(bindField) { StringFormat = "yyyy-MM-dd HH:mm:ss" });
                }
                // Extra formatting applies only in WZF mode on menus 21 and 23.
                if (RiskControlViewModel.Instence.isWZF && (this.MenuTag == "21" || this.MenuTag == "23"))
                {
                    if (col.Header.Equals("会员/类型"))
                    {
                        col.Header = "会员类型";
                    }
                    if (col.Header.Equals("查验审单状态"))
                    {
                        factory.SetBinding(TextBlock.TextProperty, new Binding(bindField) { Converter = new StringToStringConverter3() });
                        factory.SetBinding(TextBlock.ForegroundProperty, new Binding(bindField) { Converter = new StringToBrushConverter3() });
                    }
                    if (bindField == "HYLX" || bindField == "FXDJ" || bindField == "SHZT")
                    {
                        // The TextBlock factory is replaced by a 12×12 Ellipse, so the bindings
                        // set above are dropped and the cell shows only a colour from
                        // StringToBrushConverter4.
                        factory = new FrameworkElementFactory(typeof(Ellipse));
                        factory.SetBinding(Shape.FillProperty, new Binding(bindField) { Converter = new StringToBrushConverter4() });
                        factory.SetValue(FrameworkElement.WidthProperty, 12.0);
                        factory.SetValue(FrameworkElement.HeightProperty, 12.0);
                    }
                    if (bindField == "YWLX")
                    {
                        factory.SetBinding(TextBlock.TextProperty, new Binding(bindField) { Converter = new YWLXToStringConverter() });
                    }
                    if (bindField == "JGCS")
                    {
                        factory.SetBinding(TextBlock.TextProperty, new Binding(bindField) { Converter = new BLJDToStringConverter() });
                    }
                }
                // Only the header and cell template carry over to the new column; no other
                // property of the old text column is copied.
                GridColumnsCollection[i] = new DataGridTemplateColumn() { Header = col.Header, CellTemplate = new DataTemplate() { VisualTree = factory } };
            }
            #endregion
        }
        public override string InputCollection()
        {
            // Query conditions are initialised before the base class builds its clause.
            InitQueryCondition();
            string StrWhere = base.InputCollection();
            // Each menu maps to one ZT value. Tags not listed, such as 31, add no ZT condition.
            switch (this.MenuTag)
            {
                case "19":
                case "20":
                case "24":
                case "25":
                case "28":
                case "29":
                    StrWhere = StrWhere + " and ZT='1'";
                    break;
                case "21":
                case "22":
                    StrWhere = StrWhere + " and ZT='2'";
                    break;
                case "23":
                    StrWhere = StrWhere + " and ZT='3'";
                    break;
                case "26":
                case "27":
                    StrWhere = StrWhere + " and ZT='4'";
                    break;
                case "30":
                    StrWhere = StrWhere + " and ZT='5'";
                    break;
            }
            // Outside WZF mode, or on other menus, the base clause plus its ZT condition is the
            // result.
            if (!RiskControlViewModel.Instence.isWZF)
                return StrWhere;
            if (this.MenuTag != "31" && this.MenuTag != "21")
                return StrWhere;
            StringBuilder sb = new StringBuilder();
            // Because the builder is never empty, every later Length check passes and " and " is
            // always added before a condition.
            sb.Append(" 1=1");
            // All chip texts start here, and each handled chip is removed so AdvancedFilter only
            // receives the rest.
            List<string> showTexts = ListBoxItems.Select(GetItemShowText).ToList();
            if (this.MenuTag == "31")
            {
                foreach (ListBoxItemClickWPF item in ListBoxItems)
                {
                    string text = item.ShowText;
                    if (!text.Contains("状态"))
                        continue;
                    // Splits on the full-width colon. For example, "审核状态：已审核" gives
                    // ["审核状态","已审核"], which appends " and  SHZT='1'".
                    string[] parts = text.Split(new string[] { "：" }, StringSplitOptions.None);
                    if (parts.Length <= 1)
                        continue;
                    if (!parts[0].Contains("审核状态"))
                        continue;
                    if (sb.Length > 0)
                        sb.Append(" and ");
                    showTexts.Remove(item.ShowText);
                    if (parts[1].Contains("已审核"))
                        sb.Append(" SHZT='1'");
                    else if (parts[1].Contains("未审核"))
                        sb.Append(" SHZT='0'");
                }
            }
            else if (this.MenuTag == "21")
            {
                // Menu 21 always limits rows to KHBZ='1' before applying chip filters.
                sb.Append(" and KHBZ='1'");
                foreach (ListBoxItemClickWPF item in ListBoxItems)
                {
                    string text = item.ShowText;
                    string[] parts = text.Split(new string[] { "：" }, StringSplitOptions.None);
                    if (parts.Length <= 1)
                        continue;
                    if (parts[0].Contains("风险等级"))
                    {
                        if (sb.Length > 0)
                            sb.Append(" and ");
                        showTexts.Remove(item.ShowText);
                        // Values are tested in order. "风险等级：中" yields FXDJ='2', and an
                        // unrecognised level becomes 1=1.
                        if (parts[1].Contains("高"))
                            sb.Append(" FXDJ='3'");
                        else if (parts[1].Contains("中"))
                            sb.Append(" FXDJ='2'");
                        else if (parts[1].Contains("低"))
                            sb.Append(" FXDJ='1'");
                        else if (parts[1].Contains("无"))
                            sb.Append(" FXDJ='0'");
                        else
                            sb.Append(" 1=1");
                    }
                    else if (parts[0].Contains("会员类型"))
                    {
                        if (sb.Length > 0)
                            sb.Append(" and ");
                        showTexts.Remove(item.ShowText);
                        if (parts[1].Contains("是"))
                            sb.Append(" SFHY='1'");
                        else if (parts[1].Contains("否"))
                            sb.Append(" SFHY='0'");
                        else if (parts[1].Contains("全部"))
                            sb.Append(" 1=1");
                    }
                }
            }
            // Chips not handled above are turned into conditions using DeclarationColumns.
            string filterWhere = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(showTexts, DeclarationColumns, null, null);
            // A result of one character or fewer is treated as no extra filter.
            if (filterWhere.Length > 1)
                sb.Append(" and " + filterWhere);
            // The rebuilt clause replaces the base clause entirely, including any ZT condition
            // added earlier.
            StrWhere = sb.ToString();
            return StrWhere;
        }
    }
}
