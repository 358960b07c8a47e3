/*
 * Drives the company selection page: it shows the companies in GlobalSystemParam.LoginCompanyList,
 * filters them by a chosen search type and keyword, and logs in to the chosen company. Filtering
 * goes through GetSearchQyxxList, and every list this class shows passes through GetQyxxData,
 * which fills each row's qylxName and selects the first row. Login starts from the sign-in command
 * or a left double-click on a row. It shows the loading overlay and runs LoginSelectedCompany on a
 * background task. That method writes the selected company into GlobalSystemParam and
 * IntegrationPlatViewModel.instance, initialises the system, and sends the completion or error
 * display back to the UI dispatcher. Add, batch-import and return-to-login commands open dialogs
 * or switch page visibility.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Server.ViewModels;
using ElraDor.Server.Views;
using ElraDor.WPFWindow;
using DradaZo;
using FrameworkInfomation = WelriVel.EnterpriceCheck.FrameworkInfomation;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 企业注册页面的ViewModel视图模型类
    /// </summary>
    public partial class UserCtrlCompanyManageVM : AddUpdBaseVM
    {
        /// <summary>
        /// 智能报表数据校验逻辑类
        /// </summary>
        private readonly IntelligentReportDataCheckLogic _intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// 平台数据业务逻辑类
        /// </summary>
        private readonly PlatformDataLogic _platformDataLogic = new PlatformDataLogic();

        /// <summary>
        /// 平台处理类
        /// </summary>
        private PlatformProcessing _platformProcessing = new PlatformProcessing();

        /// <summary>
        /// Used only by BackUpSilently, which runs on the login worker thread after the selected
        /// company's codes are written to GlobalSystemParam.
        /// </summary>
        private readonly CloudBackupLogic _cloudBackupLogic = new CloudBackupLogic();

        /// <summary>
        /// 企业与工商注册页面
        /// </summary>
        private Visibility _companyManageVisibility = Visibility.Collapsed;

        /// <summary>
        /// 互审页面可见性
        /// </summary>
        private Visibility _hsVisibility = Visibility.Collapsed;

        /// <summary>
        /// 企业信息数据源
        /// </summary>
        private ObservableCollection<khda_info> _qyxxItemsSource;

        /// <summary>
        /// 企业信息数据源对象
        /// </summary>
        private khda_info _qyxxSelectedItem = new khda_info();

        /// <summary>
        /// 要登录的用户
        /// </summary>
        public string UserName = "";

        /// <summary>
        /// 企业类型查询下拉列表数据源
        /// </summary>
        private List<string> _searchQyItemsSource = new List<string>
        {
            (string)StringResources.HiddenStrings.Get(253360),
            (string)StringResources.HiddenStrings.Get(253368),
            (string)StringResources.HiddenStrings.Get(253384)
        };

        /// <summary>
        /// 企业类型查询下拉列表已选值
        /// </summary>
        private string _searchQySelectedItem = (string)StringResources.HiddenStrings.Get(253360);

        /// <summary>
        /// 企业查询基本信息
        /// </summary>
        public string searchBase = "";

        /// <summary>
        /// 企业类型查询搜索关键词
        /// </summary>
        private string _searchQyText = "";

        /// <summary>
        /// 供应商企业数量
        /// </summary>
        private int _ytjQyCount;

        /// <summary>
        /// 生产企业数量
        /// </summary>
        private int _sumQyCount;

        /// <summary>
        /// 自动登录界面打开
        /// </summary>
        private Visibility _loding = Visibility.Collapsed;

        /// <summary>
        /// 错误提示信息
        /// </summary>
        private string _errorText = string.Empty;

        /// <summary>
        /// 程序初始化时等待页面可见性
        /// </summary>
        private bool _waitImg;

        /// <summary>
        /// 企业注册页面的可见性
        /// </summary>
        public Visibility CompanyManageVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._companyManageVisibility;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._companyManageVisibility = value;
                // The name passed must match the property name exactly, or bound views won't
                // refresh; the same holds for every setter in this class.
                base.RaisePropertyChanged("CompanyManageVisibility");
            }
        }

        /// <summary>
        /// 互审页面可见性
        /// </summary>
        public Visibility HSVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._hsVisibility;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._hsVisibility = value;
                base.RaisePropertyChanged("HSVisibility");
            }
        }

        /// <summary>
        /// 企业信息数据源
        /// </summary>
        public ObservableCollection<khda_info> QyxxItemsSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._qyxxItemsSource;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The grid gets a new list by replacing the whole collection, not by editing it;
                // GetQyxxData assigns here on each search or reload.
                this._qyxxItemsSource = value;
                base.RaisePropertyChanged("QyxxItemsSource");
            }
        }

        /// <summary>
        /// 企业信息数据源对象
        /// </summary>
        public khda_info QyxxSelectedItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._qyxxSelectedItem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // This is the row that LoginSelectedCompany reads on the worker thread. It can
                // become null if the grid clears its selection, and the login path checks for
                // that.
                this._qyxxSelectedItem = value;
                base.RaisePropertyChanged("QyxxSelectedItem");
            }
        }

        /// <summary>
        /// 企业类型查询下拉列表数据源
        /// </summary>
        public List<string> SearchQyItemsSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the same three-entry list every time; there is no setter, so no change
                // notification is needed.
                return this._searchQyItemsSource;
            }
        }

        /// <summary>
        /// 企业类型查询下拉列表已选值
        /// </summary>
        public string SearchQySelectedItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._searchQySelectedItem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._searchQySelectedItem = value;
                // Changing the search type clears the keyword through the SearchQyText setter.
                // When the previous keyword was non-empty, that setter re-filters with the new
                // type and an empty keyword. For example, switching types after searching "12"
                // runs a search for "", and a Contains-based type then lists every company,
                // because every string contains "".
                this.SearchQyText = "";
                base.RaisePropertyChanged("SearchQySelectedItem");
            }
        }

        /// <summary>
        /// 企业类型查询搜索关键词
        /// </summary>
        public string SearchQyText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._searchQyText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._searchQyText = value;
                // searchBase holds the last keyword that was filtered, so setting the same text
                // again does not re-run the search. For example, with searchBase "" and value
                // "ab", the list is filtered and "ab" is stored; a second "ab" only raises the
                // notification.
                if (!this.searchBase.Equals(value))
                {
                    // Filters from GlobalSystemParam.LoginCompanyList, not from the grid's current
                    // contents, so each new keyword starts from the full list.
                    ObservableCollection<khda_info> khda = new ObservableCollection<khda_info>(this.GetSearchQyxxList());
                    this.GetQyxxData(khda);
                    // Updated only after the filter succeeds; if GetSearchQyxxList throws, the
                    // same value is tried again on the next set.
                    this.searchBase = value;
                }
                base.RaisePropertyChanged("SearchQyText");
            }
        }

        /// <summary>
        /// 供应商企业数量
        /// </summary>
        public int YtjQyCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ytjQyCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ytjQyCount = value;
                base.RaisePropertyChanged("YtjQyCount");
            }
        }

        /// <summary>
        /// 生产企业数量
        /// </summary>
        public int SumQyCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sumQyCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sumQyCount = value;
                base.RaisePropertyChanged("SumQyCount");
            }
        }

        /// <summary>
        /// 自动登录界面打开
        /// </summary>
        public Visibility Loding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._loding;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Shown by StartLogin and hidden again by whichever of OnLoginCompleted,
                // ShowNoCompanyError or ShowLoginError runs.
                this._loding = value;
                base.RaisePropertyChanged("Loding");
            }
        }

        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._errorText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Cleared from the worker thread at the start of LoginSelectedCompany and filled
                // from the UI thread by the two error handlers.
                this._errorText = value;
                base.RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// 程序初始化时等待页面可见性
        /// </summary>
        public bool WaitImg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._waitImg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._waitImg = value;
                base.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 添加企业命令对象
        /// </summary>
        public ICommand AddCompanyCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each read of a command property builds a new RelayCommand wrapping the handler;
                // no command state is kept between reads.
                return new RelayCommand(new Action(this.AddCompany));
            }
        }

        /// <summary>
        /// 批量导入企业命令对象
        /// </summary>
        public ICommand BatchAddCompanyCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(new Action(BatchAddCompany));
            }
        }

        /// <summary>
        /// 企业类型查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(new Action(this.SearchQy));
            }
        }

        /// <summary>
        /// 刷新查询命令
        /// </summary>
        public ICommand RefreshSearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(new Action(this.RefreshSearch));
            }
        }

        /// <summary>
        /// 登录命令
        /// </summary>
        public ICommand SignInCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(new Action(this.SignIn));
            }
        }

        /// <summary>
        /// 双击企业信息行命令
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The view passes an event wrapper here; its EventArgs must be a
                // MouseButtonEventArgs, because DataGridSBDoubleClick casts it directly.
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(this.DataGridSBDoubleClick));
            }
        }

        /// <summary>
        /// 重新登陆命令
        /// </summary>
        public ICommand ReturnLoginCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(new Action(this.ReturnLogin));
            }
        }

        /// <summary>
        /// 通过按类型搜索赋值企业信息原数据
        /// </summary>
        /// <param name="khda">按类型搜索后的企业列表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetQyxxData(ObservableCollection<khda_info> khda)
        {
            try
            {
                // The passed collection itself becomes the grid source. Callers build it over the
                // LoginCompanyList items, and khda_info is a reference type (its members are
                // assigned in the foreach), so the qylxName writes below also land on those shared
                // objects.
                this.QyxxItemsSource = khda;
                foreach (khda_info current in this.QyxxItemsSource)
                {
                    // Only one qylx value gets the first display name; every other value,
                    // including null, gets the second. The 253418 search branch compares the
                    // keyword against these same two names.
                    if (current.qylx == (string)StringResources.HiddenStrings.Get(56616))
                    {
                        current.qylxName = (string)StringResources.HiddenStrings.Get(98854);
                    }
                    else
                    {
                        current.qylxName = (string)StringResources.HiddenStrings.Get(98842);
                    }
                }
                // When the list is empty, the previous selection is kept, so a search with no hits
                // still leaves an earlier company selected for login.
                if (this.QyxxItemsSource != null && this.QyxxItemsSource.Count > 0)
                {
                    this.QyxxSelectedItem = this.QyxxItemsSource[0];
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a failure while filling names leaves the new
                // source assigned, possibly without a selection.
                CommonFunctions.WriteExceptionLog(e, StringResources.HiddenStrings.Get(253396));
            }
        }

        /// <summary>
        /// 加载全部登录企业信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadAllQyxxData()
        {
            // Shows every company in the login list without touching SearchQyText or searchBase,
            // so any keyword still shown in the box no longer matches the unfiltered list.
            this.GetQyxxData(new ObservableCollection<khda_info>(GlobalSystemParam.LoginCompanyList));
        }

        /// <summary>
        /// 通过搜索类型与关键词查询后的集合数据
        /// </summary>
        /// <returns>查询后的企业列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<khda_info> GetSearchQyxxList()
        {
            // Starts empty, so a null selection, or one that matches none of the four keys,
            // returns an empty list and clears the grid.
            List<khda_info> byType = new List<khda_info>();
            string a;
            if ((a = this.SearchQySelectedItem) != null)
            {
                // Each branch compares the selected text with a resource string fetched by key.
                // The 253360 key searches khda_no, the 253368 key searches cpcode and the 253384
                // key searches cpname, all by substring.
                if (!(a == StringResources.HiddenStrings.Get(253360)))
                {
                    if (!(a == StringResources.HiddenStrings.Get(253418)))
                    {
                        if (!(a == StringResources.HiddenStrings.Get(253368)))
                        {
                            if (a == StringResources.HiddenStrings.Get(253384))
                            {
                                // string.Contains is an ordinal, case-sensitive match, so the
                                // keyword "ab" does not match a cpname containing "AB".
                                byType = (from b in GlobalSystemParam.LoginCompanyList
                                          where this.CpnameContainsText(b)
                                          select b).ToList<khda_info>();
                            }
                        }
                        else
                        {
                            byType = (from b in GlobalSystemParam.LoginCompanyList
                                      where this.CpcodeContainsText(b)
                                      select b).ToList<khda_info>();
                        }
                    }
                    else if (this.SearchQyText == (string)StringResources.HiddenStrings.Get(98842))
                    {
                        // For this selection the keyword is not a substring. It must exactly equal
                        // one of the two display names set in GetQyxxData, and that name picks the
                        // qylx value to match; any other keyword leaves the list empty.
                        byType = (from b in GlobalSystemParam.LoginCompanyList
                                  where IsOtherTypeCompany(b)
                                  select b).ToList<khda_info>();
                    }
                    else if (this.SearchQyText == (string)StringResources.HiddenStrings.Get(98854))
                    {
                        byType = (from b in GlobalSystemParam.LoginCompanyList
                                  where IsSpecialTypeCompany(b)
                                  select b).ToList<khda_info>();
                    }
                }
                else
                {
                    // The default selection lands here, so on a freshly opened page the keyword
                    // searches khda_no.
                    byType = (from b in GlobalSystemParam.LoginCompanyList
                              where this.KhdaNoContainsText(b)
                              select b).ToList<khda_info>();
                }
            }
            return byType;
        }

        /// <summary>
        /// 备份上传
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BackUpSilently()
        {
            // Runs synchronously on the login worker thread, so LoginSelectedCompany does not go
            // on to SetMainWindow until the backup call returns.
            this._cloudBackupLogic.SilentBackUp();
        }

        /// <summary>
        /// 在后台登录所选企业
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartLogin()
        {
            // The overlay is shown on the calling UI thread before the worker starts.
            this.Loding = Visibility.Visible;
            // The task is neither awaited nor observed. LoginSelectedCompany catches its own
            // exceptions, so failures reach the user through ErrorText rather than through the
            // task.
            Task.Factory.StartNew(new Action(this.LoginSelectedCompany));
        }

        /// <summary>
        /// 清空认证反馈页面数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearCertificationFeedback()
        {
            // Does nothing while the feedback page's view model has not been created.
            if (CertificationFeedbackViewModel.instance != null)
            {
                // Assigns a new empty collection rather than clearing the old one, so views bound
                // to FkDataTableText pick up the replacement through the property.
                CertificationFeedbackViewModel.instance.FkDataTableText = new ObservableCollection<CertificationFeedBackEnties>();
                CertificationFeedbackViewModel.instance.QyhgCodeText = "";
                CertificationFeedbackViewModel.instance.SbymText = "";
            }
        }

        /// <summary>
        /// 添加企业
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCompany()
        {
            ModifyOrAddCompany modifyOrAddCompany = new ModifyOrAddCompany();
            modifyOrAddCompany.IsAddIcoVisibility = Visibility.Visible;
            modifyOrAddCompany.Owner = (Window)Application.Current.MainWindow;
            ModifyOrAddCompanyVM modCompanyVM = (ModifyOrAddCompanyVM)modifyOrAddCompany.DataContext;
            modCompanyVM.EnterPriseEnable = true;
            modCompanyVM.Initial();
            modCompanyVM.ThisWin = modifyOrAddCompany;
            // ShowDialog blocks until the dialog closes, with the main window as owner.
            bool? flag = modifyOrAddCompany.ShowDialog();
            // Only a true result reloads the list; false or null leaves the grid as it was.
            if ((flag.GetValueOrDefault() == true) && flag != null)
            {
                // The reload shows the full list and drops any active filter.
                this.LoadAllQyxxData();
            }
        }

        /// <summary>
        /// 批量导入企业
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BatchAddCompany()
        {
            BatchImportCompany batchImportCompany = new BatchImportCompany();
            batchImportCompany.Owner = (Window)Application.Current.MainWindow;
            BatchImportCompanyViewModel batchComVM = (BatchImportCompanyViewModel)batchImportCompany.DataContext;
            batchComVM.Initial();
            // The dialog result is ignored, and this method does not rebuild the grid source after
            // the import.
            batchImportCompany.ShowDialog();
        }

        /// <summary>
        /// 企业类型查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SearchQy()
        {
            // An empty keyword does nothing here; RefreshSearch is the way back to the full list.
            // Because the SearchQyText setter already filters on every change, this usually
            // repeats the current search.
            if (!string.IsNullOrEmpty(this.SearchQyText))
            {
                ObservableCollection<khda_info> khda = new ObservableCollection<khda_info>(this.GetSearchQyxxList());
                this.GetQyxxData(khda);
            }
        }

        /// <summary>
        /// 清空企业查询搜索关键词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshSearch()
        {
            // Clearing the keyword may itself run a filter with "" through the setter when
            // searchBase was non-empty; LoadAllQyxxData then replaces that result with the full
            // list.
            this.SearchQyText = "";
            this.LoadAllQyxxData();
        }

        /// <summary>
        /// 登录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SignIn()
        {
            // Takes the same path as a left double-click on a grid row.
            this.StartLogin();
        }

        /// <summary>
        /// 双击企业信息行
        /// </summary>
        /// <param name="obj">当前对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DataGridSBDoubleClick(ExCommandParameter obj)
        {
            MouseButtonEventArgs mouseArgs = (MouseButtonEventArgs)obj.EventArgs;
            // Only the left button counts; double-clicks with other buttons are ignored.
            if (mouseArgs.ChangedButton != MouseButton.Left)
            {
                return;
            }
            // Walks up the visual tree from the clicked element. A CheckBox found first cancels,
            // so double-clicking a row's check box does not log in. A DataGridRow found first
            // starts login. Reaching the root, for example from a column header, does nothing.
            DependencyObject source = mouseArgs.OriginalSource as DependencyObject;
            while (source != null)
            {
                if (source is CheckBox)
                {
                    return;
                }
                if (source is DataGridRow)
                {
                    this.StartLogin();
                    return;
                }
                source = (DependencyObject)VisualTreeHelper.GetParent(source);
            }
        }

        /// <summary>
        /// 重新登陆
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnLogin()
        {
            // Hides this page and shows the login page through the two view-model singletons.
            this.CompanyManageVisibility = Visibility.Collapsed;
            UserCtrlNewLoginVM.instance.LoginVisibility = Visibility.Visible;
            IntegrationPlatViewModel.instance.IsFirstLogin = false;
        }

        /// <summary>
        /// 企业档案号是否包含搜索关键词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool KhdaNoContainsText(khda_info b)
        {
            // Substring test on khda_no against the current keyword, used by the default search
            // type.
            return b.khda_no.Contains(this.SearchQyText);
        }

        /// <summary>
        /// 企业类型是否为普通类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsOtherTypeCompany(khda_info b)
        {
            // Chosen when the keyword equals the second display name in the 253418 search; it
            // needs an exact qylx match.
            return b.qylx == (string)StringResources.HiddenStrings.Get(5310);
        }

        /// <summary>
        /// 企业类型是否为特定类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsSpecialTypeCompany(khda_info b)
        {
            return b.qylx == (string)StringResources.HiddenStrings.Get(56616);
        }

        /// <summary>
        /// 企业代码是否包含搜索关键词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CpcodeContainsText(khda_info b)
        {
            return b.cpcode.Contains(this.SearchQyText);
        }

        /// <summary>
        /// 企业名称是否包含搜索关键词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CpnameContainsText(khda_info b)
        {
            return b.cpname.Contains(this.SearchQyText);
        }

        /// <summary>
        /// 登录所选企业并初始化系统信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoginSelectedCompany()
        {
            try
            {
                // Runs on a thread-pool thread. ErrorText is cleared first so that no message from
                // an earlier attempt remains.
                this.ErrorText = "";
                if (this.QyxxSelectedItem == null || string.IsNullOrEmpty(this.QyxxSelectedItem.cpcode))
                {
                    // An empty cpcode counts as no selection. Invoke blocks until the UI thread
                    // has hidden the overlay and shown the message, and the method then returns
                    // without changing any global state.
                    Application.Current.Dispatcher.Invoke(new Action(this.ShowNoCompanyError), new object[0]);
                    return;
                }
                // The selected company is written into shared state before initialisation, because
                // the Init calls below run after these assignments.
                IntegrationPlatViewModel.instance.khda = this.QyxxSelectedItem;
                if (!GlobalSystemParam.IsDLClientLogin)
                {
                    // Only one of SeverBaseName and LocalBaseName is set per login, depending on
                    // IsDLClientLogin; the other keeps its earlier value. For example, cpcode "A1"
                    // and nsrdj_no "N9" give SeverBaseName "A1N9".
                    GlobalSystemParam.SeverBaseName = this.QyxxSelectedItem.cpcode + this.QyxxSelectedItem.nsrdj_no;
                }
                else
                {
                    // Seven parts joined without separators: three resource strings surrounding
                    // two copies of cpcode followed by nsrdj_no.
                    string[] array = new string[7];
                    array[0] = (string)StringResources.HiddenStrings.Get(1874);
                    array[1] = this.QyxxSelectedItem.cpcode;
                    array[2] = this.QyxxSelectedItem.nsrdj_no;
                    array[3] = (string)StringResources.HiddenStrings.Get(1888);
                    array[4] = this.QyxxSelectedItem.cpcode;
                    array[5] = this.QyxxSelectedItem.nsrdj_no;
                    array[6] = (string)StringResources.HiddenStrings.Get(1894);
                    GlobalSystemParam.LocalBaseName = string.Concat(array);
                }
                // AppInit runs after the base name is chosen and before both the background load
                // and SetCommonInfo.
                SysLogic.AppInit();
                RiskControlBizLogic riskControlBizLogic = new RiskControlBizLogic();
                // This inner task is not awaited. The commodity code table, templates and business
                // types load in parallel with the rest of login, and may still be missing when the
                // main view appears. The task builds its own PlatformProcessing instead of using
                // _platformProcessing, and its exceptions are not caught by the surrounding try.
                Task.Factory.StartNew(delegate
                {
                    // Tables[0] requires the query to return at least one table.
                    // CollectionCmcodeInfo is built from the DataTable just stored, so the two
                    // hold the same rows.
                    GlobalSystemParam.DTCmcodeInfo = riskControlBizLogic.QueryTable((string)StringResources.HiddenStrings.Get(181612)).Tables[0];
                    GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>(riskControlBizLogic.DataTableToList<CommodityCode>(GlobalSystemParam.DTCmcodeInfo));
                    string[] mbNames = new string[1];
                    mbNames[0] = (string)StringResources.HiddenStrings.Get(68058);
                    PlatformProcessing platformProcessing = new PlatformProcessing();
                    platformProcessing.InitMB(mbNames);
                    platformProcessing.GetCollectionYwlx();
                });
                // The shared _platformProcessing instance is what the main view model receives
                // here.
                IntegrationPlatViewModel.instance.SetCommonInfo(this._platformProcessing);
                SysLogic.InitSysInfo();
                IntegrationPlatViewModel.instance.PlatVersion = FrameworkInfomation.CurrSysVersion;
                IntegrationPlatViewModel.instance.SlwkVersion = SysInformation.SysInfo.Cm_version;
                // BeginInvoke queues OnLoginCompleted without waiting, so the UI switch may run
                // before or after the global codes below are assigned.
                Application.Current.Dispatcher.BeginInvoke(new Action(this.OnLoginCompleted), new object[0]);
                // The selection is read again because it is a bound property that the UI thread
                // can change during the work above; a null selection clears all three codes.
                if (this.QyxxSelectedItem == null)
                {
                    GlobalSystemParam.SysInfoCpcode = "";
                    GlobalSystemParam.NsrdjNo = "";
                    GlobalSystemParam.ShxyNo = "";
                }
                else
                {
                    GlobalSystemParam.SysInfoCpcode = this.QyxxSelectedItem.cpcode;
                    GlobalSystemParam.NsrdjNo = this.QyxxSelectedItem.nsrdj_no;
                    GlobalSystemParam.ShxyNo = this.QyxxSelectedItem.shxy_no;
                    IntegrationPlatViewModel.instance.Cpname = this.QyxxSelectedItem.cpname;
                    IntegrationPlatViewModel.instance.Cpcode = this.QyxxSelectedItem.cpcode;
                }
                // Backup and SetMainWindow run after the codes are set, still on this worker
                // thread.
                this.BackUpSilently();
                IntegrationPlatViewModel.instance.SetMainWindow();
                // Queued after OnLoginCompleted at the same dispatcher priority, so the view
                // switch runs before the feedback page is cleared.
                Application.Current.Dispatcher.BeginInvoke(new Action(this.ClearCertificationFeedback), new object[0]);
            }
            catch (Exception ex)
            {
                // Any failure in the steps above lands here. If it happens after OnLoginCompleted
                // was queued, both the view switch and the error message run. Invoke waits for the
                // message to be shown before the log is written.
                Application.Current.Dispatcher.Invoke(new Action(this.ShowLoginError), new object[0]);
                CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get(253430));
            }
        }

        /// <summary>
        /// 登录完成后切换到主界面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoginCompleted()
        {
            ((IntegrationPlatViewModel)Application.Current.MainWindow.DataContext).FramVisibility = Visibility.Collapsed;
            // Runs on the UI thread and hides the loading overlay that StartLogin showed, together
            // with the frame view above.
            this.Loding = Visibility.Collapsed;
            IntegrationPlatViewModel.instance.ExpirationReminder();
            IntegrationPlatViewModel.instance.QyxxNsrdj_noVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 未选择企业时的提示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowNoCompanyError()
        {
            // Called through Dispatcher.Invoke from the worker, so the overlay is hidden before
            // the worker returns.
            this.Loding = Visibility.Collapsed;
            this.ErrorText = (string)StringResources.HiddenStrings.Get(253446);
        }

        /// <summary>
        /// 登录失败时的提示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowLoginError()
        {
            // Runs on the UI thread after any failure in LoginSelectedCompany, including failures
            // after the completion callback was already queued.
            this.Loding = Visibility.Collapsed;
            this.ErrorText = (string)StringResources.HiddenStrings.Get(253466);
        }
    }
}
