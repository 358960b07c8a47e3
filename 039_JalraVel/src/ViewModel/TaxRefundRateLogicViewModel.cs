/*
 * Drives a WPF screen that pages through tax refund rate records, filters them and exports them.
 * The constructor loads entity settings, builds read-only grid columns from the "D_SLWK2" column
 * group, shows the code table version state and registers a callback with a shared window
 * switcher. Each query runs on a background task. The task turns the current filter properties
 * into a WHERE fragment, fetches one page through TaxRefundRateLogic, rewrites the flag fields
 * into text keys and hands the rows back to the UI thread. Export reuses the same WHERE fragment
 * and column group and passes them to an export dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalraVelBizLogic;
using Entities;
using System.Windows.Input;
using ElraDor.Helper;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using System.Data;
using ETRIMP_Common;
using System.Windows;
using ElraDor.WPFControl;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace JalraVel.ViewModel
{
    /// <summary>
    /// 税率文档逻辑视图模型,处理界面上的交互操作，并加以逻辑处理反馈给界面
    /// </summary>
    public partial class TaxRefundRateLogicViewModel : ObservableObject
    {
        /// <summary>
        /// Shared by loading, paging queries and export counts; only InitialEntityColumn creates
        /// its own separate TaxRefundRateLogic instance.
        /// </summary>
        private readonly TaxRefundRateLogic _cmCodeLogic;
        /// <summary>
        /// Static, so every instance of this view model adds its callback to the same switcher
        /// under the WindowOne key.
        /// </summary>
        private static readonly HomeWindowSwitcher WindowSwitcher = new HomeWindowSwitcher();
        /// <summary>
        /// Defaults are set before the try block, so the bound collections exist even if loading
        /// fails. Inside the try, GetEntityPro must run before InitialEntityColumn, which reads
        /// entityXml. InitialEntityColumn must in turn run before CreateDynDataColumns, which reads
        /// entityCols.
        /// </summary>
        public TaxRefundRateLogicViewModel()
        {
            this.IsQuanBu = true;
            this.ShowGridColumn = new ObservableCollection<DataGridColumn>();
            this.PageCmSZ = "";
            this.ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            // Same default page size that ResetQuery restores.
            this.PageSize = 200;
            this._cmCodeLogic = new TaxRefundRateLogic();
            this.PageCurrent = 1;
            this.PageSizeList = new List<int>();
            this.SZSource = new Dictionary<string, string>();
            CopyRight = "";
            try
            {
                //查询实体
                this.GetEntityPro();
                this.RefreshVersionInfo();
                this.SetSZCom();
                // The export in SButton_Click selects columns from this same group, so the grid
                // and the export headers stay aligned.
                this.InitialEntityColumn("D_SLWK2");
                this.CreateDynDataColumns();
                // Visibility defaults to Visible, so the text between the grids is hidden only
                // when the area code is empty.
                if (GlobalSystemParam.TheAreaCode == "")
                {
                    LtTextShow = System.Windows.Visibility.Collapsed;
                }
                this.CopyRight = ETRIMP_Common.GlobalSystemParam.CopyRight;
                // Once the switcher invokes SetControlBackGround, the update commands can call the
                // stored action after a successful update.
                WindowSwitcher.Add(ControlPanuleKey.WindowOne, new HomeWindowSwitcher.WindowSwitcherObj(SetControlBackGround));
            }
            catch (Exception ex)
            {
                // A failure at any step is logged and the constructor returns, leaving later steps
                // undone; for example, no grid columns are built if entity loading throws.
                CommonFunctions.WriteExceptionLog(ex, global::JalraVel.Properties.Resources.SQL_14);
            }
        }

        #region 属性,界面绑定

        #region  原来的属性
        //两个datagrid之间
        private Visibility ltTextShow;

        public Visibility LtTextShow
        {
            get
            {
                return ltTextShow;
            }
            set
            {
                ltTextShow = value;
                this.RaisePropertyChanged("LtTextShow");
            }
        }
        #region 实体初始化成员
        /// <summary>
        /// 实体对象集合，用于查询
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> entityXml;
        /// <summary>
        /// 实体属性
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityAttr;
        #endregion

        #region  属性成员
        /// <summary>
        /// 实体对象集合，用于查询
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return entityXml; }
            set { entityXml = value; }
        }
        /// <summary>
        /// 实体属性
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return entityAttr; }
            set { entityAttr = value; }
        }
        /// <summary>
        /// 展示的实体列集合
        /// </summary>
        private Dictionary<string, string> entityCols;
        /// <summary>
        /// 展示的实体列集合
        /// </summary>
        public Dictionary<string, string> EntityColumns
        {
            get { return entityCols; }
            set { entityCols = value; }
        }
        /// <summary>
        /// 列表项显示文字集合
        /// </summary>
        private List<string> ListBoxItemList;
        /// <summary>
        /// 商品编码展示成员集合
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> listBoxItems;
        /// <summary>
        /// 商品编码展示成员集合
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return listBoxItems; }
            set { listBoxItems = value; }
        }
        /// <summary>
        /// 当前页索引
        /// </summary>
        private int pageCurrent;
        /// <summary>
        /// 当前页索引
        /// </summary>
        public int PageCurrent
        {
            get { return pageCurrent; }
            set
            {
                pageCurrent = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }
        /// <summary>
        /// 每页数量
        /// </summary>
        private int pageSize;
        /// <summary>
        /// 每页数量
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// 总行数
        /// </summary>
        private int nMax;
        /// <summary>
        /// 总行数
        /// </summary>
        public int NMax
        {
            get { return nMax; }
            set
            {
                nMax = value;
                this.RaisePropertyChanged("NMax");
            }
        }
        /// <summary>
        /// 页数据索引
        /// </summary>
        private IList<int> pageSizeList;
        /// <summary>
        /// 页数据索引
        /// </summary>
        public IList<int> PageSizeList
        {
            // Every read clears the backing list and refills it with 50, 100, 200, 300 and 500.
            // Any list assigned through the setter is therefore overwritten on the next get.
            get
            {
                this.pageSizeList.Clear();
                this.pageSizeList.Add(50);
                this.pageSizeList.Add(100);
                this.pageSizeList.Add(200);
                this.pageSizeList.Add(300);
                this.pageSizeList.Add(500);
                return this.pageSizeList;
            }
            set
            {
                this.pageSizeList = value;
                this.RaisePropertyChanged("PageSizeList");
            }
        }
        /// <summary>
        /// 排序类型
        /// </summary>
        private string sortEnum;
        /// <summary>
        /// 排序类型
        /// </summary>
        public string DeclarationSorting
        {
            // Raises no change notification. GetCmCode resets it to an empty string before each
            // query, so the single sort value it passes is always empty.
            get
            {
                return sortEnum;
            }
            set
            {
                sortEnum = value;
            }
        }
        /// <summary>
        /// 版本号文字
        /// </summary>
        private string currCmCodeVesion;

        public string SlwkVersion
        {
            get { return currCmCodeVesion; }
            set 
            { 
                currCmCodeVesion = value;
                this.RaisePropertyChanged("SlwkVersion");
            }
        }

        private bool quanbu;

        /// <summary>
        /// No clause in CreateQueryDynColumns reads this flag. When it is the selected option, only
        /// the code, name and scope text filters apply.
        /// </summary>
        public bool IsQuanBu
        {
            get { return quanbu; }
            set
            {
                quanbu = value;
                this.RaisePropertyChanged("IsQuanBu");
            }
        }

        private bool tuisui;

        /// <summary>
        /// Adds an equality test of SlwkRefundChgeInfo against resource SQL_7 to the WHERE
        /// fragment.
        /// </summary>
        public bool IsTuiShui
        {
            get { return tuisui; }
            set { tuisui = value;
            this.RaisePropertyChanged("IsTuiShui");
            }
        }

        private bool mianshui;

        /// <summary>
        /// Adds a parenthesised OR group matching resources SQL_4 and SQL_5 in finalTaxPercent or
        /// finalTaxCode.
        /// </summary>
        public bool IsMianShui
        {
            get { return mianshui; }
            set {
                mianshui = value;
                this.RaisePropertyChanged("IsMianShui");
            }
        }

        private bool xiaofei;

        /// <summary>
        /// Forces PageCmSZ to "退税率" in both ResetQuery and CreateQueryDynColumns, so the scope
        /// filter is always applied while this is set.
        /// </summary>
        public bool IsXiaoFeiShui
        {
            get { return xiaofei; }
            set { xiaofei = value;
            this.RaisePropertyChanged("IsXiaoFeiShui");
            }
        }
        private bool butuishui;

        /// <summary>
        /// Adds a parenthesised test that SlwkRefundChgeInfo equals resource SQL_8 or '退免税率'.
        /// </summary>
        public bool IsBuTuiShui
        {
            get { return butuishui; }
            set { butuishui = value;
            this.RaisePropertyChanged("IsBuTuiShui");
            }
        }

        /// <summary>
        /// 界面datagrid对应显示的列
        /// </summary>
        private ObservableCollection<DataGridColumn> showGridColumn;
        /// <summary>
        /// 界面datagrid对应显示的列
        /// </summary>
        public ObservableCollection<DataGridColumn> ShowGridColumn
        {
            get { return showGridColumn; }
            set
            {
                showGridColumn = value;
                this.RaisePropertyChanged("ShowGridColumn");
            }
        }
        /// <summary>
        /// 当前绑定的商品集合
        /// </summary>
        private ObservableCollection<CommodityCode> showCollection;
        /// <summary>
        /// 当前绑定的商品集合
        /// </summary>
        public ObservableCollection<CommodityCode> ShowCollection
        {
            get { return showCollection; }
            set
            {
                showCollection = value;
                this.RaisePropertyChanged("ShowCollection");
            }
        }
        /// <summary>
        /// 适用范围集合
        /// </summary>
        private Dictionary<string, string> szSource;
        /// <summary>
        /// 适用范围集合
        /// </summary>
        public Dictionary<string, string> SZSource
        {
            // Filled by SetSZCom with two entries whose key and value are the same text.
            get { return szSource; }
            set
            {
                szSource = value;
                this.RaisePropertyChanged("SZSource");
            }
        }
        /// <summary>
        /// 当前商品编码文字
        /// </summary>
        private string cmCode;
        /// <summary>
        /// 当前商品编码文字
        /// </summary>
        public string PageCmCode
        {
            get { return cmCode; }
            set
            {
                cmCode = value;
                this.RaisePropertyChanged("PageCmCode");
            }
           
        }
        /// <summary>
        /// 当前商品名称文字
        /// </summary>
        private string cmName;
        /// <summary>
        /// 当前商品名称文字
        /// </summary>
        public string PageCmName
        {
            get { return cmName; }
            set { cmName = value;
            this.RaisePropertyChanged("PageCmName");
            }
        }
        /// <summary>
        /// 当前商品适用范围文字
        /// </summary>
        private string cmSZ;
        /// <summary>
        /// 当前商品适用范围文字
        /// </summary>
        public string PageCmSZ
        {
            get
            {
                return cmSZ;
            }
            set { cmSZ = value;
            this.RaisePropertyChanged("PageCmSZ");
            }
        }
        /// <summary>
        /// 是否等待加载
        /// </summary>
        private bool waitImg;
        /// <summary>
        /// 是否等待加载
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// Set by ResetQuery and consumed by PageCurrentChanged. The first page-change invocation
        /// after a reset clears the flag instead of running a query.
        /// </summary>
        private bool startExecute;

        private string txtNewCmCodeVesion;

        public string NewCmCodeVesion
        {
            get { return txtNewCmCodeVesion; }
            set { txtNewCmCodeVesion = value;
            this.RaisePropertyChanged("NewCmCodeVesion");
            }
        }

        private Visibility VisibleUpdate;

        /// <summary>
        /// Visible only when RefreshVersionInfo finds the installed version ranked below the
        /// available one.
        /// </summary>
        public Visibility AutoUpdateVisibility
        {
            get { return VisibleUpdate; }
            set 
            { 
                VisibleUpdate = value;
                this.RaisePropertyChanged("AutoUpdateVisibility");
            }
        }
        /// <summary>
        /// 返回主界面时执行的动作
        /// </summary>
        private Action ControlBackGround;
        /// <summary>
        /// 版权信息
        /// </summary>
        private string copyright;
        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            get { return copyright; }
            set { copyright = value;
            this.RaisePropertyChanged("CopyRight");
            }
        }


        #endregion
        #endregion

        #region 命令
        #region 视图命令
        /// <summary>
        /// 页码改变
        /// </summary>
        public ICommand PageCurrentChanged
        {
            // Every read returns a new RelayCommand over the same startExecute flag, so state is
            // not lost between command instances.
            get
            {
                return new RelayCommand(() =>
                {
                    if (this.startExecute)
                    {
                        this.startExecute = false;
                    }
                    else
                    {
                        this.Query();
                    }
                });
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryData
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.Query();
                });
            }
        }
        /// <summary>
        /// 列表项改变
        /// </summary>
        public ICommand RDChanged
        {
            get
            {
                // Only clears filters and results; no query runs until QueryData or a later page
                // change fires.
                return new RelayCommand(() =>
                {
                    this.ResetQuery();

                });
            }
        }
        /// <summary>
        /// 打开选项菜单
        /// </summary>
        public ICommand OpenOptionCommand
        {
            get
            {
                return new RelayCommand<object>(OpenOption);
            }
        }
        /// <summary>
        /// 导出按钮
        /// </summary>
        public ICommand BtnExportCommand
        {
            get
            {
                return new RelayCommand<Object>((o) =>
                {
                    SButton_Click(o);
                });
            }
        }
        /// <summary>
        /// 自动更新命令
        /// </summary>
        public ElraDor.Helper.RelayCommand<object> AutoUpdateCommand
        {
            get
            {
                // Any exception in this block is logged rather than rethrown, including a failed
                // DataContext cast or a failure inside the callback.
                return new RelayCommand<object>((o) =>
                {
                    try
                    {
                        AutoUpdateCodeTable auto = new AutoUpdateCodeTable();
                        auto.Owner = o as Window;
                        // Initial must run on the dialog's own view model before ShowDialog, so
                        // the dialog opens already prepared.
                        AutoUpdateCodeTableViewModel autoVm = (AutoUpdateCodeTableViewModel)auto.DataContext;
                        autoVm.Initial();
                        // A null dialog result counts as false, so a window closed without a
                        // result leaves the version display unchanged.
                        if (auto.ShowDialog().GetValueOrDefault())
                        {
                            this.RefreshVersionInfo();
                            // Runs whatever action the switcher last passed to
                            // SetControlBackGround, and only after the dialog confirms an update.
                            this.ControlBackGround();
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, global::JalraVel.Properties.Resources.UpdateException);
                    }
                });
            }
        }

        /// <summary>
        /// 手动更新命令
        /// </summary>
        public ElraDor.Helper.RelayCommand<object> ManualUpdateCommand
        {
            get
            {
                // Unlike the automatic path, this dialog is shown without preparing its view model
                // first. A true result triggers the same refresh and callback.
                return new RelayCommand<object>((o) =>
                {
                    try
                    {
                        ManualUpdateCodeTable auto = new ManualUpdateCodeTable();
                        auto.Owner = o as Window;
                        if (auto.ShowDialog().GetValueOrDefault())
                        {
                            this.RefreshVersionInfo();
                            this.ControlBackGround();
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, global::JalraVel.Properties.Resources.UpdateException);
                    }
                });
            }
        }
        #endregion
        #endregion

        #endregion

        #region 私有方法

        #region 页面设计，可根据自己的需要自由设置
        /// <summary>
        /// sys_entity实体
        /// </summary>
        /// <returns></returns>
        private bool GetEntityPro()
        {
            // The constructor ignores the returned bool; a null result shows up only later, when
            // InitialEntityColumn passes entityXml on.
            this.entityXml = this._cmCodeLogic.GetEntityProperty();   
            if (this.entityXml == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 根据指定组进行展示数据库中选择性展示列
        /// </summary>
        /// <param name="groupCol">组名称</param>
        private void InitialEntityColumn(string groupCol)
        {
            // The dictionary is reused across calls and emptied first, so columns from a previous
            // group never remain.
            if (this.entityCols != null)
            {
                //销毁数据
                this.entityCols.Clear();
            }
            else
            {
                this.entityCols = new Dictionary<string, string>();
            }

            // Only entries from the "SETTING" part of entityXml are read. The result also feeds
            // the export's header selection through EntityAttribute.
            this.entityAttr = new TaxRefundRateLogic().GetEntityColums(this.entityXml, "SETTING");

            foreach (string key in this.entityAttr.Keys)
            {
                // The indexer throws if an entry lacks COL_GROUP, and Add throws on a duplicate
                // COL_NAME; in the constructor both end in the logged catch.
                if (this.entityAttr[key]["COL_GROUP"].Equals(groupCol))
                {
                    this.entityCols.Add(this.entityAttr[key]["COL_NAME"].ToString(),
                        this.entityAttr[key]["COL_TITLE"]);
                }
            }
        }
        /// <summary>
        /// 设置显示列
        /// </summary>
        private void CreateDynDataColumns()
        {
            // Cleared first because ShowGridColumn is the bound collection, so the grid rebuilds
            // from exactly the current entityCols.
            ShowGridColumn.Clear();
            
            foreach (KeyValuePair<string, string> kp in this.entityCols)
            {
                DataGridTextColumn t = new DataGridTextColumn();
                // Each column binds by COL_NAME as the property path on CommodityCode rows, and
                // its header is COL_TITLE.
                t.Binding = new System.Windows.Data.Binding(kp.Key);
                t.Header = kp.Value;
                t.IsReadOnly = true;
                // When a header contains the STR_ZHE plus STR_BI text, the clipboard binding gets
                // the format "#0.00". For example, 0.5 copies as "0.50" and 12 copies as "12.00".
                if (t.Header.ToString().Contains(CommonFunctions.STR_ZHE + CommonFunctions.STR_BI))
                {
                    t.ClipboardContentBinding.StringFormat = "#0.00";
                }
                ShowGridColumn.Add(t);
            }
        }
        /// <summary>
        /// 初始化适用范围混合筛选选项
        /// </summary>
        private void SetSZCom()
        {
            // Dictionary.Add throws on a second call, so this relies on running once, from the
            // constructor.
            this.SZSource.Add("不退税", "不退税");
            this.SZSource.Add("退税率", "退税率");
        }

        #endregion

        #region 查询/筛选
        /// <summary>
        /// 异步查询过程,用于发送给界面控制表格载入内容
        /// </summary>
        public void Query()
        {
            try
            {
                // The list item texts are captured on the calling thread, before the background
                // task starts.
                this.ListBoxItemList = this.ListBoxItems.Select(o => (string)o.ShowText).ToList();
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Wait blocks the task until the UI thread has applied WaitImg = true, so
                        // the loading indicator is up before the query begins.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => this.WaitImg = true)).Wait();
                        // Pauses 80 ms after the indicator is shown and before the query runs.
                        System.Threading.Thread.Sleep(80);
                        this.QueryTable();
                    }
                    catch (Exception taskEx)
                    {
                        // Task errors go only to the console. The finally block still clears
                        // WaitImg, so the indicator cannot stay on after a failure.
                        Console.WriteLine(taskEx);
                    }
                    finally
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => this.WaitImg = false));
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 按当前页码与每页数量查询
        /// </summary>
        public void QueryTable()
        {
            int count = 0;
            // The count returned here is discarded; GetCmCode publishes the total to NMax itself.
            GetCmCode(PageSize, PageCurrent, out count);
        }
        /// <summary>
        /// 调用的查询过程
        /// </summary>
        private void GetCmCode(int getNMax,int pageCurrent, out int count)
        {
            count = 0;
            string strHook = this.CreateQueryDynColumns();
            DeclarationSorting = "";
            // Passes the WHERE fragment, the page size as the row limit, the page index and a
            // one-element sort array; count receives the total number of matching rows.
            ObservableCollection<CommodityCode> pageItems = new ObservableCollection<CommodityCode>(this._cmCodeLogic.QueryCmcodeInfo(strHook, null, getNMax, pageCurrent, out count, new string[] { DeclarationSorting }));

            foreach (CommodityCode item in pageItems)
            {
                // The branches are checked in order. An empty flag with a nonzero cmtsl becomes
                // TSFLAG_RATE. TSFLAG_A and TSFLAG_B map to their text keys. Any other flag with
                // cmtsl 0 becomes TSFLAG_B_TEXT. For example, (null, 13) gives TSFLAG_RATE, (null,
                // 0) gives TSFLAG_B_TEXT, and ("X", 5) stays "X".
                if (string.IsNullOrEmpty(item.tsflag) && item.cmtsl != 0)
                {
                    item.tsflag = "TSFLAG_RATE";
                }
                else if ("TSFLAG_A".Equals(item.tsflag))
                {
                    item.tsflag = "TSFLAG_A_TEXT";
                }
                else if ("TSFLAG_B".Equals(item.tsflag))
                {
                    item.tsflag = "TSFLAG_B_TEXT";
                }
                else if (item.cmtsl == 0)
                {
                    item.tsflag = "TSFLAG_B_TEXT";
                }

                // Only the exact value "FLAG_ON" maps to the on text; null, empty or any other
                // value maps to FLAG_OFF_TEXT. The dwflag block below follows the same rule.
                if (!string.IsNullOrEmpty(item.stdflag) && "FLAG_ON".Equals(item.stdflag))
                {
                    item.stdflag = "FLAG_ON_TEXT";
                }
                else
                {
                    item.stdflag = "FLAG_OFF_TEXT";
                }

                if (!string.IsNullOrEmpty(item.dwflag) && "FLAG_ON".Equals(item.dwflag))
                {
                    item.dwflag = "FLAG_ON_TEXT";
                }
                else
                {
                    item.dwflag = "FLAG_OFF_TEXT";
                }
            }

            // An out parameter cannot be captured inside a lambda, so the total is copied into a
            // local before the dispatcher call.
            int total = count;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Replaces the bound rows and the total on the UI thread, because this method runs
                // on the background task.
                this.ShowCollection = DataGridQuickUpdate.CopyCollection<CommodityCode>(this.ShowCollection, pageItems);
                this.NMax = total;
            }));
        }
        #endregion

        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void ResetQuery()
        {
            // Set before PageCurrent changes, so the page-change command that follows skips its
            // query.
            this.startExecute = true;
            this.PageCurrent = 1;
            this.PageSize = 200;
            this.NMax = 0;
            this.PageCmCode = "";
            this.PageCmName = "";
            this.PageCmSZ = "";
            if (this.IsXiaoFeiShui)
            {
                // Keeps the scope filter consistent with the IsXiaoFeiShui option right after
                // reset, matching what CreateQueryDynColumns will enforce.
                this.PageCmSZ = "退税率";
            }
            if (ShowCollection != null)
            {
                ShowCollection.Clear();
            }
        }

        /// <summary>
        /// Reads both version strings from GlobalSystemParam, so it must run again after an update
        /// dialog for the display to change.
        /// </summary>
        private void RefreshVersionInfo()
        {
            try
            {
                SlwkVersion = GlobalSystemParam.CurrCmCodeVesion;
                NewCmCodeVesion = GlobalSystemParam.NewCmCodeVesion;
                if (GlobalSystemParam.CurrCmCodeVesion != GlobalSystemParam.NewCmCodeVesion)
                {
                    // Visible only when the versions differ and CompareStr returns a negative
                    // value for current against new. Equal versions, or a current version ranked
                    // higher, hide the button.
                    if (ETRIMP_Common.CommonFunctions.CompareStr(GlobalSystemParam.CurrCmCodeVesion, GlobalSystemParam.NewCmCodeVesion) < 0)
                    {
                        this.AutoUpdateVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Hidden rather than Collapsed, so the button keeps its layout space.
                        this.AutoUpdateVisibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    this.AutoUpdateVisibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, global::JalraVel.Properties.Resources.SQL_17);
            }
            
        }

        /// <summary>
        /// 打开选项窗口 (005's options window, owned by the window passed as command parameter)
        /// </summary>
        private void OpenOption(object o)
        {
            ElraDor.WPFWindow.WPF_Options win = new ElraDor.WPFWindow.WPF_Options();
            win.Owner = o as Window;
            win.ShowDialog();
        }

        private void SetControlBackGround(object o)
        {
            // The switcher passes an object; anything other than an Action is stored as null.
            this.ControlBackGround = o as Action;
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="parameter"></param>
        private void SButton_Click(object parameter)
        {
            Dictionary<string, string> Headers = new Dictionary<string, string>();

            //导出列的控制，由用户配置
            if (this.EntityAttribute != null)
            {
                // Entries without COL_GROUP are skipped here, and only the "D_SLWK2" group is
                // kept, matching the grid. A duplicate COL_NAME would make Headers.Add throw.
                foreach (var item in this.EntityAttribute.Values
                    .Where(o => o.ContainsKey("COL_GROUP"))
                    .Where(o => o["COL_GROUP"].Equals("D_SLWK2")))
                {
                    Headers.Add(item["COL_NAME"].ToString(), item["COL_TITLE"].ToString());
                }
            }

            // The table holds only column names and captions, with no rows. The export view model
            // gets the data through the SQL fragment and the count.
            DataTable dt = new DataTable();
            foreach (var os in Headers)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = os.Key;
                dc.Caption = os.Value;
                dt.Columns.Add(dc);
            }
            string sql = CreateQueryDynColumns();
            // The count uses the same WHERE fragment as paging, so it reflects the filters
            // currently on screen.
            int count = this._cmCodeLogic.QueryCmcodeCnt(sql);
            DataExportViewModel exportViewModel = new DataExportViewModel(Properties.Resources.TaxRate, count, dt, sql);

            // Shown through the dispatcher as a modal dialog owned by the window passed as the
            // command parameter.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                DataExport export = new DataExport();
                export.DataContext = exportViewModel;
                export.Owner = parameter as Window;
                export.ShowDialog();
            }));
        }

        #region 构建查询条件
        /// <summary>
        /// 生成查询及导出数据行对应的查询sql语句
        /// </summary>
        /// <returns></returns>
        private string CreateQueryDynColumns()
        {
            // Each active filter is appended with " and "; isFirst decides whether a clause starts
            // the fragment or is joined to it. For example, code "0101" with name "ab" gives
            // SlwkCode like '0101%' and SlwkTitle like '%ab%'. With no filters set the result is
            // an empty string.
            string strHook = "";
            bool isFirst = true;

            if (!string.IsNullOrEmpty(this.PageCmCode))
            {
                // The code is matched as a prefix, while the name below is matched anywhere in the
                // title.
                strHook = "SlwkCode like '" + EscapeSqlLiteral(this.PageCmCode) + "%'";
                isFirst = false;
            }
            if (!string.IsNullOrEmpty(this.PageCmName))
            {
                if (isFirst)
                {
                    strHook = "SlwkTitle like '%" + EscapeSqlLiteral(this.PageCmName) + "%'";
                    isFirst = false;
                }
                else
                {
                    strHook = strHook + " and SlwkTitle like '%" + EscapeSqlLiteral(this.PageCmName) + "%'";
                }
            }
            // Writes PageCmSZ as a side effect, so the forced scope value stays on the bound
            // property after the query.
            if (this.IsXiaoFeiShui)
            {
                this.PageCmSZ = "退税率";
            }
            if (!string.IsNullOrEmpty(this.PageCmSZ))
            {
                if (isFirst)
                {
                    // The escaped scope text goes between resource SQL_6 and a closing quote
                    // appended here.
                    strHook = global::JalraVel.Properties.Resources.SQL_6 + EscapeSqlLiteral(this.PageCmSZ) + "'";
                    isFirst = false;
                }
                else
                {
                    strHook = strHook + " and " + global::JalraVel.Properties.Resources.SQL_6 + EscapeSqlLiteral(this.PageCmSZ) + "'";
                }
            }
            if (this.IsMianShui)
            {
                // Parentheses keep the four ORs together, so a preceding " and " applies to the
                // whole group.
                string clause = "(finalTaxPercent like '%" + global::JalraVel.Properties.Resources.SQL_4 + "%' or " +
                   "finalTaxPercent like '%" + global::JalraVel.Properties.Resources.SQL_5 + "%' or " +
                   "finalTaxCode like '%" + global::JalraVel.Properties.Resources.SQL_4 + "%' or " +
                   "finalTaxCode like '%" + global::JalraVel.Properties.Resources.SQL_5 + "%')";
                if (isFirst)
                {
                    strHook = clause;
                    isFirst = false;
                }
                else
                {
                    strHook = strHook + " and " + clause;
                }
            }
            if (this.IsBuTuiShui)
            {
                // The clause starts with a space because the join below appends " and" without a
                // trailing space; the IsTuiShui clause follows the same pattern.
                string clause = " (SlwkRefundChgeInfo='" + global::JalraVel.Properties.Resources.SQL_8 + "' or " + " SlwkRefundChgeInfo ='退免税率')";
                if (isFirst)
                {
                    strHook = clause;
                    isFirst = false;
                }
                else
                {
                    strHook = strHook + " and" + clause;
                }
            }
            if (this.IsTuiShui)
            {
                string clause = " SlwkRefundChgeInfo='" + global::JalraVel.Properties.Resources.SQL_7 + "'";
                if (isFirst)
                {
                    strHook = clause;
                    isFirst = false;
                }
                else
                {
                    strHook = strHook + " and" + clause;
                }
            }

            return strHook;
        }

        /// <summary>
        /// 转义用于SQL字符串字面量的文本
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each backslash and each single quote; for example, O'Neil becomes O''Neil
            // and a\b becomes a\\b. Percent and underscore pass through unchanged, so they keep
            // their wildcard meaning in the LIKE clauses. Callers check for null or empty text
            // before calling.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
        #endregion
        #endregion
    }


}
