/*
 * Sets up the view model for the export customs-declaration screen. The constructor creates empty
 * collections and default state, sends every filter chip's remove event to one shared handler,
 * adds two default chips, builds the grid columns and sets up paging. The grid keeps a checkbox
 * template column at index 0, followed by read-only text columns that are rebuilt from the column
 * configuration. Removing a chip resets the selection index that matches the clicked button's tag,
 * refreshes the empty-filter visibility, clears the selection and runs the query again.
 */
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using MiroMex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 出口报关单视图
    /// </summary>
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        #region 构造函数
        public ExportBrokerCertificationViewModel()
        {
            customerDeclarationQuery = new CustomerDeclarationQuery();
            exportBcVisibility = Visibility.Collapsed;
            emptyFilterVisibility = Visibility.Hidden;
            filterVisibility = Visibility.Hidden;
            customsDeclarations = new ObservableCollection<kjdl_info>();
            _gridColumn = new ObservableCollection<DataGridColumn>();
            columnMap = new Dictionary<string, string>();
            declarationsByNumber = new Dictionary<string, kjdl_info>();
            ShipmentStatusItem = new ListBoxItemClickWPF((string)GetLocalizedText(23986));
            PendingStatusItem = new ListBoxItemClickWPF((string)GetLocalizedText(916));
            ClearedStatusItem = new ListBoxItemClickWPF((string)GetLocalizedText(38326));
            RejectedStatusItem = new ListBoxItemClickWPF((string)GetLocalizedText(928));
            ExpiredStatusItem = new ListBoxItemClickWPF((string)GetLocalizedText(23998));
            DeclarationNoItem = new ListBoxItemClickWPF((string)GetLocalizedText(38338));
            QueryTextItem = new ListBoxItemClickWPF((string)GetLocalizedText(940));
            queryLabels = new Dictionary<string, string>();
            checkLabels = new Dictionary<string, string>();
            listBoxItemCollection = new ObservableCollection<ListBoxItemClickWPF>();
            currentPageIndex = 1;
            pageSizeOptions = new List<int>();
            textBoxQueryText = "";
            listBoxSbStateItemIndex = -1;
            listBoxQrStateItemIndex = -1;
            defaultCheckState = 2;
            listCkDate = new List<string>();
            dateSelection = -1;
            comboBoxQueryText = "";
            QueryNumber = "";

            // The state list box is made visible only when the declare system type equals its enum
            // default. There is no else branch, so otherwise the property keeps its current value.
            if (GlobalSystemParam.CurrentSBVersionType == default(CommonEnum.DeclareSystemType))
            {
                QrZtListBoxVisibility = Visibility.Visible;
            }
            // 查询条件移除事件
            ShipmentStatusItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            PendingStatusItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            ClearedStatusItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            RejectedStatusItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            DeclarationNoItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            QueryTextItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            ExpiredStatusItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveClick);
            InitializeCheckDates();
            // 默认查询条件
            SetShowText(PendingStatusItem, GetLocalizedText(37248));
            // The Contains check keeps the same chip from being added twice if the collection
            // already holds it.
            if (!ListBoxItems.Contains(PendingStatusItem))
            {
                ListBoxItems.Add(PendingStatusItem);
            }
            SetShowText(ClearedStatusItem, GetLocalizedText(38352));
            // Index 1 of the clearance-state list is selected together with adding this chip.
            ListBoxQRStateItemIndex = 1;
            if (!ListBoxItems.Contains(ClearedStatusItem))
            {
                ListBoxItems.Add(ClearedStatusItem);
            }
            // Two chips have just been added, so Any() is true and the clear-filter control starts
            // visible.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            // 初始化列
            BuildGridColumns();
            LoadCustomsDeclarationColumns();
            BuildTextColumns();
            // 页大小
            InitPaging();
            // When the area code equals this localized text, LtTextShow is collapsed.
            if (GlobalSystemParam.TheAreaCode == (string)GetLocalizedText(24022))
            {
                LtTextShow = Visibility.Collapsed;
            }
        }
        #endregion
        #region 工具方法
        /// <summary>
        /// 初始化gridColumn列。
        /// </summary>
        private void BuildGridColumns()
        {
            // The cell template XAML is built by joining five localized fragments and passing them
            // to XamlReader.Parse. If the joined text is not valid XAML, the parse throws out of
            // the constructor.
            StringBuilder templateBuilder = new StringBuilder();
            templateBuilder.Append(GetLocalizedText(1412));
            templateBuilder.Append(GetLocalizedText(1444));
            templateBuilder.Append(GetLocalizedText(1580));
            templateBuilder.Append(GetLocalizedText(1696));
            templateBuilder.Append(GetLocalizedText(1992));
            DataTemplate cellTemplate = (DataTemplate)XamlReader.Parse(templateBuilder.ToString());
            CheckBox headerCheckBox = new CheckBox();
            // The DataContext is set to this view model so the Command and IsChecked bindings
            // resolve against it and not against a row item. Both binding paths come from
            // localized text.
            headerCheckBox.DataContext = this;
            headerCheckBox.SetBinding(ButtonBase.CommandProperty, new Binding((string)GetLocalizedText(2026)));
            headerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding((string)GetLocalizedText(376)));
            DataGridTemplateColumn checkColumn = new DataGridTemplateColumn();
            checkColumn.Header = headerCheckBox;
            checkColumn.CellTemplate = cellTemplate;
            GridColumn.Add(checkColumn);
        }
        /// <summary>
        /// 按列配置生成只读文本列
        /// </summary>
        private void BuildTextColumns()
        {
            // The loop stops before index 0, so the checkbox column survives. For example, with 5
            // columns it removes indices 4, 3, 2 and 1. Because of this, calling the method again
            // does not duplicate the text columns.
            for (int index = GridColumn.Count - 1; index > 0; index--)
            {
                GridColumn.RemoveAt(index);
            }
            foreach (KeyValuePair<string, string> pair in CustomsDeclarationColumns)
            {
                DataGridTextColumn textColumn = new DataGridTextColumn();
                // Each configuration entry's Value becomes the header and its Key becomes the
                // binding path.
                textColumn.Header = pair.Value;
                textColumn.Binding = new Binding(pair.Key);
                textColumn.IsReadOnly = true;
                DataGridColumn column = textColumn;
                string header = column.Header.ToString();
                // For the two headers that match these texts, a localized format string is set on
                // the clipboard binding, so the format applies to values copied from those
                // columns.
                if (header == (string)GetLocalizedText(24112) || header == (string)GetLocalizedText(2082))
                {
                    column.ClipboardContentBinding.StringFormat = (string)GetLocalizedText(2058);
                }
                GridColumn.Add(column);
            }
        }
        #endregion
        #region page
        /// <summary>
        /// 配置每页数量
        /// </summary>
        private void InitPaging()
        {
            // Paging restarts at page 1. The default size of 200 is one of the five listed
            // options.
            PageCurrent = 1;
            IList<int> pageSizes = new List<int>();
            pageSizes.Add(50);
            pageSizes.Add(100);
            pageSizes.Add(200);
            pageSizes.Add(300);
            pageSizes.Add(500);
            PageSizeList = pageSizes;
            PageSize = 200;
        }
        #endregion
        /// <summary>
        /// 查询条件移除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="listBoxItemClickWPF"></param>
        private void OnRemoveClick(object sender, EventArgs e, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // This is a direct cast, so a sender that is not a Button throws before Remove
                // runs. The exception is caught and logged, the chip stays and no query runs.
                var button = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                // If the Tag is null, the chip is still removed but no selection index is reset.
                if (button.Tag != null)
                {
                    string tag = button.Tag.ToString();
                    // Tags are compared with the same localized texts used as chip captions in the
                    // constructor. For example, a tag equal to the shipment chip's text clears
                    // ListCKDateItemIndex.
                    if (tag == (string)GetLocalizedText(23986))
                    {
                        ListCKDateItemIndex = -1;
                    }
                    else if (tag == (string)GetLocalizedText(916))
                    {
                        ListBoxTypeItemIndex = -1;
                    }
                    else if (tag == (string)GetLocalizedText(38326))
                    {
                        ListBoxQRStateItemIndex = -1;
                    }
                    else if (tag == (string)GetLocalizedText(928))
                    {
                        ListBoxSBStateItemIndex = -1;
                    }
                    else if (tag == (string)GetLocalizedText(23998))
                    {
                        ListBoxCheckStateItemIndex = -1;
                    }
                    else
                    {
                        // Any other tag, such as the declaration-number or query-text chip, clears
                        // both query text fields.
                        ComboBoxQueryText = "";
                        TextBoxQueryText = "";
                    }
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // After the reset, the row selection is cleared and the query runs again so the
                // grid reflects only the remaining filters.
                ClearSelection();
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                // Exceptions are logged to the console and not rethrown, so any steps after the
                // failing one are skipped.
                LogToConsole(ex);
            }
        }
    }
}
