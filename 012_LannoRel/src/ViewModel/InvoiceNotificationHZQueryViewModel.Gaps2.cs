/*
 * Holds the private backing storage for the red-letter invoice notification query view model:
 * query inputs, quick-filter state, selections, the collections shown in lists and grids, column
 * and filter metadata, and a report helper. It holds fields only. The properties that read and
 * write them and raise change notifications live in other parts of the same partial class, so
 * every piece shares this one set of state per instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ElraDor.WPFControl;
using Entities;
using Entities.WM.RiskControlEntities;
using LannoRel.Model;
using SeldaLix;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// The red-letter query tab's backing fields that its piece .PropertiesAndCommands (properties and constructor) reads and sets and no piece
    /// declares; typed as .PropertiesAndCommands uses them.
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel
    {
        private string _xmht_no;
        private string _xsht_no;
        private string _kp_hzd_no;
        private string _sdhz;
        private string _Zzdj;
        private string _Rzdj;
        /// <summary>
        /// Nullable so that an unset date can be told apart from any real DateTime value.
        /// </summary>
        private DateTime? _kphzdrq;
        private DateTime? _kprq;
        private string _queryContent;
        private ColumnTemp _searchItem;
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems;
        private Visibility _emptyFilterVisibility;
        private Dictionary<string, string> _queryColumns;
        private string _showControlType;

        /// <summary>
        /// Selection state is kept twice, once as keys and once as indexes; both are null until a
        /// property or method assigns them.
        /// </summary>
        private List<string> _selectedKeys;
        private List<int> _selectedIndexes;
        private Kp_Tzd_Ghs _currentSupplier;
        private ObservableCollection<kp_tzd> _notificationList;
        private ObservableCollection<kp_hzd> _summaryList;
        private ObservableCollection<kp_tzd_glxx> _linkedInfoList;
        private ObservableCollection<Kp_Tzd_Ghs> _supplierList;
        private ObservableCollection<Kp_Tzd_Ghs> _selectedSupplierList;
        private ObservableCollection<ParentClass> _dataList;
        private List<string> _columnNames;
        private ObservableCollection<DataGridColumn> _dataGridColumns;
        private Dictionary<string, Dictionary<string, object>> _filterConditions;
        private Dictionary<string, string> _columnMap;
        private Dictionary<string, string> _dataDictionary;
        private List<string> _filterValues;
        private string _filterText;
        private string _sortField;
        private ListBoxItemClickWPF _filterItem1;
        private ListBoxItemClickWPF _filterItem2;
        private ListBoxItemClickWPF _filterItem3;
        private ListBoxItemClickWPF _filterItem4;
        private ListBoxItemClickWPF _filterItem5;
        private ListBoxItemClickWPF _filterItem6;
        private CylaVio.ReportHelper _reportHelper;
        private string _currentKey;
    }
}
