/*
 * Serves as a shared WPF view model for list screens. It builds a DataGrid's columns from entity
 * metadata, loads paged query results into a bound collection, tracks checked rows across pages,
 * and routes toolbar commands to overridable hooks. Assigning AsEntity triggers InitialCall, which
 * resets the selection, rebuilds DeclarationColumns from EntityAttribute and then rebuilds
 * GridColumnsCollection. QueryData runs QueryExecuteData on a thread-pool task with the condition
 * from InputCollection, copies the rows into DeclarationsCollection on the UI thread, and
 * re-checks rows whose primary keys are in SelectedDC. SelectedDC, keyed by primary key value, is
 * the shared selection state that update, delete and export read, while derived classes supply
 * data access and dialogs by overriding virtual hooks that here return fixed defaults or do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ETRIMP_BusinessLogic;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using GardeDex.View;
using Entities;
using MahApps.Metro.Controls;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// Base for screens whose grid shows ParentClass rows. The constructor loads property metadata
    /// for user_info, and derived classes assign AsEntity and override the virtual members for
    /// querying, editing, deleting, importing and exporting.
    /// </summary>
    public class SCBaseViewModel : ObservableObject
    {
        /// <summary>
        /// 同步对象，线程锁时用
        /// </summary>
        protected object snycObject;

        /// <summary>
        /// 业务逻辑层
        /// </summary>
        protected readonly PlatformDataLogic _bizLogic;

        /// <summary>
        /// 平台处理逻辑
        /// </summary>
        protected readonly PlatformProcessing _platformProcessingLogic;

        /// <summary>
        /// 界面上选择中的对象
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC;

        /// <summary>
        /// 菜单唯一名称
        /// </summary>
        public string MenuTag
        {
            // Compared with "Pubsyspz" by BtnDeleteCommand to choose a stronger confirmation text;
            // nothing else in this class reads it.
            get;
            set;
        }

        /// <summary>
        /// 是否全选中
        /// </summary>
        private bool _isAllSelected;

        /// <summary>
        /// 是否全选中
        /// </summary>
        public bool IsAllSelected
        {
            // Drives the header check box through the binding made in DefaultColumnCheck;
            // ifAllSelectMethod recomputes it from the rows' Selected flags, and ClearCheckBox
            // resets it to false.
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 界面选择中项
        /// </summary>
        private ParentClass _selectItem;

        /// <summary>
        /// 界面选择中项
        /// </summary>
        public ParentClass SelectItem
        {
            // QueryData sets this to the first loaded row, and OpenUpdateForm accepts it as a
            // selection even when SelectedDC is empty.
            get { return _selectItem; }
            set
            {
                _selectItem = value;
                this.RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 查询条件集合
        /// </summary>
        public Dictionary<string, string> QueryDic
        {
            // Each entry becomes one " and key like 'value%'" clause in InputCollection;
            // BtnResetCommand empties it.
            get;
            set;
        }

        private object _lastEntity;

        private object _entity;

        /// <summary>
        /// 查询的条件
        /// </summary>
        public object AsEntity
        {
            get { return _entity; }
            set
            {
                // The previous entity is captured only while _lastEntity is null, and the
                // comparison is by reference. Example: assigning A first leaves _lastEntity null
                // because it copies the initial null, so A != null and InitialCall runs. Assigning
                // B next stores A in _lastEntity and runs InitialCall when B is a different
                // object. Later assignments are compared against A.
                if (_lastEntity == null)
                {
                    _lastEntity = _entity;
                }
                _entity = value;
                //切换菜单
                if (_entity != _lastEntity)
                {
                    // Invoke runs InitialCall synchronously on the UI thread, since it creates
                    // DataGridColumn objects, which are DependencyObjects tied to the thread that
                    // creates them; this setter raises no PropertyChanged.
                    Action callValue = InitialCall;
                    Application.Current.Dispatcher.Invoke(callValue);
                }
            }
        }

        /// <summary>
        /// 表格在扩充界面，动态创建的列
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            // Rebuilt by AddDynamicColumns each time InitialCall runs: the check box column first,
            // then one text column per DeclarationColumns entry.
            get;
            set;
        }

        private ObservableCollection<ParentClass> _DeclarationsCollection;

        /// <summary>
        /// 平台：表格绑定的集合
        /// </summary>
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _DeclarationsCollection; }
            set
            {
                // A null value throws at this Count check. QueryData never assigns this property;
                // it clears the existing instance and passes it to
                // DataGridQuickUpdate.CopyCollection.
                if (value.Count == 0)
                {
                    _DeclarationsCollection = new ObservableCollection<ParentClass>() { new user_info() };
                }
                _DeclarationsCollection = value;
                this.RaisePropertyChanged("DeclarationsCollection");
            }
        }

        private string _header;

        /// <summary>
        /// 菜单栏标题
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                this.RaisePropertyChanged("Header");
            }
        }

        private bool _waitIMG;

        /// <summary>
        /// 等待图片的显隐
        /// </summary>
        public bool WaitImg
        {
            // Set true before each background query, delete or select-all and false afterwards,
            // including on the failure paths, always through the dispatcher.
            get { return _waitIMG; }
            set
            {
                _waitIMG = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        private string[] _SearchContent;

        /// <summary>
        ///查询内容的模糊查询
        /// </summary>
        public string[] SearchContent
        {
            get { return _SearchContent; }
            set
            {
                _SearchContent = value;
                this.RaisePropertyChanged("SearchContent");
            }
        }
       
        /// <summary>
        /// 是否进入x系统界面
        /// </summary>
        private bool _xVisibility;

        /// <summary>
        /// X系统界面显隐性
        /// </summary>
        public bool XVisibility
        {
            get { return _xVisibility; }
            set
            {
                _xVisibility = value;
                this.RaisePropertyChanged("XVisibility");
            }
        }

        //按钮权限

        /// <summary>
        /// 判断是否控制新增按钮显示
        /// </summary>
        private System.Windows.Visibility _btnAddVisibility;

        /// <summary>
        /// 判断是否控制新增按钮显示
        /// </summary>
        public System.Windows.Visibility BtnAddVisibility
        {
            get { return _btnAddVisibility; }
            set
            {
                _btnAddVisibility = value;
                this.RaisePropertyChanged("BtnAddVisibility");
            }
        }

        /// <summary>
        /// 判断是否控制修改按钮显示
        /// </summary>
        private System.Windows.Visibility _btnModifyVisibility;

        /// <summary>
        /// 判断是否控制修改按钮显示
        /// </summary>
        public System.Windows.Visibility BtnModifyVisibility
        {
            get { return _btnModifyVisibility; }
            set
            {
                _btnModifyVisibility = value;
                this.RaisePropertyChanged("BtnModifyVisibility");
            }
        }

        /// <summary>
        /// 判断是否控制删除按钮显示
        /// </summary>
        private System.Windows.Visibility _btnDeleteVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 判断是否控制删除按钮显示
        /// </summary>
        public System.Windows.Visibility BtnDeleteVisibility
        {
            get { return _btnDeleteVisibility; }
            set
            {
                _btnDeleteVisibility = value;
                this.RaisePropertyChanged("BtnDeleteVisibility");
            }
        }

        /// <summary>
        /// 判断是否控制导入按钮显示
        /// </summary>
        private System.Windows.Visibility _btnImportVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 判断是否控制导入按钮显示
        /// </summary>
        public System.Windows.Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                this.RaisePropertyChanged("BtnImportVisibility");
            }
        }

        /// <summary>
        /// 判断是否控制导出按钮显示
        /// </summary>
        private System.Windows.Visibility _btnExportVisibility;

        /// <summary>
        /// 判断是否控制导出按钮显示
        /// </summary>
        public System.Windows.Visibility BtnExportVisibility
        {
            get { return _btnExportVisibility; }
            set
            {
                _btnExportVisibility = value;
                this.RaisePropertyChanged("BtnExportVisibility");
            }
        }

        /// <summary>
        /// 判断是否控制提交按钮显示
        /// </summary>
        private System.Windows.Visibility _btnSubmitVisibility;

        /// <summary>
        /// 判断是否控制提交按钮显示
        /// </summary>
        public System.Windows.Visibility BtnSubmitVisibility
        {
            get { return _btnSubmitVisibility; }
            set
            {
                _btnSubmitVisibility = value;
                this.RaisePropertyChanged("BtnSubmitVisibility");
            }
        }
        private System.Windows.Visibility _visibilityBatchImport;

        /// <summary>
        /// 判断是否批量导入
        /// </summary>
        public System.Windows.Visibility VisibilityBatchImport
        {
            // Not set in the constructor, so it starts at the enum default, Visibility.Visible,
            // unlike the Btn* visibilities.
            get { return _visibilityBatchImport; }
            set
            {
                _visibilityBatchImport = value;
                RaisePropertyChanged("VisibilityBatchImport");
            }
        }

        #region 实体对象属性的描述==============================================

        /// <summary>
        /// 表头的集合
        /// </summary>
        public Dictionary<string,string> DeclarationColumns
        {
            // Maps a property name to the header text for each visible grid column; AddDataColumns
            // fills it, and AddDynamicColumns and CommonExport read it.
            get;
            set;
        }        

        /// <summary>
        /// 所有实体对象与属性列集合
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            // Loaded in the constructor for user_info and passed to GetEntityColums in
            // AddDataColumns together with the current entity's type name.
            get;
            set;
        }


        /// <summary>
        /// 实体对象与属性描述集合,明细与分明细实体会放到一起
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            // Null until AddDataColumns runs. Its inner dictionaries must contain "MenuTag" and
            // "DisplayName" keys, which AddDataColumns and AddVisibleColumn read without checking.
            get;
            set;
        }

        /// <summary>
        /// 当前绑定表格的数据处理实体service实体类名称
        /// </summary>
        public string DeclarationSorting
        {
            get;
            set;
        }

        #endregion

        #region 分页功能属性 ====================================================
        /// <summary>
        /// 当前页
        /// </summary>
        private int _pageCurrent = 1;

        /// <summary>
        /// 当前页
        /// </summary>
        public int PageCurrent
        {
            // Passed to QueryExecuteData as the page number; page 1 is the first page, which
            // IfAllSelectMethod also uses when it fetches every record at once. Setting it does
            // not requery; PageCurrentChanged does.
            get { return _pageCurrent; }
            set
            {
                _pageCurrent = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }

        /// <summary>
        /// The default of 200 is one of the values PageSizeList offers.
        /// </summary>
        private int _pageSize = 200;

        /// <summary>
        /// 页面大小
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                this.RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 记录总数
        /// </summary>
        private int _nMax;

        /// <summary>
        /// 记录总数
        /// </summary>
        public int NMax
        {
            // Total record count from QueryExecuteData's out value; IfAllSelectMethod passes it as
            // the page size to fetch all matching records in one call.
            get { return _nMax; }
            set
            {
                _nMax = value;
                this.RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// 最大页面大小列表
        /// </summary>
        private IList<int> _pageSizeList = new List<int>();

        /// <summary>
        /// 最大页面大小列表
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily with 50, 100, 200, 300 and 500 whenever the list is empty, so
                // assigning an empty list makes the next read refill it with these values.
                if (_pageSizeList.Count == 0)
                {
                    _pageSizeList.Add(50);
                    _pageSizeList.Add(100);
                    _pageSizeList.Add(200);
                    _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }

                return _pageSizeList;
            }
            set
            {
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }

        }
        #endregion

        #region 构造方法========================================================

        /// <summary>
        /// 构造方法
        /// </summary>
        public SCBaseViewModel()
        {

            // Every button visibility starts Collapsed, and nothing in this class sets one to
            // Visible.
            XVisibility = true;
            BtnAddVisibility = System.Windows.Visibility.Collapsed;
            BtnModifyVisibility = System.Windows.Visibility.Collapsed;
            BtnDeleteVisibility = System.Windows.Visibility.Collapsed;
            BtnImportVisibility = System.Windows.Visibility.Collapsed;
            BtnExportVisibility = System.Windows.Visibility.Collapsed;
            BtnSubmitVisibility = System.Windows.Visibility.Collapsed;

            // The backing field is assigned directly, so the setter's Count check and
            // PropertyChanged are skipped.
            _DeclarationsCollection = new ObservableCollection<ParentClass>();
            GridColumnsCollection = new ObservableCollection<DataGridColumn>();
            QueryDic = new Dictionary<string, string>();
            // Selections survive paging because QueryData re-marks any reloaded row whose
            // GetPrimaryKeyValue() is a key here.
            SelectedDC = new Dictionary<string, ParentClass>();
            DeclarationColumns = new Dictionary<string, string>();
            EntityXml = new Dictionary<string, Dictionary<string, object>>();
            snycObject = new object();

            // Both logic objects must exist before InitCommonData, which calls
            // _platformProcessingLogic.
            _bizLogic = new PlatformDataLogic();
            _platformProcessingLogic = new PlatformProcessing();
            // The result of InitCommonData is ignored, so a null EntityXml is carried into
            // AddDataColumns when an entity is assigned.
            InitCommonData();
        }

        #endregion


        #region 初始数据部分

        /// <summary>
        /// 构造实体属性的集合==============================================
        /// </summary>
        /// <returns></returns>
        private bool InitCommonData()
        {
            // Metadata is loaded for user_info here whatever entity a derived class later assigns;
            // AddDataColumns passes this dictionary to GetEntityColums together with the entity's
            // type name.
            EntityXml = _platformProcessingLogic.GetEntityProperty("user_info");
            if (EntityXml == null)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region DataGrid默认列处理------------------------------------------------
        /// <summary>
        /// 增加默认选择框
        /// 在扩充虚方法前调用的列
        /// </summary>
        private void DefaultColumnCheck()
        {
            DefinedDataGridCheckBoxColumn checkColumn = new DefinedDataGridCheckBoxColumn();
            // Clicking the header runs CheckAll, and the header shows IsAllSelected from this view
            // model (Source = this) rather than from a row.
            checkColumn.HeaderCommand = CheckAll;
            checkColumn.HeaderBinding = new System.Windows.Data.Binding("IsAllSelected") { Source = this };
            // Each row's check box binds two-way to the row's Selected and writes on every change.
            // NotifyOnSourceUpdated raises the SourceUpdated event, whose DataTransferEventArgs is
            // the type DataGridDeclaration_SourceUpdated casts to.
            checkColumn.Binding = new System.Windows.Data.Binding("Selected") { Mode = System.Windows.Data.BindingMode.TwoWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true };
            GridColumnsCollection.Add(checkColumn);
        }

        /// <summary>
        /// 表头的创建方法
        /// </summary>
        private void AddDataColumns(string c = "user_info")
        {
            // The existing dictionary is reused when present; a new one is created only if it was
            // set to null.
            if (DeclarationColumns != null)
            {
                DeclarationColumns.Clear();
            }
            else
            {
                DeclarationColumns = new Dictionary<string, string>();
            }


            // c is the entity's type name from InitialCall; the result replaces EntityAttribute
            // and is enumerated without a null check.
            EntityAttribute = _bizLogic.GetEntityColums(EntityXml, c);

            foreach (var keyname in EntityAttribute.Keys)
            {
                // The hidden sync columns depend on the login mode. With
                // GlobalSystemParam.IsAnyCompanyLogin, jcjxt_company drops qgcompanycd; otherwise
                // jcjxt_company drops qgsyncstatus and jcjxt_user drops qgtxsyncount.
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    if (keyname == "qgcompanycd" && c == "jcjxt_company")
                    {
                        continue;
                    }
                }
                else
                {
                    if (keyname == "qgsyncstatus" && c == "jcjxt_company")
                    {
                        continue;
                    }
                    if (keyname == "qgtxsyncount" && c == "jcjxt_user")
                    {
                        continue;
                    }
                }

                // Only attributes whose MenuTag is exactly "Common" become columns, headed by
                // their DisplayName. Example: name with MenuTag Common and DisplayName Name, plus
                // memo with MenuTag Detail, yields the single entry name → Name.
                if (EntityAttribute[keyname]["MenuTag"].ToString().Equals("Common"))
                {
                    DeclarationColumns.Add(keyname, EntityAttribute[keyname]["DisplayName"]);
                }
            }
        }
        #endregion

        #region 抽象方法虚拟实现---------------------------------------------------
        protected void SetEntityAtributeMinlenth(string entiyName, string menuTag)
        {
        }

        /// <summary>
        /// 初始化主窗体加载时
        /// </summary>
        protected virtual void InitialCall()
        {
            try
            {
                // Nothing happens while AsEntity is null. The order matters: the selection is
                // reset first so checked keys from the previous entity are not reapplied,
                // DeclarationColumns is rebuilt next, and AddDynamicColumns reads it last.
                if (AsEntity != null)
                {
                    ClearCheckBox();
                    // GetType().Name is the runtime class name without a namespace, which is the
                    // string AddDataColumns compares with jcjxt_company and jcjxt_user.
                    AddDataColumns(AsEntity.GetType().Name);
                    AddDynamicColumns();
                }
               
            }
            catch (Exception Ex)
            {
                // Failures are only logged, so the grid can be left with the previous or partly
                // rebuilt columns.
                CommonFunctions.WriteExceptionLog(Ex, "SCBaseViewModel.InitialCall");
            }
        }

        /// <summary>
        /// 动态增加列
        /// 在执行默认列内容之后执行
        /// </summary>
        private void AddDynamicColumns()
        {
            // Cleared first so switching entities does not stack columns; DefaultColumnCheck then
            // puts the check box column at index 0.
            GridColumnsCollection.Clear();
            DefaultColumnCheck();

            DataGridTextColumn textColumn;
            foreach (var bendingcollection in DeclarationColumns)
            {
                textColumn = new DataGridTextColumn();
                textColumn.Header = bendingcollection.Value;
                // Each column binds by property name, so DeclarationColumns keys must match the
                // row object's property names for the cells to show data.
                textColumn.Binding = new System.Windows.Data.Binding(bendingcollection.Key);
                textColumn.IsReadOnly = true;
                // Headers containing "编辑" or the case-sensitive "Id" get an empty StringFormat.
                // When ClipboardContentBinding is not set, WPF returns the column's Binding for
                // it, so this changes that binding.
                if (textColumn.Header.ToString().Contains("编辑") || textColumn.Header.ToString().Contains("Id"))
                {
                    textColumn.ClipboardContentBinding.StringFormat = "";
                }
                GridColumnsCollection.Add(textColumn);
            }
        }

        /// <summary>
        /// 重新查询刷新界面
        /// </summary>
        public void QueryData()
        {
            // Nothing is loaded until an entity is assigned. The method returns at once while the
            // load runs on a thread-pool task, so callers cannot assume the grid is filled on
            // return.
            if (AsEntity == null)
            {
                return;
            }

            Action callValue = () =>
            {
                try
                {
                    // BeginInvoke(...).Wait() blocks this worker until the dispatcher has shown
                    // the wait image, and the 80 ms sleep gives the UI time to render it before
                    // the query runs.
                    Application.Current.Dispatcher.BeginInvoke((ThreadStart)delegate { WaitImg = true; }).Wait();//使等待对话框显示
                    System.Threading.Thread.Sleep(80); //等待窗口显示

                    int nMax = 0;

                    ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();

                    // The query runs on the worker thread, with the page size and page number as
                    // they are at this moment.
                    tempCollection = QueryExecuteData(this.InputCollection(), PageSize, PageCurrent, out nMax);

                    // Collection changes, SelectItem and NMax go through Invoke because the grid
                    // is bound to them, and ObservableCollection changes seen by WPF must be
                    // raised on the UI thread.
                    Application.Current.Dispatcher.Invoke((ThreadStart)delegate
                    {
                        DeclarationsCollection.Clear();
                        DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, tempCollection);

                        // An empty result leaves SelectItem on the previously selected row.
                        if (DeclarationsCollection.Count > 0)
                        {
                            SelectItem = DeclarationsCollection.First();
                        }
                        NMax = nMax;
                    });

                    // The snapshot is taken after the UI update, and rows whose primary key is in
                    // SelectedDC are re-checked so that selections from other pages or before a
                    // reload reappear. Example: SelectedDC holds keys 5 and 9 and the page loads
                    // 4, 5 and 6, so only row 5 is marked Selected.
                    List<ParentClass> items = DeclarationsCollection.ToList();
                    if (SelectedDC.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                            {
                                item.Selected = true;
                            }
                        }
                    }

                    // ModifyViewData and ifAllSelectMethod run on the worker thread after the rows
                    // are re-checked, so the header reflects the restored flags. In the example,
                    // rows 4 and 6 are unchecked, so IsAllSelected becomes false.
                    ModifyViewData();
                    this.ifAllSelectMethod();

                    Application.Current.Dispatcher.Invoke((ThreadStart)delegate { WaitImg = false; });        //等待图片关闭
                }
                catch (Exception ex)
                {
                    // The wait image is hidden on failure too, so an exception does not leave it
                    // shown.
                    Application.Current.Dispatcher.Invoke((ThreadStart)delegate { WaitImg = false; });
                    CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.QueryData");
                }
            };
            Task.Factory.StartNew(callValue);
        }

        /// <summary>
        /// 列表查询输出列表内容
        /// 查询条件是从界面获取过去的
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount">记录条数</param>
        /// <returns></returns>
        protected virtual ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The base returns an empty page with a total of zero. Overrides receive the condition
            // built by InputCollection, use pageSize and currentPage to choose the page, and
            // return the total in displayCount, which QueryData stores in NMax.
            displayCount = 0;
            return new ObservableCollection<ParentClass>();
        }

        /// <summary>
        /// 构造查询条件
        /// </summary>
        /// <returns></returns>
        public virtual string InputCollection()
        {
            StringBuilder whereCondition = new StringBuilder("");
            foreach (var item in QueryDic)
            {
                // Each QueryDic entry becomes a prefix match; single quotes in the value are
                // doubled, and a null value becomes empty. Example: name = "O'Hara" gives " and
                // name like 'O''Hara%'", and an empty QueryDic gives an empty string. Keys are
                // inserted as given, in the dictionary's enumeration order.
                whereCondition.AppendFormat(" and {0} like '{1}%'", item.Key, (item.Value ?? string.Empty).Replace("'", "''"));
            }
            return whereCondition.ToString();
        }

        /// <summary>
        /// Called by QueryData on the worker thread after rows are loaded and re-checked; the base
        /// does nothing.
        /// </summary>
        public virtual void ModifyViewData()
        { }

        /// <summary>
        /// 清空界面选项
        /// </summary>
        public void ClearCheckBox()
        {
            // Replaces SelectedDC with a new dictionary instead of clearing it, and leaves the
            // rows' Selected flags untouched.
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 界面选中显示选中的选择框
        /// </summary>
        private void ifAllSelectMethod()
        {
            // Selected is a bool, so both tests count unchecked rows. The header becomes true when
            // there is at least one row and all are checked, false when any row is unchecked, and
            // stays unchanged for an empty grid.
            if (DeclarationsCollection.Count(c => c.Selected != true) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
                return;
            }

            if (DeclarationsCollection.Count(c => c.Selected == false) > 0)
            {
                IsAllSelected = false;
                return;
            }
        }

        /// <summary>
        /// bl is the header value. It sets every loaded row's Selected; when true, it reruns
        /// QueryExecuteData with NMax as the page size and page 1 to gather every matching record
        /// into SelectedDC, so select-all covers all pages. When false, SelectedDC is emptied. The
        /// work runs on a thread-pool task and the method returns at once.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            Action callValue = () =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke((ThreadStart)delegate { WaitImg = true; }).Wait();
                    System.Threading.Thread.Sleep(80);

                    // The rows on the current page are updated on the worker thread before the
                    // fetch.
                    DeclarationsCollection.ToList().ForEach(item => item.Selected = bl);

                    ObservableCollection<ParentClass> allCollection = new ObservableCollection<ParentClass>();
                    if (bl)
                    {
                        int count;
                        // SelectedDC then holds the objects from this separate query, not the
                        // instances shown in the grid. Add throws on a duplicate primary key, and
                        // the catch hides the wait image and logs the error.
                        allCollection = QueryExecuteData(this.InputCollection(), NMax, 1, out count);
                        SelectedDC.Clear();
                        foreach (var item in allCollection)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }

                    Application.Current.Dispatcher.Invoke((ThreadStart)delegate { WaitImg = false; });
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke((ThreadStart)delegate { WaitImg = false; });
                    CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.IfAllSelectMethod");
                }
            };
            Task.Factory.StartNew(callValue);
        }

        /// <summary>
        /// Copies the current page's check box state into SelectedDC. Checked rows are added or
        /// replace the stored object with the grid instance, unchecked rows are removed, and keys
        /// from other pages are left alone.
        /// </summary>
        public void SelectedCustomsCollection()
        {
            bool bl = false;
            try
            {
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        if (item.Selected)
                        {
                            bl = true;
                            if (SelectedDC.ContainsKey(item.GetPrimaryKeyValue()))
                            {
                                SelectedDC[item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                            }
                        }
                        else
                        {
                            if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                            {
                                SelectedDC.Remove(item.GetPrimaryKeyValue());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.SelectedCustomsCollection");
            }
        }

        /// <summary>
        /// 点击添加按钮方法时统一调用子窗体
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <returns>true or null添加成功   false添加失败</returns>
        protected virtual bool? ShowAddView(object parentWindow)
        {
            // The base returns true; BtnAddCommand discards the result, so adding does not trigger
            // a requery from this class.
            return true;
        }

        /// <summary>
        /// 双击对象
        /// </summary>
        /// <param name="parentWindow"></param>
        protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            // A double-click opens the same update form in view mode, with isView set to true.
            OpenUpdateForm(parentWindow, true);
        }

        /// <summary>
        /// 点击修改按钮进行修改
        /// </summary>
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            // Either a current row or at least one checked row is enough. Unlike
            // OpenSingleUpdateForm, several checked rows are allowed, and ShowUpdateView's result
            // is ignored, so nothing is reloaded.
            if (SelectItem != null || SelectedDC.Count != 0)
            {
                if (AsEntity != null)
                {
                    ShowUpdateView(parentWindow, isView);
                }
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null, "您没有选择任何数据，请选择！", ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Empty, ETRIMP_MessageBoxButtons.Empty);
            }
        }

        /// <summary>
        /// 修改唯一选中的数据，修改成功后刷新界面
        /// </summary>
        private void OpenSingleUpdateForm(object parentWindow, bool isView)
        {
            // Rejects an empty selection, then more than one checked row; a single checked row, or
            // none with a current row, passes. The selection is reset and the grid requeried only
            // when ShowUpdateView returns true; a null result, which includes the case where
            // AsEntity is null, counts as no change.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "您没有选择任何数据，请选择！", ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Empty, ETRIMP_MessageBoxButtons.Empty);
                return;
            }

            if (SelectedDC.Count > 1)
            {
                ETRIMP_MessageBoxWPF.Show(null, "您当前选择不是唯一数据，请更改！", ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Empty, ETRIMP_MessageBoxButtons.Empty);
                return;
            }

            bool? result = null;
            if (AsEntity != null)
            {
                result = ShowUpdateView(parentWindow, isView);
            }

            if (result.HasValue && result.Value)
            {
                this.ClearCheckBox();
                this.QueryData();
            }
        }

        /// <summary>
        /// 点击修改按钮方法时统一调用子窗体
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <returns>true or null修改成功   false修改失败</returns>
        protected virtual bool? ShowUpdateView(object parentWindow, bool isView)
        {
            // The base returns true; isView is true for a double-click and false for the modify
            // button.
            return true;
        }

        /// <summary>
        /// 删除数据方法
        /// </summary>
        protected virtual int DeleteData()
        {
            // BtnDeleteCommand treats the result as the number of deleted records: only a value
            // above zero makes it reset the selection and requery.
            return 0;
        }

        /// <summary>
        /// 删除前对数据进行处理和检查，返回错误提示(空时可以删除)
        /// </summary>
        /// <returns></returns>
        protected virtual string CheckDeleteData()
        {
            // Any non-empty string stops BtnDeleteCommand and is shown as a warning; null or empty
            // lets the delete continue.
            return "";
        }

        /// <summary>
        /// 点击导入按钮方法时统一调用子窗体
        /// </summary>
        /// <returns>true导入成功</returns>
        protected virtual bool? ImportData(object parentWindow)
        {
            // Only true makes BtnImportCommand reset the selection and requery; false or null
            // leaves the grid as it is.
            return false;
        }

        #endregion

        #region Command 表格方法

        /// <summary>
        /// 页码变化时重新查询
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            get
            {
                // Each read returns a new RelayCommand, which requeries with whatever PageCurrent
                // holds when it executes, so the page number must be set first.
                return new RelayCommand(delegate
                {
                    this.QueryData();
                });
            }
        }


        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    delegate(ExCommandParameter p)
                    {
                        // p.EventArgs must be a DataTransferEventArgs; any other type makes e
                        // null, and the handler throws at e.OriginalSource with nothing here to
                        // catch it.
                        var e = p.EventArgs as System.Windows.Data.DataTransferEventArgs;

                        ParentClass p1;

                        // This is an exact type test, so only a plain CheckBox source updates
                        // SelectedDC and a CheckBox subclass would not match. Other source updates
                        // still refresh the header state below.
                        if (e.OriginalSource.GetType().Equals(typeof(CheckBox)))
                        {

                            // The check box's DataContext is the row object. Unchecking removes
                            // its key and checking adds it once, so repeated events do not throw
                            // on duplicates.
                            p1 = (e.OriginalSource as CheckBox).DataContext as ParentClass;

                            if (p1.Selected == false)
                            {
                                if (SelectedDC.ContainsKey(p1.GetPrimaryKeyValue()))
                                {
                                    SelectedDC.Remove(p1.GetPrimaryKeyValue());
                                }
                            }
                            else
                            {
                                if (SelectedDC.ContainsKey(p1.GetPrimaryKeyValue()) == false)
                                {
                                    SelectedDC.Add(p1.GetPrimaryKeyValue(), p1);
                                }
                            }
                        }

                        this.ifAllSelectMethod();
                    });
            }
        }

        /// <summary>
        /// 双击表格进行修改
        /// </summary>
        public ICommand DataGridDoubleClickCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    delegate(ExCommandParameter p)
                    {
                        try
                        {
                            MouseButtonEventArgs e = ((MouseButtonEventArgs)p.EventArgs);
                            // Only left-button double-clicks count.
                            if (e.ChangedButton != MouseButton.Left)
                            {
                                return;
                            }

                            DependencyObject originalSource = e.OriginalSource as DependencyObject;

                            // Walks up the visual tree from the clicked element. Reaching a
                            // DataGridRow means the click was inside a row, while meeting a
                            // CheckBox first returns, so double-clicking the selection column
                            // opens no form. Clicks on headers or empty space run out of parents
                            // and end with null.
                            while (originalSource != null)
                            {
                                //判断是否为DataGridRow对象
                                if (originalSource is DataGridRow)
                                {
                                    break;

                                }
                                if (originalSource is CheckBox)
                                {
                                    return;

                                }

                                //如果不是DataGridRow，则向上递归查找父类VisualTreeHelper.GetParent()
                                originalSource = VisualTreeHelper.GetParent(originalSource) as DependencyObject;
                            }

                            if (originalSource != null)
                            {
                                //进行DataGridRow双击事件处理
                                if (((DataGrid)p.Sender).SelectedItem != null)
                                {
                                    DoubleClickOpenChildForm(p.Parameter);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.DataGridDoubleClickCommand");
                        }
                    });
            }
        }
        #endregion

        #region 界面按钮方法---------------------------------------------------
        /// <summary>
        /// 点击全选执行方法
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(delegate
                {
                    // Passes the current IsAllSelected to IfAllSelectMethod: true checks every
                    // matching record across pages, and false clears the selection.
                    this.IfAllSelectMethod(this.IsAllSelected);
                });
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public virtual ICommand BtnQueryCommand
        {
            get
            {
                return new RelayCommand(
                    delegate
                    {
                        try
                        {
                            // The grid is cleared before the background load starts. PageCurrent
                            // is not reset, so the new query loads the page number already shown.
                            this.DeclarationsCollection.Clear();
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnQueryCommand");
                        }
                    });
            }
        }

        public virtual ICommand BtnResetCommand
        {
            get
            {
                return new RelayCommand(
                    delegate
                    {
                        try
                        {
                            // QueryDic is emptied before Reset, so any conditions a derived Reset
                            // adds are kept for the query that follows.
                            QueryDic.Clear();
                            Reset();
                            this.DeclarationsCollection.Clear();
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnResetCommand");
                        }
                    });
            }
        }


        /// <summary>
        /// 点击添加按钮方法
        /// </summary>
        public ICommand BtnAddCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                {
                    try
                    {
                        ShowAddView(c);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnAddCommand");
                    }
                });
            }
        }

        /// <summary>
        /// 点击修改按钮方法
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                {
                    // isView false opens the form for editing.
                    OpenUpdateForm(c, false);
                });
            }
        }

        /// <summary>
        /// 点击删除按钮方法
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(delegate(MetroWindow c)
                {

                    string msg;

                    try
                    {
                        // Only checked rows in SelectedDC count for deletion; the current
                        // SelectItem alone is not enough.
                        if (SelectedDC != null && SelectedDC.Count() > 0)
                        {
                            msg = CheckDeleteData();
                        }
                        else
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "没有数据要删除", ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Empty, ETRIMP_MessageBoxButtons.Empty);
                            return;
                        }

                        if (!string.IsNullOrEmpty(msg))
                        {
                            ETRIMP_MessageBoxWPF.Show(null, msg, ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Empty);
                            return;
                        }

                        msg = "确定要删除选择的" + SelectedDC.Count() + "条数据吗？";
                        // The Pubsyspz menu gets a confirmation that also warns the configuration
                        // records cannot be recovered after deletion.
                        if (MenuTag == "Pubsyspz")
                        {
                            msg = "删除后不可恢复，确定要删除选择的" + SelectedDC.Count() + "条配置数据吗？";
                        }

                        var bu = ETRIMP_MessageBoxWPF.Show(null, msg, ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Hand, ETRIMP_MessageBoxButtons.YesNo);
                        // bu == true treats both No and a null result as a refusal.
                        if (bu == true)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke((ThreadStart)delegate() { WaitImg = true; });
                                    System.Threading.Thread.Sleep(80);

                                    // DeleteData runs on a worker thread while the wait image
                                    // shows, and the image is hidden before any refresh.
                                    int iResult = DeleteData();

                                    System.Windows.Application.Current.Dispatcher.Invoke((ThreadStart)delegate() { WaitImg = false; });

                                    // A result of zero or less leaves the grid and SelectedDC
                                    // untouched. Otherwise the UI collection is cleared on the
                                    // dispatcher, the selection is reset, and QueryData starts
                                    // another background load.
                                    if (iResult > 0)
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke((ThreadStart)delegate() { this.DeclarationsCollection.Clear(); });
                                        this.ClearCheckBox();
                                        this.QueryData();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnDeleteCommand");
                                    //修正由于服务端并发失败带来的界面UI始终无法关闭问题
                                    System.Windows.Application.Current.Dispatcher.Invoke((ThreadStart)delegate()
                                    {
                                        WaitImg = false;
                                        ETRIMP_MessageBoxWPF.Show(null, "删除失败！", ETRIMP_MessageBoxCaption.Empty, ETRIMP_MessageBoxIcon.Empty, ETRIMP_MessageBoxButtons.Empty);
                                    });
                                }
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures in the synchronous part, such as CheckDeleteData or the
                        // confirmation dialog; errors inside the task go to the inner catch.
                        CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnDeleteCommand");
                    }
                });
            }
        }

        /// <summary>
        /// 点击导入按钮方法
        /// </summary>
        public ICommand BtnImportCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                 {
                     try
                     {
                         // Only true resets the selection and reloads the grid; false or null
                         // changes nothing.
                         bool? bool2 = ImportData(c);

                         if (bool2.HasValue)
                         {
                             if (bool2.Value)
                             {
                                 this.ClearCheckBox();
                                 this.DeclarationsCollection.Clear();
                                 QueryData();
                             }
                         }

                     }
                     catch (Exception ex)
                     {
                         CommonFunctions.WriteExceptionLog(ex, "SCBaseViewModel.BtnImportCommand");
                     }
                 });
            }
        }

        /// <summary>
        /// 点击导出按钮方法
        /// </summary>
        public virtual ICommand BtnExportCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                {
                    // Every export goes through CommonExport, which derived classes can override.
                    this.CommonExport(c);
                });
            }
        }

        /// <summary>
        /// 点击下载模板方法
        /// </summary>
        public ICommand BtnDownloadTemplateCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                {
                    // The command parameter is ignored, and DownloadTemplate does nothing in the
                    // base.
                    this.DownloadTemplate();
                });
            }
        }

        /// <summary>
        /// 数据库读取导入
        /// </summary>
        public ICommand BtnBatchImportCommand
        {
            get
            {
                return new RelayCommand<object>(delegate(object c)
                {
                    try
                    {
                        // Follows the same refresh rule as import: only true from DbReadImport
                        // resets the selection and reloads the grid.
                        bool? bool1 = DbReadImport(c);

                        if (bool1 == true)
                        {

                            this.ClearCheckBox();
                            this.DeclarationsCollection.Clear();
                            QueryData();

                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "对象层关系的关联语境列表导入");
                    }
                });
            }
        }

        #endregion

        #region  通用方法===============================================

        /// <summary>
        /// 重置查询条件
        /// </summary>
        protected virtual void Reset()
        {

        }

        /// <summary>
        /// 导出操作
        /// </summary>
        /// <param name="wpfDataExport"></param>
        /// <param name="selectTable"></param>
        protected virtual void DataExport(DataExport wpfDataExport, DataTable selectTable)
        {

        }

        protected virtual void CommonExport(object thisWindow)
        {
            // Syncs SelectedDC with the current page first, so DataExport overrides see the latest
            // check box state.
            SelectedCustomsCollection();

            // Owner is null when thisWindow is not a Window.
            DataExport wpfDataExport = new DataExport() { Owner = thisWindow as Window };
            DataTable sourceDataTable = new DataTable();

            // Builds an empty table schema from the visible grid columns, with property keys as
            // column names and header text as captions. The keys "id", "Id" and "qgtxsynctime" are
            // skipped exactly as written, so "ID" would be kept. Example: Id → Key and name → Name
            // give one column named name with caption Name.
            foreach (KeyValuePair<string, string> p in DeclarationColumns)
            {
                if (p.Key.Equals("id") || p.Key.Equals("Id") || p.Key.Equals("qgtxsynctime"))
                    continue;

                sourceDataTable.Columns.Add(new DataColumn() { ColumnName = p.Key, Caption = p.Value });
            }

            // The table has no rows at this point; DataExport overrides receive it together with
            // the export window.
            DataExport(wpfDataExport, sourceDataTable);
        }

        /// <summary>
        /// 导出模板文件
        /// </summary>
        protected virtual void DownloadTemplate()
        {

        }

        /// <summary>
        /// 加入相关列
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="keyName"></param>
        /// <param name="caption"></param>
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null)
        {
            // Without a caption, the DisplayName comes from EntityAttribute, so AddDataColumns
            // must have run and keyName must exist there, or the lookup throws. A column name
            // already in dt makes Columns.Add throw.
            if (caption == null)
            {
                caption = EntityAttribute[keyName]["DisplayName"];
            }

            dt.Columns.Add(new DataColumn() { ColumnName = keyName, Caption = caption });
        }


        /// <summary>
        /// 平台具体需要的效验判断
        /// </summary>
        /// <returns></returns>
        protected virtual bool? GlXmht(Object parentWindow)
        {
            // The base returns true, and nothing in this class calls it.
            return true;
        }

        /// <summary>
        /// 通过查看界面找到所使用的vmModel
        /// </summary>
        protected SCBaseViewModel GetViewModel(FrameworkElement param)
        {
            // Walks up the logical tree to the first FrameworkElement with a Tag and builds the
            // view model type name from it. Example: Tag "Order" gives
            // "GardeDex.ViewModel.OrderViewModel". If no ancestor has a Tag, the name becomes
            // "GardeDex.ViewModel.ViewModel".
            FrameworkElement frameModel = param.Parent as FrameworkElement;
            string cName = null;

            while (frameModel != null)
            {
                if (frameModel.Tag != null)
                {
                    cName = frameModel.Tag.ToString();
                    break;
                }
                frameModel = frameModel.Parent as FrameworkElement;
            }

            // The namespace comes from the runtime type of this view model, and the type is looked
            // up only in the executing assembly. CreateInstance needs a public parameterless
            // constructor; a missing type yields null, and so does a type that is not an
            // SCBaseViewModel. The search starts at param.Parent, so param's own Tag is ignored.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string strClass = this.GetType().Namespace + "." + cName + "ViewModel";
            SCBaseViewModel vm = assembly.CreateInstance(strClass) as SCBaseViewModel;

            return vm;
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public virtual void RefreshUI()
        {
            // Overridable refresh. The base starts QueryData, which returns before the data is
            // loaded.
            this.QueryData();
        }

        /// <summary>
        /// 数据库导入
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <returns></returns>
        protected virtual bool? DbReadImport(object parentWindow)
        {
            // The base returns false, so BtnBatchImportCommand does not reload.
            return false;
        }
        #endregion
    }
}
