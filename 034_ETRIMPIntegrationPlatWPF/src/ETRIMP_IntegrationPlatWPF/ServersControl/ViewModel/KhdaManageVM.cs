///<summary>
/// 客货代企业管理模型
///<summary>

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using CylaVio;
using Entities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using WelveLio;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// View model behind a paged grid that lists either user records or customer/agent company
    /// records, depending on the entity object assigned to AsEntity. Assigning AsEntity rebuilds
    /// the grid columns from the entity's attribute description on the UI thread. QueryData then
    /// fetches every row on a worker task, cuts out the current page, copies it into
    /// DeclarationsCollection, re-ticks rows remembered in SelectedDC and rewrites some display
    /// codes. Checkbox toggles, the header select-all and the add, modify, delete, import and
    /// export commands all read or rewrite SelectedDC, which is keyed by primary key and so keeps
    /// ticks across pages. After the add, modify and delete dialogs, MenuTag decides which dialog
    /// or delete call runs, and successful edits or deletes clear the selection and query again.
    /// </summary>
    public class KhdaManageVM : ObservableObject
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static KhdaManageVM instance;

        /// <summary>
        /// MenuTag标识
        /// </summary>
        public string MenuTag { get; set; }

        protected object snycObject = new object();
        protected readonly PlatformDataLogic _bizLogic = new PlatformDataLogic();
        protected readonly PlatformProcessing _platformProcessingLogic = new PlatformProcessing();

        /// <summary>
        /// Ticked rows from every page, keyed by the string form of each row's primary key. It is
        /// replaced by ClearCheckBox, filled wholesale by IfAllSelectMethod, kept in step by
        /// RecordSelectedItem and SelectedCustomsCollection, and read by delete, add and
        /// RefreshCollection.
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>(); //已选择的项

        /// <summary>
        /// 界面选择框
        /// </summary>
        private bool _IsAllSelected = false;
        /// <summary>
        /// Bound to the select-all checkbox in the grid header. CheckAllSelectedState recomputes it
        /// from the current page after every query or toggle.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return _IsAllSelected;
            }
            set
            {
                _IsAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// 当前选择项
        /// </summary>
        private ParentClass _SelectItem = null;
        /// <summary>
        /// Current grid row. QueryData sets it to the first row of each fetched page, and the
        /// modify and double-click paths refuse to open a dialog while it is null.
        /// </summary>
        public ParentClass SelectItem
        {
            get { return _SelectItem; }
            set
            {
                this._SelectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        private Dictionary<string, string> _QueryDic = new Dictionary<string, string>();
        /// <summary>
        /// Field/value pairs that InputCollection turns into a condition string. The setter raises
        /// no change notification, and ResetExecute empties it in place.
        /// </summary>
        public Dictionary<string, string> QueryDic
        {
            get { return _QueryDic; }
            set { _QueryDic = value; }
        }

        private object instObject;
        private object _AsEntity;
        /// <summary>
        /// 实体映射对象
        /// </summary>
        public object AsEntity
        {
            get
            {
                return _AsEntity;
            }
            set
            {
                //避免初始化两遍
                if (this.instObject == null)
                {
                    // The comparison object is captured only while instObject is still null, from
                    // the value being replaced. Example: setting X and then X again captures X on
                    // the second set and skips re-initialising. A later switch to Y triggers
                    // InitialCall, and switching back to X afterwards matches instObject and is
                    // skipped.
                    this.instObject = this._AsEntity;
                }
                this._AsEntity = value;
                if (this._AsEntity == this.instObject)
                {
                    return;
                }
                // Dispatcher.Invoke is used because InitialCall rebuilds DataGridColumn objects,
                // which must be created on the UI thread. The call blocks the setter until the
                // columns exist.
                Application.Current.Dispatcher.Invoke(new Action(this.InitialCall));
            }
        }
        /// <summary>
        /// 数据列集合
        /// </summary>
        private ObservableCollection<DataGridColumn> _GridColumnsCollection = new ObservableCollection<DataGridColumn>();
        /// <summary>
        /// Column objects that the grid displays. LoadGridColumns clears and refills this same
        /// instance rather than replacing it, so a binding to it keeps working without a change
        /// notification.
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                return this._GridColumnsCollection;
            }
            set
            {
                this._GridColumnsCollection = value;
            }
        }
        /// <summary>
        /// 数据集合
        /// </summary>
        private ObservableCollection<ParentClass> _DeclarationsCollection = new ObservableCollection<ParentClass>();
        /// <summary>
        /// Rows of the current page only. QueryData fills it by copying into the existing
        /// collection, and RefreshCollection replaces or appends single items in place.
        /// </summary>
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get
            {
                return this._DeclarationsCollection;
            }
            set
            {
                if (value.Count == 0)
                {
                    var _services = new ObservableCollection<ParentClass>();
                    _services.Add(new user_info());
                    _DeclarationsCollection = _services;
                }
                _DeclarationsCollection = value;
                // The notification name comes from the string table like the other lookups in this
                // class, so it must match the bound property name for the grid to notice a
                // replaced collection.
                RaisePropertyChanged(GetString(39486));
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        private string _Header;
        public string Header
        {
            get
            {
                return this._Header;
            }
            set
            {
                this._Header = value;
                RaisePropertyChanged(GetString(42430));
            }
        }
        /// <summary>
        /// Drives the busy indicator. The worker tasks in QueryData, IfAllSelectMethod and
        /// DeleteExecute switch it on before their work and off on both success and failure.
        /// </summary>
        private bool _WaitImg = false;
        public bool WaitImg
        {
            get { return this._WaitImg; }
            set
            {
                this._WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// 条件
        /// </summary>
        private string[] _SearchContent;
        public string[] SearchContent
        {
            get { return this._SearchContent; }
            set
            {
                this._SearchContent = value;
                RaisePropertyChanged(GetString(42446));
            }
        }


        /// <summary>
        /// Unlike the Visibility-typed button flags, this flag is a plain bool.
        /// </summary>
        private bool _XVisibility = true;
        public bool XVisibility
        {
            get { return this._XVisibility; }
            set
            {
                this._XVisibility = value;
                RaisePropertyChanged(GetString(42514));
            }
        }
        /// <summary>
        ///添加可见性表示
        /// </summary>
        private Visibility _BtnAddVisibility = Visibility.Collapsed;
        /// <summary>
        /// Add, modify, delete and submit buttons start Collapsed. Import and export have no
        /// initialiser, so they start at Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility BtnAddVisibility
        {
            get
            {
                return _BtnAddVisibility;
            }
            set
            {
                _BtnAddVisibility = value;
                RaisePropertyChanged(GetString(39534));
            }
        }

        /// <summary>
        /// 修改可见性表示
        /// </summary>
        private Visibility _BtnModifyVisibility = Visibility.Collapsed;
        public Visibility BtnModifyVisibility
        {
            get
            {
                return _BtnModifyVisibility;
            }
            set
            {
                _BtnModifyVisibility = value;
                RaisePropertyChanged(GetString(39570));
            }
        }

        /// <summary>
        /// 删除可见性表示
        /// </summary>
        private Visibility _BtnDeleteVisibility = Visibility.Collapsed;
        public Visibility BtnDeleteVisibility
        {
            get
            {
                return _BtnDeleteVisibility;
            }
            set
            {
                _BtnDeleteVisibility = value;
                RaisePropertyChanged(GetString(39612));
            }
        }

        /// <summary>
        /// 导入可见性表示
        /// </summary>
        private Visibility _BtnImportVisibility;
        /// <summary>
        /// No initialiser, so it starts as Visibility.Visible.
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get
            {
                return _BtnImportVisibility;
            }
            set
            {
                _BtnImportVisibility = value;
                RaisePropertyChanged(GetString(42566));
            }
        }
        /// <summary>
        /// 导出可见性表示
        /// </summary>
        private Visibility _BtnExportVisibility;
        /// <summary>
        /// No initialiser, so it starts as Visibility.Visible.
        /// </summary>
        public Visibility BtnExportVisibility
        {
            get
            {
                return _BtnExportVisibility;
            }
            set
            {
                _BtnExportVisibility = value;
                RaisePropertyChanged(GetString(42608));
            }
        }

        /// <summary>
        ///申报可见性表示
        /// </summary>
        private Visibility _BtnSubmitVisibility = Visibility.Collapsed;
        public Visibility BtnSubmitVisibility
        {
            get
            {
                return _BtnSubmitVisibility;
            }
            set
            {
                _BtnSubmitVisibility = value;
                RaisePropertyChanged(GetString(42694));
            }
        }
        /// <summary>
        /// 数据集合
        /// </summary>
        private Dictionary<string, string> _DeclarationColumns = new Dictionary<string, string>();
        /// <summary>
        /// Map from binding path to column header text, rebuilt by LoadDeclarationColumns. Its
        /// order sets the order of text columns in the grid and of export columns.
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get
            {
                return _DeclarationColumns;
            }
            set
            {
                this._DeclarationColumns = value;
            }
        }

        /// <summary>
        /// 实体的XML描述对应DataGrid列
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _EntityXml = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Loaded once in the constructor by LoadEntityXml, and passed to GetEntityColums each time
        /// columns are rebuilt for a new entity.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get
            {
                return _EntityXml;
            }
            set
            {
                this._EntityXml = value;
            }
        }

        /// <summary>
        /// 实体的XML描述对应List列
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _EntityAttribute;
        /// <summary>
        /// Per-attribute descriptions for the current entity, each a small string dictionary.
        /// Column building, export and AddVisibleColumn read fixed keys from each entry.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get
            {
                return _EntityAttribute;
            }
            set
            {
                this._EntityAttribute = value;
            }
        }

        private string _DeclarationSorting;
        public string DeclarationSorting
        {
            get
            {
                return _DeclarationSorting;
            }
            set
            {
                this._DeclarationSorting = value;
            }
        }

        /// <summary>
        /// One-based page number. QueryExecuteData skips (PageCurrent - 1) * PageSize rows, so page
        /// 1 skips nothing.
        /// </summary>
        private int _PageCurrent = 1;
        public int PageCurrent
        {
            get
            {
                return this._PageCurrent;
            }
            set
            {
                this._PageCurrent = value;
                RaisePropertyChanged(GetString(39654));
            }
        }

        /// <summary>
        /// Rows per page. The default of 200 is one of the sizes PageSizeList offers.
        /// </summary>
        private int _PageSize = 200;
        public int PageSize
        {
            get { return this._PageSize; }
            set
            {
                this._PageSize = value;
                RaisePropertyChanged(GetString(39680));
            }
        }
        private int _NMax = 0;
        /// <summary>
        /// Total row count for the pager, taken from the full result before paging.
        /// IfAllSelectMethod also uses it as the page size so that a single query returns every
        /// row.
        /// </summary>
        public int NMax
        {
            get { return this._NMax; }
            set
            {
                this._NMax = value;
                RaisePropertyChanged(GetString(39700));
            }
        }

        private IList<int> _PageSizeList = new List<int>();
        /// <summary>
        /// Filled lazily. Whenever the list is empty on read, the five sizes 50, 100, 200, 300 and
        /// 500 are added, so assigning an empty list brings the defaults back on the next read.
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                if (this._PageSizeList.Count == 0)
                {
                    this._PageSizeList.Add(50);
                    this._PageSizeList.Add(100);
                    this._PageSizeList.Add(200);
                    this._PageSizeList.Add(300);
                    this._PageSizeList.Add(500);
                }
                return this._PageSizeList;
            }
            set
            {
                this._PageSizeList = value;
                this.RaisePropertyChanged(GetString(39712));
            }
        }
        private int _CountKhda = 0;
        /// <summary>
        /// Only the company branch of QueryExecuteData sets this, to the number of rows returned
        /// before paging.
        /// </summary>
        public int CountKhda
        {
            get { return this._CountKhda; }
            set
            {
                this._CountKhda = value;
                RaisePropertyChanged(GetString(201858));
            }
        }

        private int _CountTotal = 0;
        /// <summary>
        /// Set from a global user count in the company branch of QueryExecuteData, not from the
        /// query result.
        /// </summary>
        public int CountTotal
        {
            get { return this._CountTotal; }
            set
            {
                this._CountTotal = value;
                RaisePropertyChanged(GetString(89940));
            }
        }
        /// <summary>
        /// The entity description is loaded here, so it is ready before AsEntity is first assigned
        /// and InitialCall needs it. The bool result of LoadEntityXml is ignored.
        /// </summary>
        public KhdaManageVM()
        {
            instance = this;
            LoadEntityXml();
        }


        /// <summary>
        /// 使用当前页查询
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            // Each command getter builds a new RelayCommand on every read. The commands keep no
            // state of their own and only forward to the private handlers in the event region.
            get { return new RelayCommand(PageCurrentChangedExecute); }
        }

        /// <summary>
        /// DataGrid刷新方法
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // The handler expects the event args to be DataTransferEventArgs, which is what
                // the checkbox column's binding produces when it raises SourceUpdated.
                return new RelayCommand<ExCommandParameter>(RecordSelectedItem);
            }
        }
        /// <summary>
        /// 双击行打开
        /// </summary>
        public ICommand DataGridDoubleClickCommand
        {
            get { return new RelayCommand<ExCommandParameter>(DataGridDoubleClick); }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get { return new RelayCommand(CheckAllExecute); }
        }
        /// <summary>
        /// 查询
        /// </summary>
        public virtual ICommand BtnQueryCommand
        {
            get { return new RelayCommand(QueryExecute); }
        }
        /// <summary>
        /// 重置
        /// </summary>
        public virtual ICommand BtnResetCommand
        {
            get { return new RelayCommand(ResetExecute); }
        }
        /// <summary>
        /// 新增
        /// </summary>
        public ICommand BtnAddCommand
        {
            get { return new RelayCommand<object>(AddExecute); }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get { return new RelayCommand<object>(ModifyExecute); }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get { return new RelayCommand<MetroWindow>(DeleteExecute); }
        }

        /// <summary>
        /// 导入
        /// </summary>
        public ICommand BtnImportCommand
        {
            get { return new RelayCommand<object>(ImportExecute); }
        }

        /// <summary>
        /// 导入模版
        /// </summary>
        public ICommand BtnDownloadTemplateCommand
        {
            get { return new RelayCommand<object>(DownloadTemplateExecute); }
        }

        /// <summary>
        /// 初始化调用处理
        /// </summary>
        private bool LoadEntityXml()
        {
            // Returns false when the logic layer yields no description. EntityXml is then null,
            // and the later GetEntityColums call receives null.
            EntityXml = _platformProcessingLogic.GetEntityProperty(GetString(61924));
            if (EntityXml == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 初始化DataGrid
        /// </summary>
        private void InitialCheckBoxColumn()
        {
            // This column is always first in the grid. LoadGridColumns adds it right after
            // clearing and before the entity's text columns.
            DefinedDataGridCheckBoxColumn checkBoxColumn = new DefinedDataGridCheckBoxColumn();
            Binding binding = new Binding(GetString(42834));
            // TwoWay with a PropertyChanged trigger writes each tick straight into the row's
            // property. NotifyOnSourceUpdated then raises Binding.SourceUpdated so the selection
            // dictionary can follow each click.
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.NotifyOnSourceUpdated = true;
            checkBoxColumn.Binding = binding;

            Binding headerBinding = new Binding(GetString(3884));
            // The header checkbox binds to this view model, not to a row. Clicking it runs
            // CheckAll, which reads IsAllSelected after the binding has written it.
            headerBinding.Source = this;
            checkBoxColumn.HeaderBinding = headerBinding;
            checkBoxColumn.HeaderCommand = CheckAll;

            GridColumnsCollection.Add(checkBoxColumn);
        }

        /// <summary>
        ///  处理字典、DataGrid列字典
        /// </summary>
        private void LoadDeclarationColumns(string entityname = "user_info")
        {
            // DeclarationColumns has a public setter and can be null, so it is either cleared in
            // place or recreated before refilling.
            if (DeclarationColumns != null)
            {
                DeclarationColumns.Clear();
            }
            else
            {
                DeclarationColumns = new Dictionary<string, string>();
            }
            EntityAttribute = _bizLogic.GetEntityColums(EntityXml, entityname);
            foreach (var attributeValue in EntityAttribute.Keys)
            {
                // Only attributes whose flag entry equals the expected value become columns; all
                // others are skipped. Each kept entry adds one pair from binding path to header
                // text, and a repeated path makes Add throw, which InitialCall catches and logs.
                if (!EntityAttribute[attributeValue][GetString(37264)].Equals(GetString(37252))) continue;
                DeclarationColumns.Add(EntityAttribute[attributeValue][GetString(33646)].ToString(), EntityAttribute[attributeValue][GetString(36660)]);
            }
        }

        /// <summary>
        /// 设置实体属性最小长度
        /// </summary>
        /// <param name="entiyName"></param>
        protected void SetEntityAtributeMinlenth(string entiyName, string menuTag)
        {
            var wpfValidateMinLength = EntityAttribute;
        }


        /// <summary>
        /// 初始化功能界面
        /// </summary>
        protected virtual void InitialCall()
        {
            try
            {
                // With no entity there is nothing to describe, so the grid columns are left as
                // they were.
                if (AsEntity != null)
                {
                    // Selections belong to the previous entity's rows, so they are dropped before
                    // the columns change.
                    ClearCheckBox();
                    // The entity's runtime type name selects its attribute set, for example a
                    // user_info instance loads the user_info description.
                    LoadDeclarationColumns(AsEntity.GetType().Name);
                }
                else
                {
                    return;
                }
                LoadGridColumns();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }
        private void LoadGridColumns()
        {
            /*加载DataGrid行*/
            GridColumnsCollection.Clear();
            // The grid's columns are rebuilt from scratch on each entity change: the checkbox
            // column first, then one read-only text column per DeclarationColumns entry, in
            // dictionary order.
            InitialCheckBoxColumn();

            foreach (var Declaration in DeclarationColumns)
            {
                DataGridColumn newColumn = null;
                DataGridTextColumn templateColumn = new DataGridTextColumn();
                templateColumn.Header = Declaration.Value;
                // The dictionary key is the property path on the row object, and the value is only
                // the header text.
                templateColumn.Binding = new Binding(Declaration.Key);
                templateColumn.IsReadOnly = true;
                newColumn = templateColumn;
                // For a DataGridTextColumn, ClipboardContentBinding falls back to the column's
                // Binding when none is set. Setting StringFormat here therefore formats the
                // displayed cell text as well as copied text for columns whose header contains
                // either marker.
                if (newColumn.Header.ToString().Contains(GetString(40382)) || newColumn.Header.ToString().Contains(GetString(40390)))
                {
                    newColumn.ClipboardContentBinding.StringFormat = GetString(18836);
                }
                GridColumnsCollection.Add(newColumn);
            }
        }


        /// <summary>
        /// 执行查询的外部接口
        /// </summary>
        public void QueryData()
        {
            // Without an entity, QueryExecuteData could not pick a branch, so the call does
            // nothing.
            if (AsEntity == null) return;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // BeginInvoke(...).Wait() blocks the worker until the busy flag is set on the
                    // UI thread, then the query runs off the UI thread. The worker sleeps 80 ms
                    // first.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    int displayCount = 0;
                    ObservableCollection<ParentClass> queryCollection = new ObservableCollection<ParentClass>();
                    queryCollection = QueryExecuteData(InputCollection(), this.PageSize, this.PageCurrent, out displayCount);
                    Application.Current.Dispatcher.Invoke(new Action(delegate()
                    {
                        // Copying into the existing collection keeps the grid's ItemsSource
                        // binding intact. This runs on the UI thread because the collection is
                        // bound to the grid.
                        DataGridQuickUpdate.CopyCollection(this.DeclarationsCollection, queryCollection);
                        if (this.DeclarationsCollection.Count > 0)
                        {
                            this.SelectItem = this.DeclarationsCollection.First();
                        }
                        this.NMax = displayCount;
                    }));
                    // Rows whose primary key is still in SelectedDC get their tick back.
                    // Selections made on other pages therefore reappear when the user returns to
                    // those pages.
                    List<ParentClass> selectList = this.DeclarationsCollection.ToList();
                    if (SelectedDC.Count > 0)
                    {
                        foreach (var item in selectList)
                        {
                            if (!SelectedDC.Keys.Contains((string)item.GetPrimaryKeyValue()))
                            {
                                continue;
                            }
                            item.Selected = true;
                        }
                    }
                    // Display codes are rewritten after the copy, so the rows shown, and any later
                    // selection of them, carry the rewritten text.
                    this.ModifyViewData();
                    this.CheckAllSelectedState();
                    Application.Current.Dispatcher.Invoke(new Action(delegate () { this.WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate () { this.WaitImg = false; }));
                    CommonFunctions.WriteExceptionLog(ex, GetString(98702));
                }
            });
        }

        /// <summary>
        /// 执行查询数据
        /// </summary>
        /// <returns></returns>
        protected ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The condition argument is not used in building the request, and both branches send
            // the same request built from a global identifier.
            displayCount = 0;
            ObservableCollection<ParentClass> queryObject = new ObservableCollection<ParentClass>();
            Dictionary<string, object> returnCollection = new Dictionary<string, object>();

            SDQueryRequestEntity sdQueryRequest = new SDQueryRequestEntity()
            {
                XTTS_SD_ID = GlobalSystemParam.NsrdjNo,
            };
            string entityName = AsEntity.GetType().Name;
            // Branching is by the entity's runtime type name. Any other type leaves queryObject
            // empty, so displayCount becomes 0 and an empty page is returned.
            if (entityName == GetString(77698))
            {
                returnCollection = _bizLogic.SDQueryUserInfo(sdQueryRequest);
                // A result without the rows key is treated as no rows, not as an error.
                if (returnCollection.ContainsKey(GetString(19480)))
                {
                    queryObject = new ObservableCollection<ParentClass>((List<user_info>)returnCollection[GetString(19480)]);
                }
                else
                {
                    queryObject = new ObservableCollection<ParentClass>();
                }
            }
            else if (entityName == GetString(98712))
            {
                returnCollection = _bizLogic.SDQueryKhdaInfo(sdQueryRequest);
                if (returnCollection.ContainsKey(GetString(19480)))
                {
                    queryObject = new ObservableCollection<ParentClass>((List<khda_info>)returnCollection[GetString(19480)]);
                }
                else
                {
                    queryObject = new ObservableCollection<ParentClass>();
                }
                // The company branch also updates the two counters shown beside the grid.
                CountTotal = GlobalSystemParam.user_count;
                CountKhda = queryObject.Count;
            }

            // The platform answers with every row: their count is the pager's total, and the page
            // asked for is cut from them here.
            displayCount = queryObject.Count;
            // Example: 450 rows with pageSize 200 and currentPage 3 skip 400 and take the
            // remaining 50, while displayCount reports 450. A page beyond the end yields an empty
            // collection.
            return new ObservableCollection<ParentClass>(queryObject.Skip((currentPage - 1) * pageSize).Take(pageSize));
        }
        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <returns></returns>
        public virtual string InputCollection()
        {
            // Output is the fixed prefix followed by one formatted fragment per QueryDic pair, in
            // dictionary order. An empty QueryDic gives the prefix alone.
            StringBuilder queryString = new StringBuilder();
            queryString.Append(GetString(40398));
            foreach (KeyValuePair<string, string> queryPair in this.QueryDic)
            {
                queryString.AppendFormat(GetString(43186), queryPair.Key, queryPair.Value);
            }
            return queryString.ToString();
        }

        public void ModifyViewData()
        {
            // Only company rows carry the fields rewritten here, and the casts below rely on that
            // check.
            string entityType = this.AsEntity.GetType().Name;
            if (entityType != GetString(98712))
            {
                return;
            }
            this.DeclarationsCollection.ToList().ForEach(khdaItem =>
            {
                // An area code found in the global dictionary is replaced in place by its mapped
                // value, and an unknown code is kept unchanged.
                if (GlobalSystemParam.AreaCodeDictionary.ContainsKey(((khda_info)khdaItem).areacode))
                {
                    ((khda_info)khdaItem).areacode = GlobalSystemParam.AreaCodeDictionary[((khda_info)khdaItem).areacode];
                }
                // Two known type codes are swapped for their display texts, and any other value is
                // left alone. Because the row object itself is changed, later code sees the
                // display text, not the code.
                if (((khda_info)khdaItem).qylx == GetString(56616))
                {
                    ((khda_info)khdaItem).qylx = GetString(98854);
                }
                else if (((khda_info)khdaItem).qylx == GetString(5310))
                {
                    ((khda_info)khdaItem).qylx = GetString(98842);
                }
            });
        }


        /// <summary>
        /// 清空选择项
        /// </summary>
        public void ClearCheckBox()
        {
            this.IsAllSelected = false;
            // A new dictionary is assigned rather than clearing the old one, so code still holding
            // the previous instance keeps its contents.
            this.SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 判断列表数据都全选或未全选
        /// </summary>
        private void CheckAllSelectedState()
        {
            // An empty page leaves IsAllSelected as it was.
            if (this.DeclarationsCollection.Count <= 0)
            {
                return;
            }

            bool isAllSelect = true;

            // Example: three rows with one unticked give a count of 1, so the header box turns
            // off. The header is on only when every row on the page is ticked.
            if (this.DeclarationsCollection.Count(c => !c.Selected) > 0)
            {
                isAllSelect = false;
            }

            IsAllSelected = isAllSelect;
        }
        /// <summary>
        /// 全选或反选
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    // Ticks on the visible page change at once, while the dictionary below covers
                    // every page.
                    this.DeclarationsCollection.ToList().ForEach(item => item.Selected = bl);
                    ObservableCollection<ParentClass> allCollection = new ObservableCollection<ParentClass>();
                    if (bl)
                    {
                        int displayCount;
                        // NMax as the page size with page 1 returns the whole result. Example:
                        // NMax 450 means Skip(0).Take(450). If NMax is still 0, nothing is
                        // returned and SelectedDC ends up empty.
                        allCollection = QueryExecuteData(InputCollection(), this.NMax, 1, out displayCount);
                        SelectedDC.Clear();
                        foreach (var item in allCollection)
                        {
                            // A repeated primary key makes Add throw. The catch then logs the
                            // error and clears the busy flag, leaving SelectedDC partly filled.
                            SelectedDC.Add((string)item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    CommonFunctions.WriteExceptionLog(ex, GetString(261146));
                }
            });
        }

        /// <summary>
        /// 选择集合处理
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                if (this.DeclarationsCollection.Count > 0)
                {
                    // Only rows on the current page are reconciled, and entries from other pages
                    // stay as they are.
                    foreach (var item in this.DeclarationsCollection)
                    {
                        /*如果已经添加到已选择的项中*/
                        if (SelectedDC.Keys.Contains((string)item.GetPrimaryKeyValue()))
                        {
                            // A key already present is refreshed with the current row object when
                            // still ticked and dropped when unticked.
                            if (item.Selected)
                            {
                                SelectedDC[(string)item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                SelectedDC.Remove((string)item.GetPrimaryKeyValue());
                            }
                            continue;
                        }
                        /****************通过页面选择进行的判断***************/
                        if (!item.Selected)
                        {
                            continue;
                        }
                        // A ticked row not yet in the dictionary is added under its primary key.
                        SelectedDC.Add((string)item.GetPrimaryKeyValue(), item);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }

        /// <summary>
        /// 打开新增窗口
        /// </summary>
        /// <param name="parentWindow"></param>
        protected bool? ShowAddView(object parentWindow)
        {
            bool? ret = null;
            ParentClass ThisItem = null;
            // The entity passed to the company dialog comes from the first entry in SelectedDC
            // when there is any selection, otherwise from SelectItem, and is null when there is
            // neither.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ThisItem = null;
            }
            else if (SelectedDC.Any())
            {
                var temp = SelectedDC.First();
                ThisItem = temp.Value;
            }
            else
            {
                ThisItem = SelectItem;
            }
            // MenuTag picks the dialog. If it matches neither value, no window opens and null is
            // returned.
            if (MenuTag == GetString(98734))
            {
                var subWindow = new ModifyOrAddUser();
                subWindow.IsAddIcoVisibility = Visibility.Visible;
                subWindow.Owner = parentWindow as Window;
                var targetModel = ((ModifyOrAddUserViewModel)subWindow.DataContext);
                targetModel.IsSubmitSync = false;
                // Initial runs after IsSubmitSync is set, and the window reference is assigned
                // only after Initial.
                targetModel.Initial();
                targetModel.ThisWin = subWindow;
                ret = subWindow.ShowDialog();
            }
            else if (MenuTag == GetString(98766))
            {
                var subWindow = new ModifyOrAddCompany2();
                subWindow.IsAddIcoVisibility = Visibility.Visible;
                subWindow.Owner = parentWindow as Window;
                var targetModel = ((ModifyOrAddCustomerViewModel)subWindow.DataContext);
                targetModel.IsSubmitSync = false;
                if (ThisItem != null)
                {
                    // The cast requires the chosen item to be a khda_info, which holds when this
                    // view model is showing company rows.
                    targetModel.LastKhdaInfo = (khda_info)ThisItem;
                }
                targetModel.Initial();
                targetModel.ThisWin = subWindow;
                ret = subWindow.ShowDialog();
            }
            return ret;
        }
        /// <summary>
        /// 打开双击详细窗口窗口
        /// </summary>
        /// <param name="parentWindow"></param>
        protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            // Double-click opens the same edit dialog in view-only mode, while ModifyExecute
            // passes false.
            OpenUpdateForm(parentWindow, true);
        }
        /// <summary>
        /// 打开子窗口
        /// </summary>
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            bool? ret = null;
            // A current row is needed; otherwise the user gets a
            // prompt and no dialog opens.
            if (SelectItem == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, GetString(40454), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                return;
            }
            ret = default(bool?);
            // With no entity assigned, ret stays null and no refresh follows.
            if (AsEntity != null)
            {
                ret = this.ShowUpdateView(parentWindow, isView);
            }

            // Only a dialog result of true counts as a change. The selection is then dropped and
            // the list requeried, because the edited row may now differ.
            if (ret.HasValue && ret.Value)
            {
                this.ClearCheckBox();
                this.DeclarationsCollection.Clear();
                this.QueryData();
            }
        }

        /// <summary>
        /// 打开双击详细窗口窗口
        /// </summary>
        /// <param name="parentWindow"></param>
        protected bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass entityItem = null;
            // Editing always works on the current row, never on the ticked rows.
            entityItem = SelectItem;
            bool? result = null;
            if (MenuTag == GetString(98734))
            {
                ModifyOrAddUser subWindow = new ModifyOrAddUser();
                subWindow.IsAddIcoVisibility = Visibility.Collapsed;
                subWindow.IsMotifyIcoVisibility = Visibility.Visible;
                subWindow.WinState = WinModificationState.Modification;
                subWindow.Owner = parentWindow as Window;
                ModifyOrAddUserViewModel usermodel = (((ModifyOrAddUserViewModel)subWindow.DataContext));
                // The key is set before Initial, while IsView is assigned after Initial has run.
                usermodel.KeyValue = ((user_info)entityItem).User_ID;
                usermodel.Initial();
                usermodel.IsView = isView;
                usermodel.ThisWin = subWindow;
                result = subWindow.ShowDialog();
            }
            else if (MenuTag == GetString(98766))
            {
                ModifyOrAddCompany2 subWindow1 = new ModifyOrAddCompany2();
                subWindow1.IsAddIcoVisibility = Visibility.Collapsed;
                subWindow1.IsMotifyIcoVisibility = Visibility.Visible;
                subWindow1.WinState = WinModificationState.Modification;
                subWindow1.Owner = parentWindow as Window;
                ModifyOrAddCustomerViewModel model1 = (((ModifyOrAddCustomerViewModel)subWindow1.DataContext));
                // The row is cast to khda_info, so MenuTag and the loaded entity type must agree
                // for this to succeed.
                model1.KeyValue = ((khda_info)entityItem).khda_ID;
                model1.EditEnable = false;
                model1.Initial();
                model1.IsView = isView;
                model1.ThisWin = subWindow1;
                result = subWindow1.ShowDialog();
            }
            return result;
        }

        /// <summary>
        /// 执行删除
        /// </summary>
        /// <returns>0为未执行成功、1为执行成功</returns>
        protected int DeleteData()
        {
            int returnValues = 0;
            Dictionary<string, object> deleteData = new Dictionary<string, object>();

            // Delete requests carry only primary keys taken from SelectedDC, so rows ticked on
            // every page are deleted together.
            if (MenuTag == GetString(98734))
            {
                List<user_info> listCurrency_users = new List<user_info>();
                foreach (var item in SelectedDC)
                {
                    user_info toBeDL = new user_info();
                    toBeDL.User_ID = item.Key;
                    listCurrency_users.Add(toBeDL);
                }
                deleteData = _bizLogic.SDDeleteUserInfo(listCurrency_users);
            }
            else if (MenuTag == GetString(98766))
            {
                List<khda_info> listChange_khdas = new List<khda_info>();
                foreach (var item in SelectedDC)
                {
                    khda_info toBeDLKHDA = new khda_info();
                    toBeDLKHDA.khda_ID = item.Key;
                    listChange_khdas.Add(toBeDLKHDA);
                }
                deleteData = _bizLogic.SDDeleteKhdaInfo(listChange_khdas);
                // Files are removed only when the delete response contains the rows key. The
                // cpcode and nsrdj_no values come from the objects stored in SelectedDC, so those
                // must be khda_info rows.
                if (deleteData.ContainsKey(GetString(19480)))
                {
                    foreach (var item in SelectedDC)
                    {
                        khda_info ThisItem = (khda_info)item.Value;
                        _bizLogic.DeleteDLDBFile(ThisItem.cpcode, ThisItem.nsrdj_no);
                    }
                }
            }

            // Success is judged by the same key QueryExecuteData reads its rows from: 1 when the
            // response contains it, 0 otherwise, including when MenuTag matches neither branch.
            if (deleteData.ContainsKey(GetString(19480)))
            {
                returnValues = 1;
            }

            return returnValues;
        }
        /// <summary>
        /// 导入
        /// </summary>
        /// <returns></returns>
        protected bool? ImportData(object parentWindow)
        {
            DataImport window = new DataImport();
            DataImportViewModel Model = (DataImportViewModel)window.DataContext;
            window.Owner = parentWindow as Window;
            Model.ThisWindow = window;
            // The import always targets the company entity, using the same type name that
            // QueryExecuteData and ModifyViewData test against.
            Model.EntityName = GetString(98712);
            var result = window.ShowDialog();
            return result;
        }
        /// <summary>
        /// 模板下载
        /// </summary>
        protected void DownloadTemplate()
        {
            try
            {
                PlatformDataLogic platformProcessingLogic = new PlatformDataLogic();
                var wpfDataValidationActivity = platformProcessingLogic.LoadEntitiesDictionary(GetString(98712), GetString(36660));
                Dictionary<string, string> dicDeclarationColumns = new Dictionary<string, string>();
                foreach (var attributeValue in wpfDataValidationActivity.Keys)
                {
                    if (!wpfDataValidationActivity[attributeValue][GetString(37264)].Equals(GetString(37252))) continue;
                    dicDeclarationColumns.Add(wpfDataValidationActivity[attributeValue][GetString(33646)].ToString(), wpfDataValidationActivity[attributeValue][GetString(36660)]);
                }
                // The owner is whichever application window is active at the time, or null if none
                // is, because this path receives no window parameter.
                DownloadTemplate window2 = new DownloadTemplate { Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive) };
                DownloadTemplateViewModel Model2 = (DownloadTemplateViewModel)window2.DataContext;
                // The template view model's DownloadTemplate runs before customDictionary is
                // assigned, and both happen before the dialog opens.
                Model2.DownloadTemplate();
                Model2.customDictionary = wpfDataValidationActivity;
                window2.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures here go to the console, not to the exception log used everywhere else.
                Console.WriteLine(ex);
            }
        }


        /// <summary>
        /// 填报子窗口重置并刷新界面
        /// </summary>
        protected virtual void Reset()
        {
        }
        #region 导出

        /// <summary>
        /// 导出数据
        /// </summary>
        protected virtual void DataExport(DataExport wpfDataExport, DataTable selectTable)
        {

        }

        protected virtual void CommonExport(object thisWindow)
        {
            // The current page's ticks are merged into SelectedDC first, so an override of
            // DataExport sees the up-to-date selection.
            SelectedCustomsCollection();
            Dictionary<string, string> dicDeclarationColumns = new Dictionary<string, string>();
            if (EntityAttribute != null)
            {
                // Entries missing the flag key are filtered out before its value is compared, so
                // the indexer on the next step cannot throw for them.
                var EAColumns = EntityAttribute.Values.Where(item => item.ContainsKey(GetString(37264))).Where(item => item[GetString(37264)].Equals(GetString(37252)));
                foreach (Dictionary<string, string> EAColumn in EAColumns)
                {
                    dicDeclarationColumns.Add(EAColumn[GetString(33646)].ToString(), EAColumn[GetString(36660)].ToString());
                }
            }
            DataExport window2 = new DataExport();
            window2.Owner = thisWindow as Window;
            DataTable dttable = new DataTable();
            // Export columns follow the grid's DeclarationColumns order, minus three excluded
            // keys, and each column's caption is the header text.
            foreach (var Keyvalue in DeclarationColumns)
            {
                if (Keyvalue.Key.Equals(GetString(19426))) continue;
                if (Keyvalue.Key.Equals(GetString(19444))) continue;
                if (Keyvalue.Key.Equals(GetString(43160))) continue;
                dttable.Columns.Add(new DataColumn() { ColumnName = Keyvalue.Key, Caption = Keyvalue.Value });
            }
            // The base DataExport body is empty, so the export result depends entirely on an
            // override in a derived class.
            DataExport(window2, dttable);
        }
        /// <summary>
        /// 添加条件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="keyName"></param>
        /// <param name="caption"></param>
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null)
        {
            if (caption == null)
            {
                // Without a caption, the attribute's header text is used. A keyName missing from
                // EntityAttribute throws KeyNotFoundException.
                caption = EntityAttribute[keyName][GetString(36660)];
            }
            dt.Columns.Add(new DataColumn() { ColumnName = keyName, Caption = caption });
        }
        #endregion
        /// <summary>
        /// 刷新UI界面
        /// </summary>
        public virtual void RefreshUI()
        {
            this.QueryData();
        }

        /// <summary>
        /// 删改后刷新集合
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            // Default time values on the entity are cleared before it is shown or stored.
            CommonFunctions.SetDefultTimeToNull(dataEntity);

            if (string.IsNullOrEmpty(keyValue))
            {
                // An empty key means a new record: a copy is appended and selected, and NMax rises
                // by one, e.g. from 450 to 451, while the header select-all turns off because the
                // new row is unticked.
                var tempEntity = CommonFunctions.GetCopyObject<ParentClass>(dataEntity);
                DeclarationsCollection.Add(tempEntity);
                SelectItem = tempEntity;
                NMax += 1;
                IsAllSelected = false;
                return;
            }

            ParentClass targetObject = null;
            bool isSelectItem = false;
            // For an edit, the row to replace is the first ticked entry when any exist, otherwise
            // the current row. The current row is replaced as well only when it is that same
            // object.
            if (SelectedDC.Any())
            {
                targetObject = SelectedDC.Values.First();
                if (SelectItem == targetObject)
                {
                    isSelectItem = true;
                }
            }
            else
            {
                isSelectItem = true;
                targetObject = SelectItem;
            }
            if (targetObject == null)
            {
                return;
            }

            string targetValue = (string)targetObject.GetPrimaryKeyValue();

            for (int dc = 0; dc < DeclarationsCollection.Count; dc++)
            {
                // Every row on the page whose primary key matches is replaced by the new object,
                // and a row not on this page is left untouched.
                if (!((string)DeclarationsCollection[dc].GetPrimaryKeyValue()).Equals(targetValue))
                {
                    continue;
                }

                DeclarationsCollection[dc] = dataEntity;
            }
            // The selection entry is rewritten under keyValue and the new object is marked ticked,
            // so the grid's checkbox stays on after the swap.
            if (SelectedDC.ContainsKey(keyValue))
            {
                SelectedDC[keyValue] = dataEntity;
                dataEntity.Selected = true;
            }
            if (isSelectItem)
            {
                SelectItem = dataEntity;
            }
        }


        #region 事件注册

        /// <summary>
        /// 使用当前页查询
        /// </summary>
        private void PageCurrentChangedExecute()
        {
            this.QueryData();
        }
        /// <summary>
        /// 记录选择项
        /// </summary>
        /// <param name="paramter"></param>
        private void RecordSelectedItem(ExCommandParameter paramter)
        {
            var arg = paramter.EventArgs as DataTransferEventArgs;

            // Source updates not caused by a checkbox only refresh the header state.
            if (arg.OriginalSource.GetType() != typeof(CheckBox))
            {
                CheckAllSelectedState();

                return;
            }
            var dc = ((CheckBox)arg.OriginalSource).DataContext as ParentClass;

            // Add and remove are both guarded by ContainsKey, so repeated toggle events cannot
            // throw on a duplicate or missing key.
            if (dc.Selected)
            {
                if (!SelectedDC.ContainsKey((string)dc.GetPrimaryKeyValue()))
                {
                    SelectedDC.Add((string)dc.GetPrimaryKeyValue(), dc);
                }
            }
            else if (SelectedDC.ContainsKey((string)dc.GetPrimaryKeyValue()))
            {
                SelectedDC.Remove((string)dc.GetPrimaryKeyValue());
            }

            CheckAllSelectedState();
        }


        /// <summary>
        /// 双击行打开
        /// </summary>
        private void DataGridDoubleClick(ExCommandParameter paramter)
        {
            try
            {
                var args = (MouseButtonEventArgs)paramter.EventArgs;

                /*鼠标左击非按钮区域*/
                if (args.ChangedButton == MouseButton.Left)
                {
                    // The walk goes up the visual tree from the clicked element. Hitting a
                    // CheckBox first means the click was a tick and is ignored, and reaching a
                    // DataGridRow opens the dialog if the grid has a selected item.
                    DependencyObject dependency = args.OriginalSource as DependencyObject;
                    while (dependency != null)
                    {
                        if (dependency is CheckBox)
                        {
                            return;
                        }
                        if (dependency is DataGridRow)
                        {
                            if (((DataGrid)paramter.Sender).SelectedItem == null)
                            {
                                return;
                            }
                            // The command parameter is passed on as the parent window for the
                            // dialog.
                            DoubleClickOpenChildForm(paramter.Parameter);
                            return;
                        }
                        dependency = VisualTreeHelper.GetParent(dependency);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }


        /// <summary>
        /// 表格标题栏全选或取消全选事件
        /// </summary>
        private void CheckAllExecute()
        {
            // The header binding has already written the new tick state into IsAllSelected, so its
            // value is the requested state.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void QueryExecute()
        {
            try
            {
                // The page is emptied before the new query, so the old rows stay off screen while
                // the worker runs.
                this.DeclarationsCollection.Clear();
                this.QueryData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }
        /// <summary>
        /// 重置
        /// </summary>
        private void ResetExecute()
        {
            try
            {
                // Conditions are cleared first so the virtual Reset and the following query start
                // from an empty condition set. Reset itself is empty in this class.
                this.QueryDic.Clear();
                this.Reset();
                this.DeclarationsCollection.Clear();
                this.QueryData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="b"></param>
        private void AddExecute(object b)
        {
            try
            {
                // The dialog result is not used here, so no requery follows an add.
                this.ShowAddView(b);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        private void ModifyExecute(object b)
        {
            OpenUpdateForm(b, false);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="b"></param>
        private void DeleteExecute(MetroWindow b)
        {
            try
            {
                // An empty selection shows a prompt and nothing is deleted.
                if (this.SelectedDC == null || this.SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, GetString(35256), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                    return;
                }
                // The confirmation text embeds the number of ticked rows. For example, 3 selected
                // rows put "3" between the two resource strings.
                string msgInfo = GetString(40592) + this.SelectedDC.Count() + GetString(40610);

                bool? showResult = ETRIMP_MessageBoxWPF.Show(null, msgInfo, ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
                if (showResult.HasValue && showResult.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => { this.WaitImg = true; }));
                            Thread.Sleep(80);
                            // Deletion runs on the worker thread after the busy flag is on. The
                            // returned 0 or 1 is not checked, and the list is cleared and
                            // requeried either way.
                            this.DeleteData();
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = false;
                                this.DeclarationsCollection.Clear();
                            }));
                            // The selection is dropped before requerying so that deleted keys are
                            // not re-ticked by QueryData.
                            this.ClearCheckBox();
                            this.QueryData();
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, GetString(98702));
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = false;
                                // On failure, a message box is shown on the UI thread after the
                                // busy flag is cleared.
                                ETRIMP_MessageBoxWPF.Show(null, GetString(43296), ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                            }));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98702));
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="b"></param>
        private void ImportExecute(object b)
        {
            try
            {
                bool? result = ImportData(b);
                // The list is requeried only when the import dialog returns true.
                if (result != null && result.Value)
                {
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetString(98826));
            }
        }
        /// <summary>
        /// 导入模版
        /// </summary>
        /// <param name="b"></param>
        private void DownloadTemplateExecute(object b)
        {
            DownloadTemplate();
        }

        #endregion

        /// <summary>
        /// Every numeric id in this class is a key into a string table looked up here, and none of
        /// the numbers is text itself.
        /// </summary>
        private static string GetString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }
    }
}
