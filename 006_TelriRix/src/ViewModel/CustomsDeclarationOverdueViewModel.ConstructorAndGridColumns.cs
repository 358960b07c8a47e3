/*
 * Sets up a customs-declaration overdue view: the constructor prepares state, filter chips and the
 * data-grid columns, then starts a filter pass in the background. Grid construction runs in a
 * fixed order: BuildSelectionColumn puts a checkbox column at index 0, and RebuildCargoColumns
 * drops every column after it and adds one per CargoColumns entry. SetQtbFilterValue fills
 * QueryConditions from cargoColumnMap, leaving out keys named in three localized exclusion lists.
 * InitPaging sets the page-size choices and the starting page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using ElraDor.ViewModel;
using System.Windows;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System.Windows.Data;
using MiroMex;
using ElraDor.WPFControl;
using ElraDor.Helper;
using System.Threading.Tasks;
using System.Windows.Controls;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 超期报关预警
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomsDeclarationOverdueViewModel()
        {
            // On the MT declare system the matching-document area is hidden and the Wuxx area
            // shown; otherwise only the Wuxx area is hidden, and MatchingDocumentVisibily keeps
            // its current value.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.MT)
            {
                MatchingDocumentVisibily = Visibility.Collapsed;
                WuxxBAVisibily = Visibility.Visible;
            }
            else
            {
                WuxxBAVisibily = Visibility.Collapsed;
            }
            dataVisibility = Visibility.Hidden;
            customerDeclarationQuery = new CustomerDeclarationQuery();
            iconPath = (string)GetLocalizedText(792);
            comboBoxQueryText = "";
            sortExpression = "";
            isEnabledCargo = true;
            btnDataConfirmVisibilityValue = Visibility.Collapsed;
            //预加载第一个界面
            cargoOrProductValue = Inquire.Cargo;
            customsDeclarationsCollection = new ObservableCollection<CustomsDeclarationForExport>();

            selectedCustomsDeclarations = new Dictionary<string, CustomsDeclarationForWuxx>();
            cargoFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(24112));
            allFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(30760));
            stateFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(928));
            resetFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(30772));
            allFilterItem2 = new ListBoxItemClickWPF((string)GetLocalizedText(958));
            exportFilterItem = new ListBoxItemClickWPF((string)GetLocalizedText(940));
            cargoColumnMap = new Dictionary<string, string>();
            exportDeclarationMap = new Dictionary<string, CustomsDeclarationForExport>();
            headerLabels = new Dictionary<string, string>();
            filterLabels = new Dictionary<string, string>();
            itemBuffer = new ObservableCollection<ListBoxItemClickWPF>();
            currentPage = 1;
            pageSizeChoices = new List<int>();
            lastSelectedIndex = -1;
            listBoxSbStateItemIndex = -1;

            staticColumns = new ObservableCollection<DataGridColumn>();
            _gridColumn = new ObservableCollection<DataGridColumn>();
            dynamicColumns = new ObservableCollection<DataGridColumn>();

            // Every filter chip, including the reset and export items, sends its remove click to
            // the same OnListBoxItemClick handler.
            SubscribeRemoveClick(cargoFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SubscribeRemoveClick(stateFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SubscribeRemoveClick(resetFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SubscribeRemoveClick(allFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SubscribeRemoveClick(exportFilterItem, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SubscribeRemoveClick(allFilterItem2, new ListBoxItemClickWPF.RemoveClickHandle(OnListBoxItemClick));
            SetShowText(allFilterItem, GetLocalizedText(30784));

            // The Contains check keeps a second "all" chip from being added when ListBoxItems
            // already holds this item.
            if (!ListBoxItems.Contains(allFilterItem))
            {
                ListBoxItems.Add(allFilterItem);
            }
            // Because allFilterItem was just added, ListBoxItems is non-empty at this point, so
            // this normally gives Visible.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            // The column collections and CargoColumns must exist before these calls: the selection
            // column has to be added first, because RebuildCargoColumns keeps index 0 and rebuilds
            // everything after it.
            BuildSelectionColumn();
            BuildFilterValues();
            RebuildCargoColumns();
            InitPaging();

            // ApplyQtbFilter runs on a thread-pool task, so the constructor returns without
            // waiting for it.
            Task.Factory.StartNew(new Action(ApplyQtbFilter));
            if (GlobalSystemParam.TheAreaCode == "23")
            {
                LtTextShow = Visibility.Collapsed;
            }
            // Registers SetRefreshAction with the window switcher under a localized key, so the
            // switcher can trigger a refresh of this view.
            WindowSwitcher.Add((string)GetLocalizedText(30806),
                new ElraDor.Helper.HomeWindowSwitcher.WindowSwitcherObj(SetRefreshAction));
        }

        #endregion

        #region 方法



        /// <summary>
        /// 设置查询条件集合
        /// </summary>
        public void SetQtbFilterValue()
        {
            // Any exception is written to the console and swallowed, so QueryConditions may stay
            // partly filled.
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();

                //清空查询条件集合
                if (QueryConditions == null)
                    //第一次初始化
                    QueryConditions = new ObservableCollection<QueryCondition>();
                else
                    CommonUtil.ClearObs(this.QueryConditions);
                dic = cargoColumnMap;
                foreach (KeyValuePair<string, string> pair in dic)
                {
                    string separator = (string)GetLocalizedText(1048);
                    // Putting the separator on both sides of the key makes the Contains tests
                    // below match a whole list entry, not just part of a longer key.
                    string wrappedKey = string.Concat(separator, pair.Key, separator);
                    //跳过不作为查询条件的字段
                    if (((string)GetLocalizedText(984)).Contains(wrappedKey)) continue;
                    if (((string)GetLocalizedText(1054)).Contains(wrappedKey)) continue;
                    if (((string)GetLocalizedText(1224)).Contains(wrappedKey)) continue;
                    this.QueryConditions.Add(new QueryCondition()
                    {
                        Key = pair.Key,
                        Value = pair.Value
                    });
                }
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee);
            }
        }

        /// <summary>
        /// 添加列
        /// </summary>
        private void BuildSelectionColumn()
        {
            DataGridTemplateColumn ckColumn = new DataGridTemplateColumn();
            DataTemplate ckst = new DataTemplate();
            StringBuilder sb = new StringBuilder();
            sb.Append(GetLocalizedText(1412));
            sb.Append(GetLocalizedText(1444));
            sb.Append(GetLocalizedText(1580));
            sb.Append(GetLocalizedText(1696));
            sb.Append(GetLocalizedText(1992));
            // The cell template is parsed at run time from XAML that is joined from five localized
            // fragments, so all five together must form one valid DataTemplate.
            ckst = (DataTemplate)System.Windows.Markup.XamlReader.Parse(sb.ToString());
            ckColumn.CellTemplate = ckst;
            // The header checkbox binds to this view model, so ticking it sets IsSelectedAll and
            // runs BatchUpdateCommand.
            CheckBox hedder = new CheckBox();
            hedder.DataContext = this;
            hedder.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelectedAll"));
            hedder.SetBinding(CheckBox.CommandProperty, new Binding("BatchUpdateCommand"));
            ckColumn.Header = hedder;
            GridColumn.Add(ckColumn);
        }

        /// <summary>
        /// 重建货物列
        /// </summary>
        private void RebuildCargoColumns()
        {
            int i;
            // The loop stops at i > 0, which leaves column 0 (the selection column) in place. For
            // example, with four columns it removes indexes 3, 2 and 1.
            for (i = GridColumn.Count - 1; i > 0; i--)
            {
                GridColumn.RemoveAt(i);
            }
            DataGridTextColumn column = null;
            foreach (var item in CargoColumns)
            {
                // Entries whose header equals this localized text get a template column with
                // colored text instead of a plain text column.
                if (item.Value == (string)GetLocalizedText(30772))
                {
                    GridColumn.Add(CreateCargoColumn(item.Key, item.Value));
                    continue;
                }
                column = new DataGridTextColumn();
                column.Header = item.Value;
                column.Binding = new Binding(item.Key);
                column.IsReadOnly = true;
                DataGridColumn column2 = column;
                // For the two matching headers a string format is applied through
                // ClipboardContentBinding. When no separate clipboard binding is set, WPF returns
                // the column's own Binding here, so the format lands on that binding object.
                if (column2.Header.ToString() == (string)GetLocalizedText(2082)
                    || column2.Header.ToString() == (string)GetLocalizedText(24112))
                {
                    column2.ClipboardContentBinding.StringFormat = (string)GetLocalizedText(2058);
                }
                GridColumn.Add(column2);
            }
        }
        /// <summary>
        /// 获取指定的Column（Template）
        /// </summary>
        /// <param name="key">column字段</param>
        /// <param name="value">column头部说明</param>
        /// <returns></returns>
        private DataGridColumn CreateCargoColumn(string key, string value)
        {
            DataTemplate dataTemplates = new DataTemplate();
            // The TextBlock's text and foreground both bind to the same field;
            // CD_StringToColorConverter turns the field's value into the brush.
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock), "myText");
            factory.SetBinding(TextBlock.TextProperty, new Binding(key));
            factory.SetBinding(TextBlock.ForegroundProperty, new Binding(key) { Converter = new CD_StringToColorConverter() });
            dataTemplates.VisualTree = factory;
            // The template is sealed after its visual tree is assigned, which makes it read-only
            // before it is used as the cell template.
            dataTemplates.Seal();
            dataTemplates.LoadContent();
            DataGridTemplateColumn text = new DataGridTemplateColumn();
            text.Header = value;
            text.CellTemplate = dataTemplates;
            return text;
        }

        /// <summary>
        /// 每页条数
        /// </summary>
        private void InitPaging()
        {
            IList<int> pageSizeList = new List<int>();
            // There are five page sizes, from 50 to 500 rows.
            pageSizeList.Add(50);
            pageSizeList.Add(100);
            pageSizeList.Add(200);
            pageSizeList.Add(300);
            pageSizeList.Add(500);
            PageCurrent = 1;
            // The default of 200 is one of the listed choices, and paging starts on page 1.
            PageSize = 200;
            PageSizeList = pageSizeList;
        }
        #endregion
    }
}
