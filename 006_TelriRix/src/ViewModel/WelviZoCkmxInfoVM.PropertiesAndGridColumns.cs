/*
 * Backs a WPF screen that lists customs declaration records in a DataGrid. It exposes bindable
 * properties, builds the grid's columns at run time and sets the paging defaults. The constructor
 * fills the shared fields, adds a selection check-box column, loads lookups, builds the data
 * columns after the check box and then sets up paging. CargoOrProduct decides both which column
 * set is built and which query conditions SetQtbFilterValue offers. The instance registers
 * SetTabIndex with WindowSwitcher so its tab can be switched by name from elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using MiroMex;
using ElraDor.ViewModel;
using Entities.CustomsDeclaration;
using TelriRix.Model;
namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        #region 变量定义
        /// <summary>
        /// 查询报关单的号
        /// </summary>
        public string QueryBgdNo
        {
            get { return pendingFilterText; }
            set
            {
                // Each setter here stores the value in a backing field whose name differs from the
                // property, then raises change notification with the property's literal name, so
                // renaming a property means updating that string too.
                pendingFilterText = value;
                OnPropertyChanged("QueryBgdNo");
            }
        }

        /// <summary>
        /// 是否提示
        /// </summary>
        public bool IsRemind
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsRemind");
            }
        }
        /// <summary>
        /// 统计查询数据显示
        /// </summary>
        public string ShowDataCurrentNum
        {
            get { return statusMessage; }
            set
            {
                statusMessage = value;
                OnPropertyChanged("ShowDataCurrentNum");
            }
        }

        public int ListCKDateItemIndex
        {
            get { return recordCount; }
            set
            {
                recordCount = value;
                OnPropertyChanged("ListCKDateItemIndex");
            }
        }

        public List<string> ListCKDate
        {
            get { return selectedKeys; }
            set { selectedKeys = value; }
        }

        public Visibility InfoDetectVisibility
        {
            get { return waitVisibility; }
            set
            {
                waitVisibility = value;
                OnPropertyChanged("InfoDetectVisibility");
            }
        }

        public Visibility WelviZoCkmxInfoVisibily
        {
            get { return summaryVisibility; }
            set
            {
                summaryVisibility = value;
                OnPropertyChanged("WelviZoCkmxInfoVisibily");
            }
        }
        #endregion
        // 构造函数中的构建命令对象...
        public WelviZoCkmxInfoVM()
        {
            #region Common Initialize

            // The fields are set before any column-building call because BuildGridColumns reads
            // cargoOrProduct and the column collections; starting with Product makes the first
            // build use the customs declaration columns.
            customerDeclarationQuery = new CustomerDeclarationQuery();
            filterActive = true;
            detailVisibility = Visibility.Collapsed;
            exportBsBtnVisibility = Visibility.Collapsed;
            iconPath = "/Images/Query.png";
            emptyFilterVisibility = Visibility.Hidden;
            btnDataConfirmVisibility2 = Visibility.Collapsed;
            aiCustomsDlVisibility = Visibility.Collapsed;
            cargoOrProduct = TelriRix.Model.Inquire.Product;
            customsDeclarationsCollection = new ObservableCollection<CustomsDeclarationForExport>();
            baseGridColumns = new ObservableCollection<DataGridColumn>();
            alternateGridColumns = new ObservableCollection<DataGridColumn>();
            _gridColumn = new ObservableCollection<DataGridColumn>();
            customsDeclarationColumns = new Dictionary<string, string>();
            cargoColumns = new Dictionary<string, string>();
            selectedDc = new Dictionary<string, CustomsDeclarationForExport>();
            listBoxItemA = new ElraDor.WPFControl.ListBoxItemClickWPF("Export2");
            dateFilterItem = new ElraDor.WPFControl.ListBoxItemClickWPF("Query");
            listBoxItemC = new ElraDor.WPFControl.ListBoxItemClickWPF("AuditExamineReport_Click");
            checkStateFilterItem = new ElraDor.WPFControl.ListBoxItemClickWPF("PrintApply");
            currentItem = new ElraDor.WPFControl.ListBoxItemClickWPF("CancelQuery");
            listBoxItemF = new ElraDor.WPFControl.ListBoxItemClickWPF("ShowdeQinCkmx");
            productColumns = new Dictionary<string, string>();
            checkStateColumns = new Dictionary<string, string>();
            listBoxItems = new ObservableCollection<ElraDor.WPFControl.ListBoxItemClickWPF>();
            currentPage = 1;
            pageSizeList = new List<int>();
            comboBoxQueryText = "";
            textBoxQueryText = "";
            listBoxTypeItemIndex = 2;
            listBoxStateItemIndex = 1;
            listBoxCheckStateItemIndex = -1;
            isEnabledCargo = true;
            selectTag = "ID查询";
            selectedKeys = new List<string>();
            waitVisibility = Visibility.Collapsed;
            summaryVisibility = Visibility.Collapsed;
            // 初始化数据网格的列表统一资源字典
            AddCheckBoxColumn();
            // AddCheckBoxColumn has to run before BuildGridColumns, which removes every column
            // except index 0; that keeps the check-box column first and puts the data columns
            // after it.
            LoadEntityLookup();
            BuildGridColumns();
            InitPagingOptions();
            // Area code 1402 collapses whatever is bound to LtTextShow; any other area code leaves
            // it unchanged.
            if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "1402")
            {
                LtTextShow = Visibility.Collapsed;
            }
            // Registers SetTabIndex under this view model's name so a tab can be chosen from
            // outside, and stores this object in instance.
            WindowSwitcher.Add("WelviZoCkmxInfoVM", new ElraDor.Helper.HomeWindowSwitcher.WindowSwitcher(SetTabIndex));
            instance = this;
            #endregion
        }

        public void SetTabIndex(string tabName)
        {
            try
            {
                // The name is assigned only when it differs, so selecting the current tab raises
                // no change. Any exception, including one from a null SelectTag, is logged and
                // swallowed.
                if (this.SelectTag.Equals(tabName) == false)
                {
                    this.SelectTag = tabName;
                }
            }
            catch (System.Exception ex)
            {
                ElraDor.LogTools.LogHelper.Error(ex, "设置QtbInquireVM[子类tabControlIndex]错误信息列表！");
            }
        }

        // 设置QueryCondition集合的一些值..
        public void SetQtbFilterValue()
        {
            try
            {
                // Starts empty, so a CargoOrProduct value that is neither Product nor Cargo yields
                // an empty condition list.
                Dictionary<string, string> dicColumns = new Dictionary<string, string>();
                // Clearing rather than replacing keeps the same collection instance once it
                // exists.
                if (QueryConditions == null)
                    QueryConditions = new ObservableCollection<QueryCondition>();
                else
                    QueryConditions.Clear();
                if (CargoOrProduct == Inquire.Product)
                {
                    dicColumns = customsDeclarationColumns;
                }
                else if (CargoOrProduct == Inquire.Cargo)
                {
                    dicColumns = cargoColumns;
                }
                foreach (var item in dicColumns)
                {
                    // The keys CUSTOMS_DATE, CUSTOMS_CODE and TRADE_CO are never offered as
                    // conditions. Every other key/value pair becomes one QueryCondition, in
                    // dictionary order.
                    if (item.Key.Equals("CUSTOMS_DATE") || item.Key.Equals("CUSTOMS_CODE") || item.Key.Equals("TRADE_CO"))
                        continue;
                    QueryConditions.Add(new QueryCondition() { Key = item.Key, Value = item.Value });
                }
            }
            catch (Exception ex)
            {
                // Errors only go to the console, so QueryConditions may be left partly filled.
                Console.WriteLine(ex);
            }
        }
        private void AddCheckBoxColumn()
        {
            ElraDor.ResourceDic.DataGridColumns.DefinedDataGridCheckBoxColumn checkBoxColumn = new ElraDor.ResourceDic.DataGridColumns.DefinedDataGridCheckBoxColumn();
            // Each row's check box is two-way bound to IsSelected and updates on every change. The
            // header shows this view model's IsAllSelected and runs CheckAll when clicked.
            checkBoxColumn.Binding = new System.Windows.Data.Binding("IsSelected") { Mode = System.Windows.Data.BindingMode.TwoWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true };
            checkBoxColumn.HeaderBinding = new System.Windows.Data.Binding("IsAllSelected") { Source = this };
            checkBoxColumn.HeaderCommand = CheckAll;
            GridColumn.Add(checkBoxColumn);
        }
        /// <summary>
        /// 动态生成DataGrid的Column
        /// </summary>
        private void BuildGridColumns()
        {
            // Columns are removed from the end down to index 1, so indices don't shift during
            // removal and the check-box column at index 0 survives. For example, with 5 columns,
            // indices 4, 3, 2 and 1 go and one column remains.
            for (int i = GridColumn.Count - 1; i > 0; i--)
            {
                GridColumn.RemoveAt(i);
            }

            #region 动态的初始化报关单表的表头
            // Any value other than Product, including Cargo, builds the cargo columns. Each
            // dictionary key becomes the column's binding path and its value becomes the read-only
            // column's header text.
            if (CargoOrProduct == Inquire.Product)
            {
                foreach (var item in CustomsDeclarationColumns)
                {
                    var column = new DataGridTextColumn();
                    column.Header = item.Value;
                    column.Binding = new System.Windows.Data.Binding(item.Key);
                    column.IsReadOnly = true;
                    GridColumn.Add(column);
                }
            }
            else
            {
                foreach (var item in CargoColumns)
                {
                    DataGridTextColumn column = new DataGridTextColumn();
                    column.Header = item.Value;
                    column.Binding = new System.Windows.Data.Binding(item.Key);
                    column.IsReadOnly = true;
                    GridColumn.Add(column);
                }
            }
            #endregion

            //设置日期格式及状态列的颜色
            for (int i = 0; i < GridColumn.Count; i++)
            {
                // Only text columns are adjusted; any other column type gives null here and is
                // skipped.
                var column = GridColumn[i] as DataGridTextColumn;
                if (column == null)
                    continue;
                string bindingPath = (column.Binding as System.Windows.Data.Binding).Path.Path;
                // Headers containing 日期 or 时间 format their values as year-month-day, which drops
                // any time part.
                if (column.Header.ToString().Contains("日期") || column.Header.ToString().Contains("时间"))
                {
                    column.Binding.StringFormat = "yyyy-MM-dd";
                }
                // The status column, found under either binding path, is replaced in place by a
                // template column holding a 12×12 ellipse. The ellipse's fill comes from the
                // converter applied to the same path, so the column keeps its position and header.
                if (bindingPath == "PZRQK.PSDS_OK_LOAD" || bindingPath == "PSDS_OK_LOAD")
                {
                    FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Ellipse));
                    factory.SetBinding(Shape.FillProperty,
                        new System.Windows.Data.Binding(bindingPath) { Converter = new CD_StringToBrushConverter4() });
                    factory.SetValue(FrameworkElement.WidthProperty, 12d);
                    factory.SetValue(FrameworkElement.HeightProperty, 12d);
                    GridColumn[i] = new DataGridTemplateColumn()
                    {
                        Header = column.Header,
                        CellTemplate = new DataTemplate()
                        {
                            VisualTree = factory
                        }
                    };
                }
            }
        }

        private void InitPagingOptions()
        {
            // Paging starts at page 1 with five size choices. The list is assigned before
            // PageSize, and the default of 200 is one of the listed sizes.
            PageCurrent = 1;
            List<int> pageLs = new List<int>();
            pageLs.Add(50);
            pageLs.Add(100);
            pageLs.Add(200);
            pageLs.Add(300);
            pageLs.Add(500);
            PageSizeList = pageLs;
            PageSize = 200;
        }
    }
}
