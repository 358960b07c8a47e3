// Fields and small obfuscator helpers of DetailCollectingViewModel that its pieces use and that are
// declared in no piece. Each is typed as its uses need; a helper has a body only where its uses show
// its job (a property get/set, a string comparison, a dispatcher call). The numbered text accessors
// GetString / HiddenString go to the empty hidden-string provider (string.Empty).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DetailEntities;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        // fields set by the constructor (DetailCollectingViewModel.Constructor.cs) and read by the property pieces
        private Visibility _partVisibility1, _partVisibility2, _partVisibility3, _partVisibility4, _partVisibility5,
            _partVisibility6, _partVisibility7, _partVisibility8, _partVisibility9, _partVisibility10,
            _partVisibility11, _partVisibility12, _partVisibility13, _partVisibility14;
        /// <summary>
        /// The constructor sets these fields and the property pieces read them. None is given a
        /// value at its declaration.
        /// </summary>
        private string _statusText;
        private string _firstTabItemName;
        private DradaZo.DetailCollectionBizLogic _detailCollectionBizLogic;
        private ETRIMP_Common.CommonXmlManager _xmlManager;
        private Dictionary<string, Dictionary<string, object>> _entityXml;
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;
        private bool _isLoading;
        private string _groupByField;
        private string _sortField;
        private List<string> _selectedColumns;
        private List<string> _fieldNames;
        private StringBuilder _textBuilder1, _textBuilder2, _textBuilder3, _textBuilder4;
        private DataGridLength _leftColumnWidth;
        private string _lastCondition;
        private object _asEntity;
        private object _lastEntity;
        private string _checkTable;
        private string _groupByCurrentNum;
        private string _showDataCurrentNum;
        private Visibility _ltTextShow;

        // obfuscated fields (backing fields of the properties in .SCQueryAndDelete and others)
        private TorvoNix.DataBizLogic _dataBizLogic;
        private Dictionary<string, string> tableNameMap;
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems;
        private ObservableCollection<DataGridColumn> _gridColumnsCollection;
        private ObservableCollection<Selected> allSelectedCollection;
        private ListBoxItemClickWPF _numberFilterItem;
        /// <summary>
        /// Both page numbers start at 0 until assigned.
        /// </summary>
        private int _pageSize;
        private int _pageCurrent;
        /// <summary>
        /// Starts as an empty list, so items can be added before any other assignment without a
        /// null check.
        /// </summary>
        private List<string> _sqlStatements = new List<string>();
        private Visibility _xtaiGetDataVisibility, _btnDataMergeVisibility, _columnStateVisibility, _emptyFilterVisibility, _wuMessageVisibility, _columnIntVisibility, _searchVis;
        private DataGridLength _btnDataMergeWidth;
        private string _copyRight, _queryBgdNo, _declarationSorting, _searchWatermark, _searchItem, _tableName;
        private ObservableCollection<string> searchItemDataSouce = new ObservableCollection<string>();
        private int _nMax;
        private ColumnTemp _importanceCommanCollectionItem;
        private Dictionary<string, string> declarationColumns;
        private IList<int> _pageSizeList;
        private int _importanceCommanCollectionIndex;
        private bool _isAllSelectedLeftShow;
        private ObservableCollection<Selected> _declarationsCollection = new ObservableCollection<Selected>();
        private ObservableCollection<ColumnTemp> _columnsDecalre;
        private bool _isAllSelected, _waitImg;
        private bool _isDeclare;
        /// <summary>
        /// Each view model instance creates its own BizXMLLogic when it is constructed.
        /// </summary>
        private TalviFen.BizXMLLogic bizXmlLogic = new TalviFen.BizXMLLogic();
        /// <summary>the field map GetTableFields loads: the one EntityXml holds (the archive reads it as dicValueClassDataGrid)</summary>
        private Dictionary<string, Dictionary<string, object>> tableFieldMap
        {
            // The getter and setter read and write _entityXml directly. A value assigned through
            // tableFieldMap is what EntityXml shows, and the reverse also holds.
            get { return _entityXml; }
            set { _entityXml = value; }
        }
        private Dictionary<string, Dictionary<string, string>> _entityColumns;
        /// <summary>
        /// All four builders start empty for each instance, so text can be appended to them at
        /// once.
        /// </summary>
        private StringBuilder _declareExportIds = new StringBuilder(), _exportIds = new StringBuilder(),
            _declareNonExportIds = new StringBuilder(), _nonExportIds = new StringBuilder();
        private string tduYZQcmIU;

        // numbered hidden-string accessors: the empty lookup provider
        private static string GetString(int index)
        {
            // GetString and HiddenString make the same lookup, so a given index returns the same
            // text through either one.
            return StringResources.HiddenStrings.Get(index);
        }

        private static string HiddenString(int index)
        {
            return StringResources.HiddenStrings.Get(index);
        }

        // obfuscator wrappers whose uses show the job
        private static void NotifyPropertyChanged(ObservableObject sender, string propertyName)
        {
            // Raises the change on the sender passed in, not on this instance, which lets a static
            // caller notify any ObservableObject.
            sender.RaisePropertyChanged(propertyName);
        }

        private static Application GetCurrentApplication()
        {
            // Application.Current is null when no WPF Application exists, and GetDispatcher then
            // throws when it reads the Dispatcher.
            return Application.Current;
        }

        private static Dispatcher GetDispatcher(Application application)
        {
            return application.Dispatcher;
        }

        /// <summary>posted on the dispatcher (the setter hands no arguments)</summary>
        private static void InvokeOnDispatcher(Dispatcher dispatcher, Delegate method, object[] args)
        {
            // args is not passed on, so the delegate runs with no arguments. BeginInvoke returns
            // at once and the delegate runs later on the dispatcher thread at Normal priority.
            dispatcher.BeginInvoke(DispatcherPriority.Normal, method);
        }

        private static object ConcatText(string first, string second, string third)
        {
            // string.Concat treats null as empty, so ("a", null, "b") gives "ab". The result is
            // typed object, and callers cast it back to string.
            return string.Concat(first, second, third);
        }

        private static string GetCopyRightYear()
        {
            // Reads the local clock on every call and returns the year as decimal text.
            return DateTime.Now.Year.ToString();
        }

        private static DataGridLength ToGridLength(double value)
        {
            // Builds a fixed pixel width from value.
            return new DataGridLength(value);
        }

        private static NotifyMessager GetNotifyManager()
        {
            // Returns the one static manager held by ObservableObject, so every view model
            // registers on the same instance.
            return ObservableObject.WindowSwitcher;
        }

        private static void RegisterNotify(NotifyMessager manager, string key, HomeWindowSwitcher.WindowSwitcher handler)
        {
            manager.Add(key, handler);
        }

        private static void AddRemoveClickHandler(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler)
        {
            // Uses +=, so each call adds one more subscription. Calling this twice for the same
            // item runs the handler twice per click.
            item.RemoveClick += handler;
        }

        private static string TypeNameOf(Type type)
        {
            // Type.Name is the simple name without the namespace. For this class it gives
            // "DetailCollectingViewModel".
            return type.Name;
        }

        private static bool SameText(string first, string second)
        {
            // String == is ordinal and case-sensitive. Two nulls are equal, but null and "" are
            // not, and "A" and "a" differ.
            return first == second;
        }

        private static bool TextEquals(string first, string second)
        {
            // Gives the same result as SameText for every input.
            return first == second;
        }
    }
}
