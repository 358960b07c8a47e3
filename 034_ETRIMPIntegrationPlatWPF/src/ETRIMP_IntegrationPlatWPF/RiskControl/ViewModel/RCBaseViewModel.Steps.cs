/*
 * Supplies the properties the page tab reads and the small steps that connect the list's commands
 * to its data. Close commands find the target page in the clicked element's DataContext.
 * Select-all writes each row into SelectedDC under its primary key. Paging reloads
 * DeclarationsCollection and NMax from QueryExecuteData. Add and edit open dialogs and log any
 * exception, so it never reaches the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.Model;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// Steps of the risk-control list base that its pieces call and no piece declares: the
    /// obfuscated helpers of the column setup and the menu, and the small steps between the
    /// commands and the list (select-all state, paging, add/open/edit dialogs).
    /// </summary>
    public partial class RCBaseViewModel
    {
        /// <summary>实体属性（表名 -> 属性）</summary>
        private Dictionary<string, Dictionary<string, object>> _entityXml;
        /// <summary>表头（列名 -> 配置）</summary>
        private Dictionary<string, Dictionary<string, string>> _entityColumns;
        /// <summary>加载表头前清空的列映射</summary>
        private Dictionary<string, string> MNqcqP8o7y;

        /// <summary>
        /// Setters raise PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        private Visibility _visibility = Visibility.Visible;
        /// <summary>工作区中该页是否显示</summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; RaisePropertyChanged("Visibility"); }
        }

        private bool _isDeleted;
        /// <summary>该页已标记为关闭</summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; RaisePropertyChanged("IsDeleted"); }
        }

        #region 页签（DefinedTabControl 的页签头读取的成员）
        /// <summary>页签标题 = Header</summary>
        public string CommandName
        {
            get { return Header; }
        }

        /// <summary>页签关闭按钮是否显示 = XVisibility（首页不可关闭）</summary>
        public bool IsSetToolTip
        {
            get { return XVisibility; }
        }

        /// <summary>关闭本页（参数为页签头上的按钮或菜单项，其 DataContext 即本页）</summary>
        public RelayCommand<object> CloseCommand
        {
            // Each read of the property builds a new command. TabOf resolves the argument before
            // the remove command runs.
            get { return new RelayCommand<object>(b => RemoveTabCommand.Execute(TabOf(b))); }
        }

        /// <summary>关闭其他页</summary>
        public RelayCommand<object> ChangeTabCommand
        {
            get { return new RelayCommand<object>(b => RemoveTabWithoutSelfCommand.Execute(TabOf(b))); }
        }

        /// <summary>关闭所有页</summary>
        public RelayCommand<object> CloseAllTabCommand
        {
            get { return RemoveTabAllCommand; }
        }

        /// <summary>
        /// A FrameworkElement stands for the page held in its DataContext. Any other argument, null
        /// included, is passed on unchanged.
        /// </summary>
        private static object TabOf(object element)
        {
            FrameworkElement fe = element as FrameworkElement;
            return fe == null ? element : fe.DataContext;
        }
        #endregion

        private static object HiddenString(int id)
        {
            return DecodeString(id);
        }

        /// <summary>不在 NotVisibleColNames 中的列</summary>
        private bool IsVisibleColumn(KeyValuePair<string, string> column)
        {
            // Visibility is decided by key: a column is shown unless its name appears in
            // NotVisibleColNames.
            return !NotVisibleColNames.Contains(column.Key);
        }

        private static string GetColumnKey(KeyValuePair<string, string> column)
        {
            return column.Key;
        }

        private static string GetColumnValue(KeyValuePair<string, string> column)
        {
            return column.Value;
        }

        /// <summary>菜单结点的标签（为空的结点不打开页面）</summary>
        private static object GetMenuItemTag(TreeViewItem item)
        {
            return item == null ? null : item.Tag;
        }

        /// <summary>菜单结点的标题</summary>
        private static object GetMenuItemHeader(TreeViewItem item)
        {
            // Unlike GetMenuItemTag, this expects a non-null item.
            return item.Header;
        }

        /// <summary>新打开的页以菜单标题为页签标题</summary>
        private static void SetPageHeader(RCBaseViewModel viewModel, string header)
        {
            viewModel.Header = header;
        }

        /// <summary>按当前实体加载实体属性与表头</summary>
        private void InitialEntity(string entityNamespace)
        {
            // When InitDeclarationColumns reports false, EntityXml and EntityAttribute keep their
            // old values. Otherwise columns are loaded by the runtime type name of AsEntity, which
            // must be set, and _entityColumns is published only after that load.
            if (!InitDeclarationColumns())
                return;
            EntityXml = _entityXml;
            LoadDeclarationColumns(AsEntity.GetType().Name);
            EntityAttribute = _entityColumns;
        }

        /// <summary>查询条件恢复默认：清空条件</summary>
        protected virtual void SetQueryDefaultValue()
        {
            QueryDic.Clear();
        }

        /// <summary>全选或全不选当前列表，并同步已选集合</summary>
        private void SelectAllData(bool selected)
        {
            // Runs synchronously on the UI thread. Selecting uses the indexer, so a row already in
            // SelectedDC is replaced rather than added twice. Deselecting removes the row by the
            // same primary key.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                foreach (ParentClass item in DeclarationsCollection)
                {
                    item.Selected = selected;
                    string key = item.GetPrimaryKeyValue();
                    if (selected)
                        SelectedDC[key] = item;
                    else
                        SelectedDC.Remove(key);
                }
            }));
        }

        /// <summary>
        /// Both refresh steps recompute the select-all state through CheckAllSelected.
        /// </summary>
        private void RefreshSelectionState()
        {
            CheckAllSelected();
        }

        private void RefreshIsAllSelected()
        {
            CheckAllSelected();
        }

        /// <summary>单击行：该行成为当前行</summary>
        private void OnSelectItemChanged(object sender)
        {
            // Senders other than a DataGrid are ignored. A selected item that is not a ParentClass
            // sets SelectItem to null.
            DataGrid grid = sender as DataGrid;
            if (grid != null)
                SelectItem = grid.SelectedItem as ParentClass;
        }

        /// <summary>新增：打开新增界面，成功后把新记录加入列表 (a failure is logged, as the page's import and export commands do)</summary>
        private void AddRecord(object parentWindow)
        {
            try
            {
                EditDataResult result = ShowAddView(parentWindow);
                // A dialog that returns null or IsEdit false leaves the list unchanged.
                if (result != null && result.IsEdit)
                    UpdateEditData(result);
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }

        /// <summary>修改当前选中的记录 (a failure is logged, as the page's import and export commands do)</summary>
        private void UpdateSelectedRecord(object parentWindow)
        {
            try
            {
                UpdateData(parentWindow, false);
            }
            catch (Exception ex)
            {
                ETRIMP_Utility.Log(ex, (String)UIHelper.GetResource("_SLogTitle_ExceptionMessage"));
            }
        }

        /// <summary>编辑界面（修改）</summary>
        private object ShowEditView(object parentWindow)
        {
            return ShowUpdateView(parentWindow, false);
        }

        /// <summary>打开明细</summary>
        private void OpenItem(object parentWindow, bool isView)
        {
            UpdateData(parentWindow, isView);
        }

        /// <summary>导出</summary>
        protected void ExportData(object parentWindow)
        {
            CommonExport(parentWindow);
        }

        /// <summary>子项编辑：以查看方式打开当前记录</summary>
        private void PollingPassCustomsDate(object parentWindow, bool isView)
        {
            OpenUpdateForm(parentWindow, isView);
        }

        /// <summary>当前页：按页码与每页条数重新取数</summary>
        private void LoadPageData()
        {
            int count;
            // Fetches one page with the current conditions. The out count is the total across all
            // pages and drives the pager through NMax.
            ObservableCollection<ParentClass> collection = QueryExecuteData(InputCollection(), PageSize, PageCurrent, out count);
            DeclarationsCollection = collection;
            NMax = count;
        }

        /// <summary>查询后表头：按实体的列配置重建表格列</summary>
        private void FillAllColToTreeView()
        {
            // Columns are built once per page. When the grid already has columns, a new query
            // keeps them.
            if (AsEntity != null && GridColumnsCollection.Count == 0)
                Application.Current.Dispatcher.Invoke(new Action(SetDataGridColumns));
        }

        /// <summary>分页控件：总条数不少于当前页已显示的条数</summary>
        private void PaginationWidgetMethod()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Raises the total when it is below the number of rows shown, e.g. NMax 0 with 20
                // rows becomes 20. A larger total is kept.
                if (NMax < DeclarationsCollection.Count)
                    NMax = DeclarationsCollection.Count;
            }));
        }

        /// <summary>双击行：以查看方式打开该行</summary>
        private void ChangeAppearance(ElraDor.Interactivity.ExCommandParameter param)
        {
            // Without a parameter or sender, the child form opens with a null owner window.
            DoubleClickOpenChildForm(param == null || param.Sender == null ? null : Window.GetWindow(param.Sender));
        }

        /// <summary>是否在构造时组合当前的筛选条件（子页按需重写）</summary>
        protected virtual bool NeedCompositionFilters()
        {
            // Returns false by default, so filters are composed only when a derived page overrides
            // this.
            return false;
        }

        protected virtual void CompositionCurrentFilters()
        {
        }
    }
}
