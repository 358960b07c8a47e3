/*
 * Builds and configures a WPF customs-declaration screen: its bindable properties, its constructor
 * defaults, the query-condition list and the data-grid columns. The constructor sets the backing
 * fields, registers the view model, adds a checkbox column first, loads dictionaries, then builds
 * text columns for the current cargo or product mode and fills the page-size choices.
 * BuildDataGridColumns and SetQtbFilterValue both branch on CargoOrProduct, so they rebuild the
 * grid or the filter list for whichever table body is active. Display and lookup text come from
 * GetResourceString by numeric id.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM:ScreenViewModel
    {
        /// <summary>
        /// Every UI and query string of this class comes through this lookup by number (hidden strings).
        /// </summary>
        internal static string GetResourceString(int id)
        {
            // Each call goes through DecryptPayloadText again; this method keeps no cache of its
            // own.
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        #region 属性
        /// <summary>
        /// 查询海关报关状态的报关单号
        /// </summary>
        public string QueryBgdNo
        {
            // Backed by searchKeyword; the other properties below likewise reuse fields whose
            // names differ from theirs.
            get { return searchKeyword; }
            set
            {
                searchKeyword = value;
                PropertyHasChanged(nameof(QueryBgdNo));
            }
        }

        /// <summary>
        /// 也海关系统对接 成功是否提醒
        /// </summary>
        public bool IsRemind
        {
            get { return hasChanges; }
            set
            {
                hasChanges = value;
                // The notified property name comes from the resource lookup rather than nameof, so
                // it must resolve to this property's name for bindings to refresh.
                PropertyHasChanged(GetResourceString(732));
            }
        }

        /// <summary>
        /// 提示报关日期数组脚标
        /// </summary>
        public int ListCKDateItemIndex
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                PropertyHasChanged("ListCKDateItemIndex");
            }
        }

        /// <summary>
        /// 提示报关日期集合
        /// </summary>
        public List<string> ListCKDate
        {
            get { return selectedIdList; }
            // No change notification is raised here, so a bound view picks up a replaced list only
            // when it reads the property again.
            set { selectedIdList = value; }
        }

        /// <summary>
        /// 显示已查询的数据条数
        /// </summary>
        public string ShowDataCurrentNum
        {
            get { return declarationNumberFilter; }
            set
            {
                declarationNumberFilter = value;
                PropertyHasChanged("ShowDataCurrentNum");
            }
        }

        /// <summary>
        /// 查询海关状态数据提醒可见性
        /// </summary>
        public Visibility InfoDetectVisibility
        {
            get { return summaryVisibility; }
            set
            {
                summaryVisibility = value;
                PropertyHasChanged("InfoDetectVisibility");
            }
        }

        /// <summary>
        /// 验核报关数据界面可见性控制
        /// </summary>
        public Visibility YcustomsDeclarationVisibily
        {
            get { return loadingVisibility; }
            set
            {
                loadingVisibility = value;
                PropertyHasChanged("YcustomsDeclarationVisibily");
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// Starts in cargo mode with page 1, the type list index at 2, the state list index at 1
        /// and no selected row (-1).
        /// </summary>
        public YcustomsDeclarationVM()
        {
            customerDeclarationQuery = new CustomerDeclarationQuery();
            isBusy = true;
            detailVisibility = Visibility.Collapsed;
            exportBsBtnVisibility = Visibility.Collapsed;
            iconPath = GetResourceString(792);
            emptyFilterVisibility = Visibility.Hidden;
            dataConfirmButtonVisibility = Visibility.Collapsed;
            aiCustomsDlVisibility = Visibility.Collapsed;
            cargoOrProduct = Inquire.Cargo;
            customsDeclarations = new ObservableCollection<CustomsDeclarationForExport>();
            customsGridColumns = new ObservableCollection<DataGridColumn>();
            productGridColumns = new ObservableCollection<DataGridColumn>();
            _gridColumn = new ObservableCollection<DataGridColumn>();
            customsColumnMap = new Dictionary<string, string>();
            cargoColumnMap = new Dictionary<string, string>();
            selectedDeclarationMap = new Dictionary<string, CustomsDeclarationForExport>();
            filterItem = new ListBoxItemClickWPF(GetResourceString(23986));
            stateItem = new ListBoxItemClickWPF(GetResourceString(916));
            checkStateItem = new ListBoxItemClickWPF(GetResourceString(928));
            cargoListItem = new ListBoxItemClickWPF(GetResourceString(23998));
            bgdNoFilterItem = new ListBoxItemClickWPF(GetResourceString(958));
            documentListItem = new ListBoxItemClickWPF(GetResourceString(940));
            typeLookup = new Dictionary<string, string>();
            stateLookup = new Dictionary<string, string>();
            listBoxItemList = new ObservableCollection<ListBoxItemClickWPF>();
            currentPageIndex = 1;
            pageSizeOptions = new List<int>();
            comboBoxQueryValue = "";
            textBoxQueryValue = "";
            listBoxTypeIndex = 2;
            listBoxStateIndex = 1;
            selectedRowIndex = -1;
            cargoEnabled = true;
            selectTagValue = GetResourceString(24010);
            selectedIdList = new List<string>();
            summaryVisibility = Visibility.Collapsed;
            loadingVisibility = Visibility.Collapsed;
            // The call order matters: the checkbox column must be at index 0 before
            // BuildDataGridColumns runs, because that method keeps index 0 and removes everything
            // after it.
            RegisterViewModel(this);
            AddCheckBoxColumn();
            LoadEntityDictionaries();
            // Because cargoOrProduct was set to Cargo above, the first build uses CargoColumns.
            BuildDataGridColumns();
            InitPageSizeList();
            // Only for this exact area code is LtTextShow collapsed; any other code leaves it at
            // its existing value.
            if (GlobalSystemParam.TheAreaCode == "8073")
            {
                LtTextShow = Visibility.Collapsed;
            }
            // Registers SetTabIndex as the callback through which the window switcher changes this
            // screen's tab.
            AddWindowSwitcherEntry(GetWindowSwitcher(), "", new HomeWindowSwitcher.WindowSwitcher(SetTabIndex));
            // The static instance is assigned last, so it refers to this object only after every
            // initialization step above has run.
            instance = this;
        }

        /// <summary>
        /// 设置选项卡的索引
        /// </summary>
        /// <param name="tabName"></param>
        public void SetTabIndex(string tabName)
        {
            try
            {
                // Assigns only when the tab differs, so selecting the current tab again does not
                // re-run the SelectTag setter; if SelectTag is null, Equals throws and the catch
                // below logs it.
                if (!SelectTag.Equals(tabName))
                    SelectTag = tabName;
            }
            catch (Exception ex)
            {
                GlobalSetting.AddLogMessage("切换各选项卡进行检索", ex);
            }
        }
        #endregion

     
       
        #region 集合设置

        /// <summary>
        /// 查询条件的集合
        /// </summary>
        public void SetQtbFilterValue()
        {
            try
            {
                Dictionary<string, string> QtbIdAndCaptionDictionary = new Dictionary<string, string>();

                // The existing collection is cleared instead of replaced, so any view bound to it
                // keeps the same instance.
                if (null==QueryConditions)
                {
                    QueryConditions = new ObservableCollection<QueryCondition>();
                }
                else
                {
                    QueryConditions.Clear();
                }
                // Product uses customsColumnMap and Cargo uses cargoColumnMap; any other value
                // leaves the empty dictionary, which yields no conditions.
                if (CargoOrProduct == Inquire.Product)
                {
                    QtbIdAndCaptionDictionary = customsColumnMap;
                }
                else if (CargoOrProduct == Inquire.Cargo)
                {
                    QtbIdAndCaptionDictionary = cargoColumnMap;
                }
                // The loop reads the chosen map itself, not a copy, and adds one condition per
                // entry, in the map's enumeration order.
                foreach (KeyValuePair<string, string> n in QtbIdAndCaptionDictionary)
                {
                    switch (n.Key)
                    {
                        // These three keys are never offered as query conditions, although they
                        // stay in the map.
                        case "ENTRYNO":
                        case "BGDNO":
                        case "GROUPSCODE":
                            continue;
                    }

                    QueryCondition vieSub = new QueryCondition();
                    vieSub.Key = n.Key;
                    vieSub.Value = n.Value;
                    QueryConditions.Add(vieSub);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so QueryConditions may be left partly
                // filled.
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 列表
        private void AddCheckBoxColumn()
        {
            #region QueryRules
            DefinedDataGridCheckBoxColumn cb = new DefinedDataGridCheckBoxColumn();
            // Two-way binding with PropertyChanged updates writes each tick straight to the row's
            // ISCHECKED value.
            cb.Binding = new Binding("ISCHECKED") {Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true}; //第一列是checkbox
            // The header checkbox binds to this view model's IsAllChecked, and clicking it runs
            // CheckAll.
            cb.HeaderBinding = new Binding("IsAllChecked") {Source = this};
            cb.HeaderCommand = CheckAll;
            GridColumn.Add(cb);
            #endregion
        }

        private void BuildDataGridColumns()
        {
            // Walks backwards down to index 1, so index 0 (the checkbox column) survives; with six
            // columns, indexes 5 to 1 are removed and one remains.
            for (int i = GridColumn.Count - 1; i > 0; i--)
            {
                GridColumn.RemoveAt(i);
            }

            DataGridTextColumn textColumn = default(DataGridTextColumn);
            // Each dictionary key becomes the binding path and each value becomes the header,
            // giving read-only text columns in dictionary order.
            if (CargoOrProduct == Inquire.Product)
            {
                #region 商品表体
                foreach (KeyValuePair<string,string> cheduleColomnsDic in CustomsDeclarationColumns)
                {
                    textColumn = new DataGridTextColumn();
                    textColumn.Binding = new Binding(cheduleColomnsDic.Key);
                    textColumn.Header = cheduleColomnsDic.Value;
                    textColumn.IsReadOnly = true;
                    GridColumn.Add(textColumn);
                }
                #endregion
            }
            else
            {
                #region 货物表体
                foreach (KeyValuePair<string, string> cheduleColomnsDic in CargoColumns)
                {
                    textColumn = new DataGridTextColumn();
                    textColumn.Binding = new Binding(cheduleColomnsDic.Key);
                    textColumn.Header = cheduleColomnsDic.Value;
                    textColumn.IsReadOnly = true;
                    GridColumn.Add(textColumn);
                }
                #endregion
            }

            #region 设置列格式
            // A second pass over every column, including the checkbox column, which is skipped
            // when it is not a DataGridTextColumn.
            for (int j = 0; j < GridColumn.Count; j++)
            {
                textColumn = GridColumn[j] as DataGridTextColumn;
                if (textColumn == null)
                    continue;
                string path = (textColumn.Binding as Binding).Path.Path;
                string header = textColumn.Header.ToString();
                // Headers containing either resource text get a shared string format on their
                // binding.
                if (header.Contains(GetResourceString(2082)) || header.Contains(GetResourceString(24112)))
                {
                    textColumn.Binding.StringFormat = GetResourceString(2058);
                }
                // Columns bound to either of these two paths are turned into a 12 by 12 ellipse
                // whose fill comes from the path's value through CD_StringToBrushConverter4.
                if (path == GetResourceString(24124) || path == GetResourceString(24136))
                {
                    FrameworkElementFactory feftw = new FrameworkElementFactory(typeof(Ellipse));
                    feftw.SetBinding(Shape.FillProperty, new Binding(path) { Converter = new CD_StringToBrushConverter4() });
                    feftw.SetValue(FrameworkElement.WidthProperty, 12.0);
                    feftw.SetValue(FrameworkElement.HeightProperty, 12.0);
                    DataTemplate dt = new DataTemplate();
                    dt.VisualTree = feftw;
                    DataGridTemplateColumn obj = new DataGridTemplateColumn() {Header = textColumn.Header,CellTemplate=dt };

                    // Replacing the column in place keeps the count unchanged, so index j remains
                    // valid for the rest of the loop.
                    GridColumn[j] = obj;
                }
            }
            #endregion
        }

        private void InitPageSizeList()
        {
            // Resets paging to the first page whenever the size list is rebuilt.
            PageCurrent = 1;
            IList<int> pageSizes = new List<int>();
            pageSizes.Add(50);
            pageSizes.Add(100);
            pageSizes.Add(200);
            pageSizes.Add(300);
            pageSizes.Add(500);
            // The list is set before PageSize, so the default of 200 is already one of the five
            // options when it is assigned.
            PageSizeList = pageSizes;
            PageSize = 200;
        }
        #endregion
    }
}
