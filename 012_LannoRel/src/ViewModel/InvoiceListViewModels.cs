// Written for the build: the invoice hub's list tabs (VAT invoices, consumption-tax invoices,
// import tax bills) and the guidance tab's customer and commodity lists, which the hub and
// GuidanceOfInvoiceViewModel name but the repository lacks. Each list pages its table through
// InvoiceDataLogic, filtered by the condition items the advanced filter adds, and keeps the
// ticked rows by key; only the members the callers use are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities;
using Entities.InvoiceEntities;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Generic paging list of table rows of type T: LoadData reads one page into InvoiceCollection
    /// through InvoiceDataLogic, filtered by a where-clause built from the filter chips and the
    /// used columns, while ticked rows are kept in SelectedDC under the key function's value.
    /// </summary>
    public class InvoiceListViewModel<T> : ObservableObject where T : new()
    {
        private readonly InvoiceDataLogic _dataLogic = new InvoiceDataLogic();
        /// <summary>
        /// Entity name whose column configuration ColumnsCollection reads; it can differ from
        /// tabName, which is the table the page query reads.
        /// </summary>
        private readonly string _entityName;
        /// <summary>
        /// Key for SelectedDC; a row with the same key replaces the earlier one, and a null key
        /// would be rejected by Dictionary.
        /// </summary>
        private readonly Func<T, string> _key;
        private Dictionary<string, string> _columnsCollection;
        /// <summary>
        /// Starts Hidden; ItemDateOnRemoveClick shows it while any filter chip remains.
        /// </summary>
        private Visibility _isLockingConditionVisibility = Visibility.Hidden;

        public InvoiceListViewModel(string tabName, string entityName, Func<T, string> key)
        {
            this.tabName = tabName;
            _entityName = entityName;
            _key = key;
        }

        /// <summary>
        /// Table name passed to the page query in LoadData.
        /// </summary>
        public string tabName { get; private set; }

        public ObservableCollection<T> InvoiceCollection { get; } = new ObservableCollection<T>();

        /// <summary>
        /// LoadData never clears this, so rows ticked on page 1 stay ticked after moving to page 2.
        /// </summary>
        public Dictionary<string, T> SelectedDC { get; set; } = new Dictionary<string, T>();

        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems { get; } = new ObservableCollection<ListBoxItemClickWPF>();

        /// <summary>
        /// One-based page number sent to the page query.
        /// </summary>
        public int PageIndex { get; set; } = 1;

        public int PageSize { get; set; } = 100;

        /// <summary>
        /// Total matching records reported by the last query, not the size of the current page; the
        /// setter is private, so LoadData raises its change itself.
        /// </summary>
        public int RecordCount { get; private set; }

        /// <summary>
        /// 1 after a read-in or import changed the table
        /// </summary>
        public int NewOrUpdate { get; set; }

        public Visibility IsLockingConditionVisibility
        {
            get { return _isLockingConditionVisibility; }
            set { _isLockingConditionVisibility = value; RaisePropertyChanged("IsLockingConditionVisibility"); }
        }

        /// <summary>
        /// column code to column name of the used columns
        /// </summary>
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                // Built on first read and then cached for the instance's life, so column settings
                // changed afterwards are not seen by this list.
                if (_columnsCollection == null)
                {
                    _columnsCollection = new Dictionary<string, string>();
                    Dictionary<string, Dictionary<string, string>> all = new InvoiceBizLogic().LoadEntitiesDictionary(_entityName, "column_name");
                    if (all != null)
                    {
                        // Only rows whose isused value is exactly "True" count; a row without that
                        // key, or holding "true", leaves its column out.
                        foreach (Dictionary<string, string> row in all.Values.Where(b => b.ContainsKey("isused") && b["isused"].Equals("True")))
                        {
                            // Indexer assignment, so a repeated column code keeps the last name
                            // instead of throwing.
                            _columnsCollection[row["column_code"]] = row["column_name"];
                        }
                    }
                }
                return _columnsCollection;
            }
        }

        /// <summary>
        /// the Chinese column names the import maps to the table's columns
        /// </summary>
        public Dictionary<string, string> _cnColumns
        {
            // Rebuilt on every read from the cached map, turning name → code.
            get { return ColumnsCollection.ToDictionary(c => c.Value, c => c.Key); }
        }

        public void LoadList()
        {
            // Example: on page 5 an import sets NewOrUpdate to 1; the next LoadList goes to page 1
            // and resets the flag, so later calls keep the current page.
            if (NewOrUpdate == 1)
            {
                PageIndex = 1;
                NewOrUpdate = 0;
            }
            LoadData();
        }

        public void LoadData()
        {
            int count;
            // The filter comes from InputCollection; count receives the total across all pages,
            // not just this page.
            IList<T> rows = _dataLogic.GetBgdDataOnConditionGroupby<T>(tabName, InputCollection(), "", PageSize, PageIndex, out count, null);
            RecordCount = count;
            // Cleared and refilled in place, so bindings to the same collection instance keep
            // working.
            InvoiceCollection.Clear();
            foreach (T row in rows)
            {
                InvoiceCollection.Add(row);
            }
            // Raised after the rows are in place, so a pager bound to RecordCount sees the new
            // total.
            RaisePropertyChanged("RecordCount");
        }

        /// <summary>
        /// Reloads the current page and keeps PageIndex, unlike QueryByCondition.
        /// </summary>
        public void QueryData()
        {
            LoadData();
        }

        public void QueryByCondition()
        {
            // A new filter can leave the old page number past the last page, so the query restarts
            // at page 1.
            PageIndex = 1;
            LoadData();
        }

        /// <summary>
        /// the where-clause made from the filter items' texts
        /// </summary>
        public string InputCollection()
        {
            // Each chip's ShowText is one condition; the cast needs ShowText to hold a string.
            List<string> showTexts = ListBoxItems.Select(b => (string)b.ShowText).ToList();
            // The helper's remaining inputs are passed empty.
            return ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(showTexts, ColumnsCollection, new string[0], new Dictionary<string, string>());
        }

        /// <summary>After a row was added or changed in its dialog: the page is read again.</summary>
        public void RefreshCollection(object dataEntity, string keyValue)
        {
            // Both arguments are ignored; going through LoadList means a pending NewOrUpdate still
            // returns the list to page 1.
            LoadList();
        }

        public void ActiveConditionalCommand()
        {
            RaisePropertyChanged("ListBoxItems");
        }

        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            ListBoxItems.Remove(listBoxItemClickWPF);
            // The lock indicator shows while any chip remains and hides when the last one is
            // removed.
            IsLockingConditionVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            // Ticks are cleared because the narrower filter may drop ticked rows from the list.
            ClearSelectedDC();
            QueryByCondition();
        }

        /// <summary>the grid's page changed: the page is read again</summary>
        public System.Windows.Input.ICommand PageCurrentChanged
        {
            // A new command on each read; it calls LoadData with whatever PageIndex the pager has
            // set.
            get { return new RelayCommand(LoadData); }
        }

        /// <summary>a row's tick box changed (the grid's SourceUpdated): the row joins or leaves the ticked rows</summary>
        public RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(p =>
                {
                    var args = p.EventArgs as System.Windows.Data.DataTransferEventArgs;
                    var box = args == null ? null : args.TargetObject as System.Windows.Controls.CheckBox;
                    // Only tick boxes bound to a row of T count; other targets raising
                    // SourceUpdated are ignored.
                    if (box != null && box.DataContext is T)
                    {
                        // A null (indeterminate) IsChecked counts as unticked.
                        Select((T)box.DataContext, box.IsChecked == true);
                    }
                });
            }
        }

        public void Select(T row, bool selected)
        {
            string key = _key(row);
            if (selected)
            {
                // Assigning by key overwrites an earlier tick of the same row instead of throwing.
                SelectedDC[key] = row;
            }
            else
            {
                // Removing a key that is not present does nothing.
                SelectedDC.Remove(key);
            }
        }

        /// <summary>
        /// Virtual, so a derived list can clear more; ClearSelected and ClearCheckBox both route
        /// through here and pick up any override.
        /// </summary>
        public virtual void ClearSelectedDC()
        {
            SelectedDC.Clear();
        }

        public void ClearSelected()
        {
            ClearSelectedDC();
        }

        public void ClearCheckBox()
        {
            ClearSelectedDC();
        }
    }

    /// <summary>
    /// 增值税发票
    /// </summary>
    public class VatInvoiceViewModel : InvoiceListViewModel<VatInvoice>
    {
        /// <summary>
        /// Vet and Option start collapsed and Agent visible until the control methods below change
        /// them.
        /// </summary>
        private Visibility _vetVisibility = Visibility.Collapsed;
        private Visibility _optionVisibility = Visibility.Collapsed;
        private Visibility _agentVisibility = Visibility.Visible;

        /// <summary>
        /// Reads table vatinvoice with the VatInvoice column configuration; rows are ticked by
        /// fpcode_ID.
        /// </summary>
        public VatInvoiceViewModel() : base("vatinvoice", "VatInvoice", b => b.fpcode_ID)
        {
        }

        /// <summary>
        /// the list the read-in dialog reloads
        /// </summary>
        public VatInvoiceViewModel VatInvoiceViewModels
        {
            // Returns this same instance, so a binding through this property reloads this list.
            get { return this; }
        }

        public Visibility VetVisibility { get { return _vetVisibility; } }

        public Visibility OptionVisibility { get { return _optionVisibility; } }

        public Visibility AgentVisibility { get { return _agentVisibility; } }

        /// <summary>
        /// The fields are set only through these methods, which raise the change the read-only
        /// properties cannot raise themselves.
        /// </summary>
        public void VetVisibilityControl(Visibility visibility)
        {
            _vetVisibility = visibility;
            RaisePropertyChanged("VetVisibility");
        }

        public void OptionVisibilityControl(Visibility visibility)
        {
            _optionVisibility = visibility;
            RaisePropertyChanged("OptionVisibility");
        }

        public void AgentVisibilityControl(Visibility visibility)
        {
            _agentVisibility = visibility;
            RaisePropertyChanged("AgentVisibility");
        }
    }

    /// <summary>
    /// 消费税票
    /// </summary>
    public class ConsumptionTaxInvoiceViewModel : InvoiceListViewModel<ConsumptionTaxInvoice>
    {
        /// <summary>
        /// Rows are ticked by SellerInvoiceId.
        /// </summary>
        public ConsumptionTaxInvoiceViewModel() : base("consumptiontaxinvoice", "ConsumptionTaxInvoice", b => b.SellerInvoiceId)
        {
        }
    }

    /// <summary>
    /// 进口税单（缴款书）
    /// </summary>
    public class ImportTaxMemoViewModel : InvoiceListViewModel<jksfd_info>
    {
        /// <summary>
        /// The same name serves as table and column configuration; rows are ticked by InvoiceId.
        /// </summary>
        public ImportTaxMemoViewModel() : base("jksfd_info", "jksfd_info", b => b.InvoiceId)
        {
        }
    }

    /// <summary>
    /// 指导开票：客户信息
    /// </summary>
    public class CustomerInformationViewModel : InvoiceListViewModel<khda_info>
    {
        /// <summary>
        /// Holds the most recently constructed instance; each construction replaces it.
        /// </summary>
        public static CustomerInformationViewModel instance;

        public CustomerInformationViewModel() : base("khda_info", "khda_info", b => b.khda_ID)
        {
            instance = this;
        }
    }

    /// <summary>
    /// 指导开票：商品信息
    /// </summary>
    public class CommodityInfoViewModel : InvoiceListViewModel<CommodityCode>
    {
        public static CommodityInfoViewModel instance;

        /// <summary>
        /// Reads table cmcode with the CommodityCode column configuration, ticked by cmcode_ID;
        /// each construction replaces instance.
        /// </summary>
        public CommodityInfoViewModel() : base("cmcode", "CommodityCode", b => b.cmcode_ID)
        {
            instance = this;
        }
    }
}
