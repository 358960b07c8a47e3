/*
 * A base view model for the add/update screens of risk-control tables. It builds DataGrid columns
 * at runtime from entity metadata returned by RiskControlBizLogic. QueryData loads one page of
 * rows into DeclarationsCollection on a background task. Selected rows are tracked in SelectedDC
 * by primary key value, so a selection survives paging. Setting AsEntity chooses which entity type
 * is shown and rebuilds the header columns; the Add, Modify and Delete commands call overridable
 * view hooks or run a DELETE over the selected keys, then clear the selection and query again. The
 * Fj methods pick a template file, upload it to or delete it from cloud storage, and store the
 * file name on the current record.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.Windows;
using DradaZo;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Threading.Tasks;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddUpdBaseViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Initial fills this with the column names of TableName.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// One business-logic instance per view model. It serves the metadata lookups, raw SQL
        /// execution and the cloud file calls below.
        /// </summary>
        protected readonly DradaZo.RiskControlBizLogic _bizLogic = new DradaZo.RiskControlBizLogic();

        /// <summary>
        /// 选中集
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();

        /// <summary>
        /// 全选
        /// </summary>
        bool isAllSelected;

        /// <summary>
        /// Bound to the header checkbox's IsChecked with the default two-way binding. Clicking the
        /// header therefore writes the new state here before the CheckAll command reads it in
        /// CheckAllRow.
        /// </summary>
        public bool IsAllSelected
        {
            get { return isAllSelected; }

            set
            {
                isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 表格内选中项
        /// </summary>
        ParentClass selectItem;

        /// <summary>
        /// Setting a non-null row calls the GetData hook before the change is raised. Setting null
        /// only clears the value. RefreshCollection also sets it after inserting or replacing a
        /// row.
        /// </summary>
        public ParentClass SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                if (value != null)
                {
                    GetData();
                }
                RaisePropertyChanged("SelectItem");
            }
        }


        /// <summary>
        /// 查询条件
        /// </summary>
        Dictionary<string, string> queryDic = new Dictionary<string, string>();

        /// <summary>
        /// Pairs of field name and value that InputCollection turns into equality conditions.
        /// </summary>
        public Dictionary<string, string> QueryDic
        {
            get { return queryDic; }
            set { queryDic = value; }
        }

        /// <summary>
        /// 页面实体
        /// </summary>
        object oldAsEntity;

        /// <summary>
        /// The runtime type name of this object picks the metadata entry in ShowEntityData and the
        /// table name in DataGridDelete.
        /// </summary>
        object asEntity;

        public object AsEntity
        {
            get
            {
                return asEntity;
            }
            set
            {
                oldAsEntity = asEntity;
                asEntity = value;
                if (asEntity == oldAsEntity)
                {
                    return;
                }
                // Setting the same object that is currently shown returns without
                // redrawing. Any other value rebuilds the columns on the UI thread.
                // Dispatcher.Invoke blocks until that rebuild finishes, so the setter may also be
                // called from a worker thread.
                Application.Current.Dispatcher.Invoke(new Action(ShowAsEntityData), new object[0]);
            }
        }

        /// <summary>
        /// 子集表名
        /// </summary>
        string subTableName;

        public string SubTableName
        {
            get { return subTableName; }
            set { subTableName = value; }
        }

        /// <summary>
        /// 表格列信息
        /// </summary>
        ObservableCollection<DataGridColumn> gridColumnsCollection = new ObservableCollection<DataGridColumn>();

        /// <summary>
        /// Reading this getter also empties DeclarationsCollection. Every column change in
        /// DataGridColumnShow and ShowHeadController therefore clears the loaded rows as well.
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                DeclarationsCollection.Clear();
                return gridColumnsCollection;
            }
            set { gridColumnsCollection = value; }
        }


        /// <summary>
        /// 表头集合
        /// </summary>
        ObservableCollection<ParentClass> declarationsCollection = new ObservableCollection<ParentClass>();

        /// <summary>
        /// QueryData fills this through DataGridQuickUpdate.CopyCollection with each fetched page
        /// rather than assigning a new collection. Selection, delete and refresh logic all operate
        /// on its items.
        /// </summary>
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return declarationsCollection; }

            set
            {
                if (value.Count == 0)
                {
                    ObservableCollection<ParentClass> collection = new ObservableCollection<ParentClass>();
                    collection.Add(new Entities.WM.RiskControlEntities.ghs());
                    declarationsCollection = collection;
                }
                declarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        /// <summary>
        /// 加载是显示
        /// </summary>
        bool waitImg;

        /// <summary>
        /// Loading-indicator flag. Background tasks change it only through the dispatcher.
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// 删除、修改按钮是否可用
        /// </summary>
        Visibility btnAddVisibility = Visibility.Collapsed;

        /// <summary>
        /// The three button visibilities start Collapsed, and only SetBtnEnable shows them.
        /// </summary>
        public Visibility BtnAddVisibility
        {
            get { return btnAddVisibility; }

            set
            {
                btnAddVisibility = value;
                RaisePropertyChanged("BtnAddVisibility");
            }
        }

        Visibility btnModifyVisibility = Visibility.Collapsed;

        public Visibility BtnModifyVisibility
        {
            get { return btnModifyVisibility; }
            set
            {
                btnModifyVisibility = value;
                RaisePropertyChanged("BtnModifyVisibility");
            }
        }

        Visibility btnDeleteVisibility = Visibility.Collapsed;

        public Visibility BtnDeleteVisibility
        {
            get { return btnDeleteVisibility; }

            set
            {
                btnDeleteVisibility = value;
                RaisePropertyChanged("BtnDeleteVisibility");
            }
        }

        Dictionary<string, string> declarationColumns = new Dictionary<string, string>();

        /// <summary>
        /// Maps header text to the entity property name used as the binding path. ShowEntityData
        /// rebuilds it, and ShowHeadController turns each entry into a column in enumeration order.
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get { return declarationColumns; }
            set { declarationColumns = value; }
        }


        Dictionary<string, Dictionary<string, object>> entityXml = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>
        /// Metadata for every entity, keyed by entity name. The constructor loads it once through
        /// GetAllEntityProperty.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return entityXml; }
            set { entityXml = value; }
        }

        Dictionary<string, Dictionary<string, string>> entityAttribute;

        /// <summary>
        /// Per-column attribute dictionaries for the entity type being shown. The code reads the
        /// "Visible", "DisplayName" and "Name" entries from each one.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return entityAttribute; }
            set { entityAttribute = value; }
        }


        /// <summary>
        /// Full path chosen in the file dialog. It is reset to empty each time the dialog opens, so
        /// it stays empty after a cancel.
        /// </summary>
        public string FjPath = string.Empty;

        public string SrcFjName = string.Empty;

        string declarationSorting;

        public string DeclarationSorting
        {
            get { return declarationSorting; }
            set { declarationSorting = value; }
        }

        /// <summary>
        /// One-based page number passed to QueryExecuteData; it starts at 1.
        /// </summary>
        public int PageCurrent
        {
            get { return pageCurrent; }
            set
            {
                pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }


        private int pageCurrent = 1;

        /// <summary>
        /// Rows per page; the default of 5 matches the first entry of PageSizeList.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }


        /// <summary>
        /// 分页控件绑定的总条数
        /// </summary>
        public int NMax
        {
            get { return nMax; }

            set
            {
                // Total number of matching rows reported by the last query. IfAllSelectMethod also
                // uses it as the page size to fetch every match at once, and RefreshCollection
                // adds 1 for each inserted row.
                nMax = value;
                RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// Filled lazily with 5, 10, 20, 30 and 50 on the first read while empty. Assigning an
        /// empty list makes the next read refill it with the same values.
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(5);
                    pageSizeList.Add(10);
                    pageSizeList.Add(20);
                    pageSizeList.Add(30);
                    pageSizeList.Add(50);
                }
                return pageSizeList;
            }

            set
            {
                pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        private IList<int> pageSizeList = new List<int>();
        private int pageSize = 5;
        /// <summary>
        /// 记录最多条数
        /// </summary>
        private int nMax = 0;

        /// <summary>
        /// The checkbox column is only added when the entity metadata loads. If GetEntityProperty
        /// returns null, the grid starts with no columns at all.
        /// </summary>
        public RCAddUpdBaseViewModel()
        {
            if (GetAllEntityProperty())
            {
                DataGridColumnShow();
            }
        }


        /// <summary>
        /// Each read builds a new command. A pager change re-runs QueryData with the current
        /// PageCurrent and PageSize.
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(QueryData);
            }
        }

        /// <summary>
        /// Wired to the grid's SourceUpdated event, which is how row checkbox changes reach
        /// SelectedDC.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get { return new RelayCommand<ExCommandParameter>(Grid_SourceUpdated); }
        }

        /// <summary>
        /// Also used as the Command of the row checkbox in the cell template built by
        /// DataGridColumnShow.
        /// </summary>
        public ICommand DataGridDoubleClickCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(DataGridButtonDoubleClick);
            }
        }

        /// <summary>
        /// Command of the header checkbox created in DataGridColumnShow.
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(CheckAllRow);
            }
        }

        public ICommand BtnAddCommand
        {
            get
            {
                return new RelayCommand<object>(Add);
            }
        }

        public ICommand BtnModifyCommand
        {
            get
            {
                return new RelayCommand<object>(Modify);
            }
        }

        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(Delete);
            }
        }


        public ICommand SelectFjCommand
        {
            get { return new RelayCommand<object>(SelectFj); }
        }

        #region 数据集

        /// <summary>
        /// Reads TableName and EntityName from the base class. The column info for EntityName comes
        /// from the metadata already loaded into entityXml.
        /// </summary>
        public override void Initial()
        {
            //获取对象的字段
            listColNames = _bizLogic.GetTableColNames(TableName);
            //初始化可用的列
            _filedsInfo = _bizLogic.GetEntityColums(entityXml, EntityName);
        }

        /// <summary>
        /// 获取查询所有表记录
        /// </summary>
        private bool GetAllEntityProperty()
        {
            // A null result from the business logic means the metadata could not be loaded. The
            // constructor then skips building columns.
            entityXml = _bizLogic.GetEntityProperty();

            if (entityXml == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将"点击数据表格表头选择列"赋值至数据表格
        /// </summary>
        private void DataGridColumnShow()
        {
            // The cell template is written as XAML text and parsed by XamlReader. The two xmlns
            // declarations let Parse resolve CheckBox and x: names without any further context.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("<DataTemplate ");
            stringBuilder.Append("xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" ");
            stringBuilder.Append("xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">");
            // The row checkbox finds DataGridDoubleClickCommand through the DataContext of the
            // enclosing Window, not through the row item.
            stringBuilder.Append("<CheckBox DataContext=\"{Binding }\" Command=\"{Binding DataContext.DataGridDoubleClickCommand,RelativeSource={RelativeSource Mode=FindAncestor,AncestorType=Window},UpdateSourceTrigger=PropertyChanged}\" ></CheckBox>");
            stringBuilder.Append("</DataTemplate>");

            //新建模板列
            var getBtnEditor = (DataTemplate)XamlReader.Parse(stringBuilder.ToString());

            // The header checkbox uses this view model as its DataContext, so "CheckAll" and
            // "IsAllSelected" resolve here and not against the grid's context.
            var ckAll = new CheckBox();
            ckAll.DataContext = this;
            ckAll.SetBinding(ButtonBase.CommandProperty, new Binding("CheckAll"));
            ckAll.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAllSelected"));
            //使用渲染
            var dgc = new DataGridTemplateColumn();
            dgc.Header = ckAll;
            dgc.CellTemplate = getBtnEditor;
            // This template column is always at index 0. ShowHeadController removes columns only
            // down to index 1, so it keeps this one.
            GridColumnsCollection.Add(dgc);
        }

        /// <summary>
        /// Runs on the UI thread, called from the AsEntity setter. It clears the selection,
        /// rebuilds the column map for the new type and then rebuilds the text columns. Any
        /// exception, including a duplicate header, is logged here and not rethrown.
        /// </summary>
        private void ShowAsEntityData()
        {
            try
            {
                if (AsEntity == null)
                {
                    return;
                }
                ClearCheckBox();
                // The class name is the metadata key; for example, an entity object of class ghs
                // looks up the "ghs" entry.
                ShowEntityData(AsEntity.GetType().Name);
                ShowHeadController();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
            }
        }

        /// <summary>
        /// Reuses the existing dictionary when there is one. A column whose "Visible" attribute is
        /// "Invisible" is skipped. Two visible columns with the same DisplayName make
        /// Dictionary.Add throw, and ShowAsEntityData catches and logs that exception.
        /// </summary>
        private void ShowEntityData(string typeName = "ghs")
        {
            if (declarationColumns != null)
            {
                declarationColumns.Clear();
            }
            else
            {
                declarationColumns = new Dictionary<string, string>();
            }
            // The result is also exposed as EntityAttribute for derived classes.
            entityAttribute = _bizLogic.GetEntityColums(entityXml, typeName);

            foreach (var key in entityAttribute.Keys)
            {
                if (entityAttribute[key]["Visible"].Equals("Invisible"))
                {
                    continue;
                }
                DeclarationColumns.Add(entityAttribute[key]["DisplayName"].ToString(), entityAttribute[key]["Name"]);
            }
        }

        private void ShowHeadController()
        {
            // Stops at i > 0 to keep the checkbox column. With 5 columns it removes indices 4, 3,
            // 2 and 1.
            for (var i = GridColumnsCollection.Count - 1; i > 0; i--)//修改后从最后删除到第一个，倒循环删除，这样漏不了
            {
                GridColumnsCollection.RemoveAt(i);
            }
            //根据实体动态生成表头列
            foreach (var head in DeclarationColumns)
            {
                DataGridColumn bindingColumn;
                DataGridTextColumn column = new DataGridTextColumn();

                column.Header = head.Key;
                // The binding path is the entity's property Name, so each cell shows that property
                // of the row item.
                column.Binding = new System.Windows.Data.Binding(head.Value);
                column.IsReadOnly = true;
                bindingColumn = column;
                // Applies to headers that contain the text for "date" or "time". On a bound
                // column, ClipboardContentBinding falls back to the column's Binding, so this
                // StringFormat lands on the same binding that draws the cell.
                if (bindingColumn.Header.ToString().Contains("日期") || bindingColumn.Header.ToString().Contains("时间"))
                {
                    bindingColumn.ClipboardContentBinding.StringFormat = "yyyy-MM-dd";
                }

                GridColumnsCollection.Add(bindingColumn);
            }
        }


        /// <summary>
        /// 表格数据查询
        /// </summary>
        public void QueryData()
        {
            //异步调用查询
            if (AsEntity != null)
            {
                // Runs on the thread pool and does nothing while no entity type is set.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Waiting on the BeginInvoke operation blocks the worker until the
                        // indicator flag is set on the UI thread.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                        Thread.Sleep(80);
                        int displayCount = 0;
                        ObservableCollection<ParentClass> layimsg = new ObservableCollection<ParentClass>();
                        // Runs the query off the UI thread with the WHERE text from
                        // InputCollection. displayCount receives the total number of matches,
                        // which feeds the pager through NMax.
                        layimsg = QueryExecuteData(InputCollection(), PageSize, PageCurrent, out displayCount);

                        // The bound collection and NMax are changed on the UI thread. Invoke
                        // blocks until that finishes, so the loop below sees the new page.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            DataGridQuickUpdate.CopyCollection(DeclarationsCollection, layimsg);
                            NMax = displayCount;
                        }));

                        // Re-checks rows whose key is already in SelectedDC. A row chosen earlier,
                        // or by select-all, therefore shows as checked again when its page
                        // reloads.
                        var data = DeclarationsCollection.ToList();
                        if (SelectedDC.Count > 0)
                        {
                            foreach (var item in data)
                            {
                                if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                                {
                                    item.Selected = true;
                                }
                            }
                        }
                        // Updates the header checkbox to match the re-marked rows.
                        SelectCheckBox();
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    }
                    catch (Exception ex)
                    {
                        // The indicator is also cleared when the query fails, before the error is
                        // logged.
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                        CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
                    }
                });
            }
        }

        /// <summary>
        /// 查询执行文件
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="currentPage">当前每页</param>
        /// <param name="displayCount">满足查询条件总条数</param>
        protected virtual ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The base class returns an empty page with a count of 0, and derived screens override
            // it with the real query.
            displayCount = 0;
            var observableCollection = new ObservableCollection<ParentClass>();
            return observableCollection;
        }

        /// <summary>
        /// 将表单数据转化成查询条件
        /// </summary>
        protected virtual string InputCollection()
        {
            // Builds " WHERE " followed by " AND key = 'value'" for each entry, with single quotes
            // doubled. For example, {Code: "A'B"} gives " WHERE  AND Code = 'A''B'". A null value
            // is written as '', and an empty QueryDic gives just " WHERE ".
            StringBuilder result = new StringBuilder();
            result.Append(" WHERE ");
            foreach (var wdFiled in queryDic)
            {
                result.AppendFormat(" AND {0} = '{1}'", wdFiled.Key, wdFiled.Value == null ? null : wdFiled.Value.Replace("'", "''"));
            }
            return result.ToString();
        }

        #endregion 数据集

        #region 业务逻辑

        /// <summary>
        /// Shows all three buttons and sets the base class's IsDataGridVisibility to false.
        /// </summary>
        public void SetBtnEnable()
        {
            BtnAddVisibility = Visibility.Visible;
            BtnModifyVisibility = Visibility.Visible;
            BtnDeleteVisibility = Visibility.Visible;
            IsDataGridVisibility = false;
        }

        /// <summary>
        /// Replaces SelectedDC with a new empty dictionary and unchecks the header. Rows' Selected
        /// flags are left as they are.
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 判断所有对象的选择状态
        /// </summary>
        protected void SelectCheckBox()
        {
            // The header is checked only when the page has rows and none are unselected. With 3
            // rows and 2 selected it becomes false. An empty page leaves IsAllSelected unchanged.
            if (DeclarationsCollection.Count(b => !b.Selected) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
                return;
            }

            if (DeclarationsCollection.Count(b => !b.Selected) > 0)
            {
                IsAllSelected = false;
                return;
            }
        }

        /// <summary>
        /// 全选checkbox事件
        /// </summary>
        /// <param name="selected"></param>
        public void IfAllSelectMethod(bool selected)
        {
            // Runs on the thread pool. Selecting fetches every matching row as one page of size
            // NMax, so SelectedDC covers all pages and not just the visible one. Deselecting
            // empties it.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    // Only the rows on the current page get their Selected flag changed here.
                    // Other pages are re-marked from SelectedDC when QueryData loads them.
                    DeclarationsCollection.ToList().ForEach(b => { b.Selected = selected; });
                    ObservableCollection<ParentClass> collection = new ObservableCollection<ParentClass>();
                    if (selected)
                    {
                        int displayCount;
                        collection = QueryExecuteData(InputCollection(), NMax, 1, out displayCount);
                        SelectedDC.Clear();
                        foreach (var item in collection)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    // Hook for derived classes to react after the selection changes.
                    UnionValue();
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "全选数据异常");
                }
            });
        }

        /// <summary>
        /// 保存已选中数据
        /// </summary>
        public void SelectedCustomsCollection()
        {
            // Syncs SelectedDC with the current page. Selected rows are added or replace the
            // stored entity under their key, and unselected rows are removed. Keys from other
            // pages stay untouched.
            try
            {
                if (DeclarationsCollection.Count > 0)
                {

                    foreach (var remainder in DeclarationsCollection)
                    {
                        if (remainder.Selected == true)
                        {
                            if (SelectedDC.ContainsKey(remainder.GetPrimaryKeyValue()))
                            {
                                SelectedDC[remainder.GetPrimaryKeyValue()] = remainder;
                                continue;
                            }
                            else
                            {
                                SelectedDC.Add(remainder.GetPrimaryKeyValue(), remainder);
                                continue;
                            }
                        }


                        if (SelectedDC.ContainsKey(remainder.GetPrimaryKeyValue()))
                        {
                            SelectedDC.Remove(remainder.GetPrimaryKeyValue());
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
            }
        }

        /// <summary>
        /// 修改权限按钮
        /// </summary>
        protected virtual void UnionValue()
        {
        }

        /// <summary>
        /// Hook called by the SelectItem setter whenever a non-null row is set.
        /// </summary>
        public virtual void GetData()
        {
        }

        #endregion 业务逻辑

        #region 增删改操作

        /// <summary>
        /// The base returns true. Add clears the selection for any non-null result, true or false,
        /// and does nothing more only when the result is null.
        /// </summary>
        protected virtual Nullable<bool> ShowAddView(object thisWindow)
        {
            return new Nullable<bool>(true);
        }

        protected void Add(object parentWindow)
        {
            try
            {
                var result = ShowAddView(parentWindow);
                if (result != null)
                {
                    ClearCheckBox();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView"></param>
        private void Modify(object parentWindow, bool isView)
        {
            // Continues when either a current row or a stored selection exists. The update view
            // opens only when an entity type is set. A non-null result clears the selection,
            // empties the rows and queries again.
            Nullable<bool> b = null;

            if (SelectItem == null)
            {
                if (SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请选择条目进行操作", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
            }
            if (AsEntity != null)
            {
                b = ShowUpdateView(parentWindow, isView);
            }
            if (b != null)
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }

        protected virtual Nullable<bool> ShowUpdateView(object parentWindow, bool isView)
        {
            return new Nullable<bool>(true);
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="parentWindow"></param>
        private void Modify(object parentWindow)
        {
            // The button path opens the editable view, while the double-click path passes isView
            // true.
            Modify(parentWindow, false);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="window"></param>
        private void Delete(MetroWindow window)
        {
            try
            {
                // Both the confirmation count and the DELETE statement come from SelectedDC, so
                // selections made on other pages are included.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请选择条目进行操作", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                string alartSting = "确定要删除" + SelectedDC.Count.ToString() + "项吗";
                Nullable<bool> result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, alartSting, ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                // GetValueOrDefault treats a dialog closed with no answer, which returns null, the
                // same as No.
                if (result.GetValueOrDefault())
                {
                    //等待效果
                    Task.Factory.StartNew(new Action(DataGridDeclarationView_SourceUpdatedDeal));
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
            }
        }

        /// <summary>
        /// Runs on the thread pool. DataGridDelete must run before ClearCheckBox, because it reads
        /// the keys from SelectedDC. Clearing before QueryData keeps deleted keys from being
        /// re-marked on the reloaded page.
        /// </summary>
        private void DataGridDeclarationView_SourceUpdatedDeal()
        {
            #region 等待动画
            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }));
            Thread.Sleep(80);
            DataGridDelete();
            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; DeclarationsCollection.Clear(); }));
            #endregion
            ClearCheckBox();
            QueryData();
        }

        /// <summary>
        /// 表格数据删除
        /// </summary>
        private void DataGridDelete()
        {
            StringBuilder sql = new StringBuilder();
            // The table name is AsEntity's class name, and the key column comes from the first
            // selected entity. For keys "A" and "B'1" this builds "DELETE FROM T WHERE K IN
            // ('A','B''1')". Delete has already made sure SelectedDC is not empty.
            sql.Append("DELETE FROM " + AsEntity.GetType().Name + " WHERE " + SelectedDC.FirstOrDefault().Value.GetPrimaryKeyName() + " IN (");
            foreach (var selected in SelectedDC)
            {
                sql.Append("'" + selected.Key.Replace("'", "''") + "',");
            }
            // Drops the trailing comma left by the loop.
            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");
            _bizLogic.ExecuteSql(sql.ToString());
        }

        /// <summary>
        /// Wraps a collection change event into an EditDataResult marked as an edit and applies it
        /// to the grid.
        /// </summary>
        protected void OnChangedDatasChanged(object sender, CollectionChangedEventArgs e)
        {
            UpdateEditData(new EditDataResult((ParentClass)e.Entity, e.EditAction, true));
        }

        /// <summary>
        /// Results not marked as edits are ignored. Add and Delete work on the new items after
        /// removing duplicates by primary key, keeping the first of each.
        /// </summary>
        protected void UpdateEditData(EditDataResult result)
        {
            if (!result.IsEdit)
            {
                return;
            }
            var editDatas = result.NewEditDatas.GroupBy(p => p.GetPrimaryKeyValue()).Select(g => g.First());
            switch (result.EditAction)
            {
                case EditAction.Add:
                    foreach (var item in editDatas)
                    {
                        RefreshCollection(item, string.Empty);
                    }
                    break;
                case EditAction.Modify:
                    // When the old and new counts differ, each new item is first refreshed under
                    // its own key. After that, the index-paired pass below runs over the old
                    // items.
                    if (result.OldEditDatas.Count != result.NewEditDatas.Count)
                    {
                        foreach (var item in result.NewEditDatas)
                        {
                            RefreshCollection(item, item.GetPrimaryKeyValue());
                        }
                    }
                    // Pairs old and new items by index. The old item's key decides which
                    // SelectedDC entry is replaced.
                    for (int i = 0; i < result.OldEditDatas.Count; i++)
                    {
                        RefreshCollection(result.NewEditDatas[i], result.OldEditDatas[i].GetPrimaryKeyValue());
                    }
                    break;
                case EditAction.Delete:
                    foreach (var item in editDatas)
                    {
                        // Removes by reference first. Otherwise it removes the first row whose
                        // primary key matches.
                        if (DeclarationsCollection.Remove(item))
                        {
                            continue;
                        }
                        var existing = DeclarationsCollection.FirstOrDefault(p => p.GetPrimaryKeyValue().Equals(item.GetPrimaryKeyValue()));
                        if (existing != null)
                        {
                            DeclarationsCollection.Remove(existing);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty keyValue means insert: a copy is appended, becomes SelectItem, NMax grows by 1
        /// and the header is unchecked. Otherwise the row to replace is SelectItem when nothing is
        /// selected, or else the first entry of SelectedDC.
        /// </summary>
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            CommonFunctions.SetDefultTimeToNull(dataEntity);
            if (string.IsNullOrEmpty(keyValue))
            {
                ParentClass newEntity = CommonFunctions.GetCopyObject<ParentClass>(dataEntity);
                DeclarationsCollection.Add(newEntity);
                SelectItem = newEntity;
                NMax += 1;
                IsAllSelected = false;
                return;
            }

            bool isCurrent = false;
            ParentClass current;
            if (!SelectedDC.Any())
            {
                isCurrent = true;
                current = SelectItem;
            }
            else
            {
                current = SelectedDC.Values.First();
                if (SelectItem == current)
                {
                    isCurrent = true;
                }
            }
            if (current == null)
            {
                return;
            }
            string currentKey = current.GetPrimaryKeyValue();
            // Every row whose key equals the current row's key is replaced by dataEntity, not only
            // the first one.
            for (int i = 0; i < DeclarationsCollection.Count; i++)
            {
                if (DeclarationsCollection[i].GetPrimaryKeyValue().Equals(currentKey))
                {
                    DeclarationsCollection[i] = dataEntity;
                }
            }
            // The SelectedDC entry is looked up under keyValue. If it exists, it is swapped to the
            // new entity, which is then flagged as selected.
            if (SelectedDC.ContainsKey(keyValue))
            {
                SelectedDC[keyValue] = dataEntity;
                dataEntity.Selected = true;
            }
            // SelectItem moves to the new entity only if it was the row being replaced. That
            // assignment also triggers GetData.
            if (isCurrent)
            {
                SelectItem = dataEntity;
            }
        }

        /// <summary>
        /// Only a change raised by a CheckBox updates SelectedDC, using the row entity from its
        /// DataContext. The header state and the UnionValue hook run for any source.
        /// </summary>
        private void Grid_SourceUpdated(ExCommandParameter parameter)
        {
            var args = parameter.EventArgs as DataTransferEventArgs;
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                var entity = ((CheckBox)args.OriginalSource).DataContext as ParentClass;
                if (entity.Selected)
                {
                    if (!SelectedDC.ContainsKey(entity.GetPrimaryKeyValue()))
                    {
                        SelectedDC.Add(entity.GetPrimaryKeyValue(), entity);
                    }
                }
                else
                {
                    if (SelectedDC.ContainsKey(entity.GetPrimaryKeyValue()))
                    {
                        SelectedDC.Remove(entity.GetPrimaryKeyValue());
                    }
                }
            }
            SelectCheckBox();
            UnionValue();
        }

        /// <summary>
        /// Acts on the left button only. It walks up the visual tree from the clicked element.
        /// Reaching a CheckBox first ends without action, so checkbox clicks never open the view.
        /// Reaching a DataGridRow while the grid has a selection opens Modify in view mode, with
        /// the command parameter as the parent window.
        /// </summary>
        private void DataGridButtonDoubleClick(ExCommandParameter parameter)
        {
            try
            {
                var args = (MouseButtonEventArgs)parameter.EventArgs;
                if (args.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                var element = args.OriginalSource as DependencyObject;
                while (element != null)
                {
                    if (element is CheckBox)
                    {
                        return;
                    }
                    if (element is DataGridRow)
                    {
                        if (((DataGrid)parameter.Sender).SelectedItem != null)
                        {
                            Modify(parameter.Parameter, true);
                        }
                        return;
                    }
                    element = VisualTreeHelper.GetParent(element);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "风险防控数据处理异常");
            }
        }

        /// <summary>
        /// Reads IsAllSelected after the header checkbox has already written its new state.
        /// </summary>
        private void CheckAllRow()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        #endregion 增删改操作

        #region 附件上传删除
        /// <summary>
        /// SetFilePath runs even when the dialog was cancelled, in which case FjPath is empty.
        /// </summary>
        private void SelectFj(object b)
        {
            try
            {
                //打开文件对话框
                OpenFjFileDialog();
                SetFilePath();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "选择附件异常");
            }
        }

        private void OpenFjFileDialog()
        {
            FjPath = string.Empty;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Only template files with the .dot, .dotx or .dotm extensions are offered.
            openFileDialog.Filter = "报告模板文件|*.dot;*.dotx;*.dotm";
            var result = openFileDialog.ShowDialog();
            if (result != null)
            {
                if (result.GetValueOrDefault())
                {
                    // Multiselect is off by default, so FileNames holds the single chosen file.
                    FjPath = openFileDialog.FileNames[0];
                }
            }
        }

        protected virtual void SetFilePath()
        {
        }

        /// <summary>
        /// 附件删除
        /// </summary>
        protected bool DeleteFj(DradaZo.FjType type)
        {
            // The stored file name on the record is cleared synchronously before the remote delete
            // starts. The method returns true without waiting for the background task.
            bool flag = false;
            _bizLogic.ExecuteSql(_bizLogic.GetUpdateFjNameSql(this.TableName, this.KeyFiled, this.KeyValue, ""));
            flag = true;
            Task.Factory.StartNew(() =>
            {
                int delCount = 0;
                ETRIMP_BusinessLogic.OSSAccessDto result = null;
                try
                {
                    // The first element of the returned list is parsed as an int. The remote
                    // delete is attempted only when it is 0, using the access details from the out
                    // parameter.
                    var list = _bizLogic.CheckCloudAccess(type, out result);
                    delCount = int.Parse(list[0].ToString());
                    if (delCount == 0)
                    {
                        delCount = _bizLogic.DeleteFileFromCloud(result, this.KeyValue);
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "附件删除异常");
                }
            });
            return flag;
        }

        /// <summary>
        /// 表格附件上传
        /// </summary>
        /// <param name="type">ProDeclareFileType中的值转换后类型</param>
        protected bool UploadFj(DradaZo.FjType type)
        {
            bool flag = false;
            Task.Factory.StartNew(() =>
            {
                // The file name part of the resolved path is used as the operation label, the log
                // entry and the name stored on the record.
                var path = Path.GetFileName(_bizLogic.GetReportFormatFilePath((FjPath)));

                var fjData = new FjOperateEntity(path, OperateType.Upload, OperateStatus.Doing);

                // Adds an entry with status Doing to the shared RiskControlViewModel.Instence. The
                // entry moves to Success or Error below.
                RiskControlViewModel.Instence.AddFjOperateInfo(fjData);
                try
                {
                    ETRIMP_BusinessLogic.OSSAccessDto result = null;

                    var list = _bizLogic.CheckCloudAccess(type, out result);
                    int uploadCount = int.Parse(list[0].ToString());

                    // A non-zero access check marks the operation as failed without trying the
                    // upload.
                    if (uploadCount != 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            fjData.OptStatus = OperateStatus.Error;
                            OperationLog.WriteLog(path, "上传失败", DateTime.Now);
                        }));
                    }
                    else
                    {
                        uploadCount = _bizLogic.UpLoadFileToCloud(result, FjPath, this.KeyValue);
                        // A return value of 0 from the upload leads to storing the file name on
                        // the record and flagging the matching grid row.
                        if (uploadCount == 0)
                        {
                            _bizLogic.ExecuteSql(_bizLogic.GetUpdateFjNameSql(this.TableName, this.KeyFiled, this.KeyValue, path));
                            flag = true;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Looks up the row by key in the DeclarationsCollection of the
                                // main view's RCBaseViewModel, not in this view model's rows.
                                var entity = ((RCBaseViewModel)RiskControlViewModel.Instence.BaseViewModel).DeclarationsCollection.SingleOrDefault(p => p.GetPrimaryKeyValue() == this.KeyValue);
                                if (entity != null)
                                {
                                    // The flag is set through dynamic, so the row's runtime type
                                    // must expose a settable IsHaveFj. Otherwise the runtime
                                    // binder throws, and the outer catch logs the error.
                                    dynamic fjEntity = entity;
                                    fjEntity.IsHaveFj = true;
                                }
                                fjData.OptStatus = OperateStatus.Success;
                                OperationLog.WriteLog(path, "上传成功", DateTime.Now);
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "附件上传异常");
                    fjData.OptStatus = OperateStatus.Error;
                    OperationLog.WriteLog(path, "上传失败", DateTime.Now);
                }
                // Runs after success, an access failure or an exception alike, so CountFinish
                // counts finished upload attempts.
                RiskControlViewModel.Instence.CountFinish = RiskControlViewModel.Instence.CountFinish + 1;
            });
            return flag;
        }


        #endregion 附件上传删除
    }
}
