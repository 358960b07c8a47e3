/*
 * Backs a paged user-list screen: it loads one page of user_info rows from the server database
 * into DeclarationsCollection and tracks checked rows across pages in SelectedDC. It also opens
 * the add and edit dialog and deletes the checked rows. Queries, select-all and delete run on
 * background tasks. Each marshals WaitImg and collection updates back through the WPF dispatcher.
 * After a successful add, edit or delete, the code resets the check state with ClearCheckBox and
 * then reloads the page with QueryData. SelectedDC stays null until ClearCheckBox first runs, so
 * that call must come before any command or query that reads it.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using Entities;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvmeBex;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using ElraDor.Server.Views;
using ElraDor.Server.ViewModels;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 用户管理
    /// </summary>
    public class UserManagerViewModel : ObservableObject
    {
        //定义数据库访问对象
        readonly DataOperate dataOper = new DataOperate();

        #region 属性事件
        /// <summary>
        /// Rows of the current page bound to the grid; QueryData refills it in place through
        /// DataGridQuickUpdate.CopyCollection rather than replacing the instance.
        /// </summary>
        private ObservableCollection<Entities.user_info> m_DeclarationsCollection;
        public ObservableCollection<Entities.user_info> DeclarationsCollection
        {
            get { return m_DeclarationsCollection; }
            set
            {
                if (value.Count == 0)
                {
                    var resList = new ObservableCollection<Entities.user_info>();
                    resList.Add(new Entities.user_info());
                    m_DeclarationsCollection = resList;
                }
                m_DeclarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        private bool m_IsAllSelected = false;
        /// <summary>
        /// Header check state. SelectedAllCheckBox sets it from the rows, and CheckAll passes its
        /// current value to IfAllSelectMethod.
        /// </summary>
        public bool IsAllSelected
        {
            get { return m_IsAllSelected; }
            set
            {
                m_IsAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// Row the grid currently has selected. QueryData sets it to the first row after each load,
        /// and ShowUpdateView falls back to it when nothing is checked.
        /// </summary>
        private Entities.user_info m_SelectItem;

        /// <summary>
        /// 单条选择项
        /// </summary>
        public Entities.user_info SelectItem
        {
            get { return m_SelectItem; }
            set
            {
                m_SelectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }


        /// <summary>
        /// Checked records keyed by GetPrimaryKeyValue(), kept across page changes. It can hold
        /// keys from pages not currently shown, for example after select-all. It is replaced by a
        /// new empty dictionary in ClearCheckBox.
        /// </summary>
        protected Dictionary<string, Entities.user_info> SelectedDC;

        private string _declarationSorting;
        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }

        public int CurrentPage { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        private int m_PageCurrent = 0;
        public int PageCurrent
        {
            get { return m_PageCurrent; }
            set
            {
                m_PageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        private int m_PageSize;
        /// <summary>
        /// 每页显示行数
        /// </summary>
        public int PageSize
        {
            get { return m_PageSize; }
            set
            {
                m_PageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        private int m_NMax;
        /// <summary>
        /// Receives the total record count returned by the paged query in QueryData.
        /// IfAllSelectMethod uses it as a page size to fetch every record in one page.
        /// </summary>
        public int NMax
        {
            get { return m_NMax; }
            set
            {
                m_NMax = value;
                RaisePropertyChanged("NMax");
            }
        }

        private IList<int> _pageSizeList;

        public IList<int> PageSizeList
        {
            get
            {
                return _pageSizeList;
            }
            set
            {
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        #region 等待

        private bool m_WaitImg;

        /// <summary>
        /// Drives the wait indicator. It is always set through the dispatcher, because the
        /// background tasks below change it.
        /// </summary>
        public bool WaitImg
        {
            get { return m_WaitImg; }
            set
            {
                m_WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        #endregion

        #endregion

        #region 命令

        /// <summary>
        /// 搜索条件改变
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get { return new RelayCommand<ExCommandParameter>(DataGridDeclaration_SourceUpdatedMethod); }
        }

        /// <summary>
        /// Runs when a binding pushes a value to its target in the grid. Only updates that
        /// originate from a CheckBox change SelectedDC. A checked row not yet in the dictionary is
        /// added, and an unchecked row that is present is removed. Any other source only recomputes
        /// the header box.
        /// </summary>
        private void DataGridDeclaration_SourceUpdatedMethod(ExCommandParameter args)
        {
            var e = (System.Windows.Data.DataTransferEventArgs)args.EventArgs;
            if ((e.OriginalSource.GetType() == typeof(CheckBox)))
            {
                // The CheckBox's DataContext is the bound user_info row, and its Selected flag has
                // already been updated by the binding.
                var m_DataContext = ((CheckBox)e.OriginalSource).DataContext as Entities.user_info;
                if (m_DataContext.Selected && !SelectedDC.ContainsKey(m_DataContext.GetPrimaryKeyValue()))
                {
                    SelectedDC.Add(m_DataContext.GetPrimaryKeyValue(), m_DataContext);
                }
                else if (!m_DataContext.Selected && SelectedDC.ContainsKey(m_DataContext.GetPrimaryKeyValue()))
                {
                    SelectedDC.Remove(m_DataContext.GetPrimaryKeyValue());
                }
            }
            // Runs for every source update so the header reflects the rows after each single
            // toggle.
            SelectedAllCheckBox();
            return;
        }

        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get { return new RelayCommand(CheckAllMethod); }
        }

        private void CheckAllMethod()
        {
            // IsAllSelected already holds the header's new value through its binding when the
            // command fires, so that value decides whether to check or clear everything.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand BtnAddCommand
        {
            get { return new RelayCommand<object>(BtnAddCommandMethod); }
        }

        /// <summary>
        /// Opens the add dialog owned by the window passed as the parameter. Initial() is called
        /// before ThisWin is set and before ShowDialog.
        /// </summary>
        private void BtnAddCommandMethod(object para)
        {
            try
            {
                var UserInfoView = new ModifyOrAddUser();
                UserInfoView.IsAddIcoVisibility = System.Windows.Visibility.Visible;
                UserInfoView.Owner = para as Window;
                var ViewModel = (ModifyOrAddUserViewModel)UserInfoView.DataContext;
                ViewModel.Initial();
                ViewModel.ThisWin = UserInfoView;
                var dialogResult = UserInfoView.ShowDialog();
                // Reloads whenever the dialog returns any value, true or false. It clears checks
                // first so stale keys do not survive the reload.
                if (dialogResult.HasValue)
                {
                    ClearCheckBox();
                    DeclarationsCollection.Clear();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "添加数据错误！");

            }
        }

        /// <summary>
        /// 修改命令
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get { return new RelayCommand<object>(BtnModifyCommandMethod); }
        }

        private void BtnModifyCommandMethod(object para)
        {
            OpenUpdateForm(para, false);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get { return new RelayCommand<MetroWindow>(BtnDeleteCommandMethod); }
        }

        /// <summary>
        /// Deletes every key in SelectedDC after confirmation, which can include rows on other
        /// pages. The empty check here is what keeps DeleteData from running with no keys.
        /// </summary>
        private void BtnDeleteCommandMethod(MetroWindow args)
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择要删除的记录！", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                string strInfo = "您确定要删除" + SelectedDC.Count()+ "条数据吗？";
                var boxResult = ETRIMP_MessageBoxWPF.Show(null, strInfo, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                if (boxResult == true)
                {
                    // The delete and reload run off the UI thread. WaitImg and the collection
                    // clear are dispatched back, and any exception is logged and shown in a
                    // message box from the dispatcher.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = true;
                            }));

                            // Pauses 80 ms after showing the wait indicator before touching the
                            // database.
                            Thread.Sleep(80);

                            DeleteData();

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = false;
                                DeclarationsCollection.Clear();
                            }));

                            // Check state is reset before QueryData so the reload restores no
                            // ticks for the deleted keys.
                            this.ClearCheckBox();

                            //重绑定一下，当前的数据
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "删除数据错误！");

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.WaitImg = false;
                                ETRIMP_MessageBoxWPF.Show(null, "删除数据时发生异常，如果您无法自行解决问题，请尝试联系我们为您提供支持", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                            }));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "删除数据错误！");
            }
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        public ICommand DataGridDoubleClickCommand
        {
            get { return new RelayCommand<ExCommandParameter>(DataGridDoubleClick); }
        }

        /// <summary>
        /// Opens the record in view-only mode on a left double-click over a grid row. Other mouse
        /// buttons are ignored.
        /// </summary>
        private void DataGridDoubleClick(ExCommandParameter args)
        {
            try
            {
                //e.OriginalSource 为当前双击选择的行
                var e = (MouseButtonEventArgs)args.EventArgs;
                DependencyObject d;
                if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
                {
                    return;
                }
                d = e.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element until it reaches a
                // DataGridRow. It stops without opening anything if it reaches the root (null) or
                // passes through a CheckBox, so double-clicking a row's checkbox or empty grid
                // area does nothing.
                while (!(d is DataGridRow))
                {
                    if (d == null || d is CheckBox)
                    {
                        return;
                    }
                    d = VisualTreeHelper.GetParent(d);
                }

                // Requires the grid to have a selected item. The command parameter is passed on as
                // the owner window.
                if (((DataGrid)args.Sender).SelectedItem != null)
                {
                    DoubleClickOpenChildForm(args.Parameter);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "双击打开修改窗体错误！");
            }
        }
        #endregion

        #region 帮助方法
        /// <summary> 
        /// 获取检索条件
        /// </summary> 
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private String GetWhereString()
        {
            // No conditions are appended, so every query in this class runs over all user_info
            // rows.
            StringBuilder strWhere = new StringBuilder();
            return strWhere.ToString();
        }

        /// <summary>
        /// Loads the page given by PageSize and PageCurrent on a background task. It shows the wait
        /// indicator, queries, copies the rows into the bound collection on the UI thread, selects
        /// the first row, stores the record count and then re-ticks rows whose keys are in
        /// SelectedDC.
        /// </summary>
        public void QueryData()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // BeginInvoke(...).Wait() blocks the task until the indicator is set, so it is
                    // visible before the query starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.WaitImg = true;
                    })).Wait();

                    Thread.Sleep(80);

                    //查询条件
                    string strWhere = GetWhereString();

                    int recordCount = 0;

                    ObservableCollection<user_info> resultCollection = this.QueryDate(strWhere, PageSize, PageCurrent, out recordCount);

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection<user_info>(DeclarationsCollection, resultCollection);

                        if (DeclarationsCollection.Count > 0)
                        {
                            SelectItem = DeclarationsCollection.First();
                        }

                        // Holds the total number of matching records, not the row count of this
                        // page.
                        NMax = recordCount;
                    }));

                    //恢复已选中记录的勾选状态
                    var currentList = DeclarationsCollection.ToList();
                    if (SelectedDC.Count > 0)
                    {
                        foreach (var item in currentList)
                        {
                            if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                            {
                                item.Selected = true;
                            }
                        }
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));

                    CommonFunctions.WriteExceptionLog(ex, "查询错误！");
                }
            });
        }

        /// <summary> 
        /// 执行条件检索操作
        /// </summary> 
        private ObservableCollection<user_info> QueryDate(String strWhere, int pageSize, int pageIndex, out int recordCount)
        {
            //设置动态库地址
            CommonFunctions.SetDLServerDBPath();

            recordCount = 0;

            // This empty collection is replaced on the next line by one built from the query
            // result.
            ObservableCollection<user_info> dcll = new ObservableCollection<user_info>();

            dcll = new ObservableCollection<user_info>(dataOper.QueryAndPagingGroupBy<user_info>("user_info", strWhere, null, null, pageSize, pageIndex, out recordCount));

            //设置动态库地址切换到企业库
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                CommonFunctions.SetDLCompanyDBPath();
            }

            return dcll;
        }

        /// <summary>
        /// Resets selection state: it unticks the header and replaces SelectedDC with a new empty
        /// dictionary. It is also what first creates SelectedDC.
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, user_info>();
        }

        /// <summary>
        /// 根据各行勾选状态设置全选框
        /// </summary>
        private void SelectedAllCheckBox()
        {
            if (DeclarationsCollection.Count(d => d.Selected == false) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(d => d.Selected == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// Ticks or unticks every visible row, then mirrors the choice in SelectedDC for all
        /// records, not just this page. When checking, it re-queries page 1 with NMax as the page
        /// size. For example, with NMax = 37 and PageSize = 10, one query returns all 37 rows and
        /// all 37 keys go into the dictionary.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.WaitImg = true;
                    })).Wait();

                    Thread.Sleep(80);

                    // Row Selected flags are set from the task thread. The grid's checkboxes
                    // update through the rows' own change notification.
                    DeclarationsCollection.ToList().ForEach(item => item.Selected = bl);

                    if (bl == true)
                    {
                        int recordCount;
                        ObservableCollection<user_info> allCollection = this.QueryDate(GetWhereString(), NMax, 1, out recordCount);

                        // The dictionary is cleared before refilling, so Add cannot meet a key
                        // already present from earlier single ticks.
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

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.WaitImg = false;
                    }));

                    CommonFunctions.WriteExceptionLog(ex, "全选操作错误！");
                }
            });
        }

        /// <summary>
        /// Reconciles SelectedDC with the Selected flags of the visible rows. A ticked row already
        /// present has its entry replaced with the current instance, an unticked row present is
        /// removed, and a ticked row absent is added. Keys of rows not on this page are left as
        /// they are.
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                if (DeclarationsCollection.Count() > 0)
                {
                    bool IsSelect;
                    foreach (var item in DeclarationsCollection)
                    {
                        IsSelect = false;
                        if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                        {
                            IsSelect = true;
                        }

                        if (IsSelect == true)
                        {
                            if (item.Selected == true)
                            {
                                SelectedDC[item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                SelectedDC.Remove(item.GetPrimaryKeyValue());
                            }
                        }
                        else if (item.Selected == true)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CheckBox复选框集合操作错误！");
            }
            return;
        }

        #region 双击打开修改窗体
        /// <summary>
        /// Double-click path: it opens the same dialog as modify, but with isView true.
        /// </summary>
        protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            OpenUpdateForm(parentWindow, true);
        }
        #endregion

        #region 打开修改窗口
        /// <summary>
        /// 打开修改窗口
        /// </summary>
        /// <param name="parentWindow">父类窗口</param>
        /// <param name="isView">
        /// true 查看界面
        /// false 修改界面
        /// </param>
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            // Shows an error only when there is neither a grid selection nor a checked record.
            // Otherwise it opens the dialog and reloads only if the dialog returns true.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择您要修改的记录。", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
            else
            {
                bool? IsSuccess = ShowUpdateView(parentWindow, isView);

                if (IsSuccess == true)
                {
                    ClearCheckBox();
                    DeclarationsCollection.Clear();
                    QueryData();
                }
            }
        }
        #endregion

        #region 调用修改窗口
        /// <summary>
        /// 调用修改窗口
        /// </summary>
        /// <param name="parentWindow">父窗口</param>
        protected bool? ShowUpdateView(object parentWindow, bool isView)
        {
            // A checked record takes priority over the grid selection. With several checked, the
            // first entry the dictionary enumerates is opened.
            Entities.user_info dc = null;
            if (SelectedDC.Count > 0)
            {
                dc = SelectedDC.First().Value;
            }
            else
            {
                dc = SelectItem;
            }
            bool? dialogResult = null;
            var userView = new ModifyOrAddUser();
            userView.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;
            userView.IsMotifyIcoVisibility = System.Windows.Visibility.Visible;
            // The dialog is configured for modification with the add icon hidden. The view model
            // gets the record's User_ID as its key before Initial() loads it.
            userView.WinState = WinModificationState.Modity;

            //打开修改界面设置当前界面模式
            userView.Owner = parentWindow as Window;
            var viewModel = (ModifyOrAddUserViewModel)userView.DataContext;
            viewModel.IsTopEnabled = false;
            viewModel.IsView = isView;
            viewModel.KeyValue = dc.User_ID;
            viewModel.Initial();
            viewModel.ThisWin = userView;
            dialogResult = userView.ShowDialog();
            // The result is true, false or null as returned by ShowDialog, and OpenUpdateForm
            // reloads only on true.
            return dialogResult;
        }
        #endregion

        #region 删除数据
        /// <summary>
        /// 删除数据
        /// </summary>
        protected virtual void DeleteData()
        {
            //设置动态库地址
            CommonFunctions.SetDLServerDBPath();

            // Builds one DELETE statement covering all checked keys, against the server database,
            // then switches back to the company database when a company is logged in.
            StringBuilder sb = new StringBuilder();

            // The key column name comes from the first checked entry. This relies on the caller
            // having checked that SelectedDC is not empty.
            sb.Append("DELETE FROM user_info WHERE " + SelectedDC.FirstOrDefault().Value.GetPrimaryKeyName() + " IN (");

            foreach (var kv in SelectedDC)
            {
                // Each key is wrapped in single quotes, and any single quote inside it is doubled.
                // For keys a and b this produces "IN ('a','b',", and the next step trims the
                // trailing comma.
                sb.Append("'" + kv.Key.Replace("'", "''") + "',");
            }

            //去掉最后一个逗号
            sb.Remove(sb.Length - 1, 1);

            sb.Append(")");

            dataOper.ExecuteSql(sb.ToString());

            //设置动态库地址切换到企业库
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                CommonFunctions.SetDLCompanyDBPath();
            }
        }
        #endregion

        #endregion
    }
}
