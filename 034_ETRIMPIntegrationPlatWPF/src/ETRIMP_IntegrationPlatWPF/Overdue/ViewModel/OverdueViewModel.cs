/*
 * Holds the bindable state of the overdue-declaration screen: the left and right lists, the
 * selection, the paging values, the grid columns and which buttons are visible. It also exposes
 * commands that pass their parameter on to handler methods of this partial class. The constructor
 * sets button visibility from the global declare system type and user right, and calls
 * InitControls and then SetGridViewColumns. It then runs InitializeOnUiThread synchronously on the
 * dispatcher and last publishes itself through the static instance field. Most setters raise
 * change notification by a literal string, so a renamed property must keep its string in step.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;
using Entities;
using Entities.PlatFormEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>
        /// Assigned only as the constructor's last step, so it keeps its earlier value (null at
        /// first) when construction throws; each construction that gets that far replaces it.
        /// </summary>
        public static OverdueViewModel instance;

        /// <summary>
        /// Backs GridColumnsCollection, whose setter raises no change notification, so bindings are
        /// told of column changes only when they are made inside this same collection, not when a
        /// new one is assigned.
        /// </summary>
        private ObservableCollection<DataGridColumn> gcCollection = new ObservableCollection<DataGridColumn>();  //动态列

        #region 初始化查询条件

        /// <summary>
        /// Created together with the view model and never reassigned, so every call from this
        /// instance goes through the same logic object.
        /// </summary>
        private readonly OverDueLogic OverDueLogic = new OverDueLogic();

        private readonly IntelligentReportDataCheckLogic IntelligentReportDataCheckDll = new IntelligentReportDataCheckLogic();

        #endregion

        #region 打印
        /// <summary>
        /// 打印实体
        /// </summary>
        private readonly DeclarationDataLogic DeclarationDataLogic = new DeclarationDataLogic();

        /// <summary>
        /// 文件备份雲
        /// </summary>
        private readonly CloudBackupLogic cloudBackupLogic = new CloudBackupLogic();
        #endregion

        #region --云备份--
        private String FiledirectoryName = "UploadDeclarations";
        private String FiledirectoryName2 = "UploadItemModels";
        /// <summary>
        /// Starts checked; its property raises change notification under the literal name
        /// IsCheckedScnl2's own string, IsCheckedCksh2.
        /// </summary>
        private bool isCheckedCksh2 = true;
        public bool IsCheckedCksh2
        {
            get { return isCheckedCksh2; }
            set { isCheckedCksh2 = value; RaisePropertyChanged("IsCheckedCksh2"); }
        }
        private readonly PrintReportParameter printReportParameter = new PrintReportParameter();
        private readonly PlatformProcessing platformProcessing = new PlatformProcessing();
        private string sbPath = string.Empty;
        public String SbPath
        {
            get { return sbPath; }
            set { sbPath = value; RaisePropertyChanged("SbPath"); }
        }
        #endregion

        private bool isProcessing;

        /// <summary>
        /// These are public fields, not properties, so WPF data binding cannot track them and no
        /// change is raised; IsHaveUpLoad starts true and its message starts empty.
        /// </summary>
        public bool IsHaveUpLoad = true;

        public string IsHaveUpLoadMsg = string.Empty;

        private string checkMessage = string.Empty;

        public bool IsShowMessageText;

        private string currentMessage;

        /// <summary>
        /// Maps a string key to a string-to-string map; it has no initializer and stays null until
        /// assigned.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> columnSettings;

        #region 初始化GridColumns列
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get { return gcCollection; }
            set { gcCollection = value; }
        }

        private ObservableCollection<WuXXInfoEntity> wuxxInfoLeftList = new ObservableCollection<WuXXInfoEntity>();
        public ObservableCollection<WuXXInfoEntity> WuxxInfoLeftList
        {
            get { return wuxxInfoLeftList; }
            set { wuxxInfoLeftList = value; RaisePropertyChanged("WuxxInfoLeftList"); }
        }
        private WuXXInfoEntity wuxxInfoLeftSelectItem;
        public WuXXInfoEntity WuxxInfoLeftSelectItem
        {
            get { return wuxxInfoLeftSelectItem; }
            set { wuxxInfoLeftSelectItem = value; RaisePropertyChanged("WuxxInfoLeftSelectItem"); }
        }
        /// <summary>
        /// -1 is the value a WPF selector uses for no selected item, so the left list starts with
        /// nothing chosen.
        /// </summary>
        private int wuxxInfoLeftSelectIndex = -1;
        public int WuxxInfoLeftSelectIndex
        {
            get { return wuxxInfoLeftSelectIndex; }
            set { wuxxInfoLeftSelectIndex = value; RaisePropertyChanged("WuxxInfoLeftSelectIndex"); }
        }
        private ObservableCollection<ParentClass> wuxxInfoRightList = new ObservableCollection<ParentClass>();
        public ObservableCollection<ParentClass> WuxxInfoRightList
        {
            get { return wuxxInfoRightList; }
            set { wuxxInfoRightList = value; RaisePropertyChanged("WuxxInfoRightList"); }
        }
        private bool isAllSelected;
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set { isAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }
        private ParentClass selectItem;
        public ParentClass SelectItem
        {
            get { return selectItem; }
            set { selectItem = value; RaisePropertyChanged("SelectItem"); }
        }

        #region 批量申报件
        /// <summary>
        /// Selected declarations keyed by string, so each key holds at most one entry; replacing
        /// the whole dictionary raises no notification.
        /// </summary>
        private Dictionary<string, ParentClass> selectedDC = new Dictionary<string, ParentClass>();
        /// <summary>
        /// 选中的申报件
        /// </summary>
        public Dictionary<string, ParentClass> SelectedDC
        {
            get { return selectedDC; }
            set { selectedDC = value; }
        }
        private bool waitImg;
        /// <summary>
        /// 是否显示等待中
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set { waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        #endregion

        /// <summary>
        /// 申报件排序
        /// </summary>
        public string DeclarationSorting { get; set; }

        #region 分页请求参数

        /// <summary>
        /// Starts at page 1 and raises no change notification, unlike PageCurrent, PageSize and
        /// NMax below, so bindings are not told when it changes.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// 当前页面
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }
        private int pageCurrent;
        /// <summary>
        /// 页数
        /// </summary>
        public int PageCurrent
        {
            get { return pageCurrent; }
            set { pageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }
        private int pageSize;
        /// <summary>
        /// 页面大小
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; RaisePropertyChanged("PageSize"); }
        }
        private int nMax;
        /// <summary>
        /// 总条数
        /// </summary>
        public int NMax
        {
            get { return nMax; }
            set { nMax = value; RaisePropertyChanged("NMax"); }
        }
        private IList<int> pageSizeList = new List<int>();
        /// <summary>
        /// 页数源
        /// </summary>
        public IList<int> PageSizeList
        {
            get { return pageSizeList; }
            set { pageSizeList = value; RaisePropertyChanged("PageSizeList"); }
        }

        #endregion
        #endregion
        /// <summary>
        /// The SbymNo, Restore, Wrd, Sjpd and Scnlqk visibilities start Collapsed; of these, the
        /// constructor shown can reveal only Restore and Wrd.
        /// </summary>
        private Visibility sbymNoVisibility = Visibility.Collapsed;
        public Visibility SbymNoVisibility
        {
            get { return sbymNoVisibility; }
            set { sbymNoVisibility = value; RaisePropertyChanged("SbymNoVisibility"); }
        }
        private Visibility restoreVisibility = Visibility.Collapsed;
        public Visibility RestoreVisibility
        {
            get { return restoreVisibility; }
            set { restoreVisibility = value; RaisePropertyChanged("RestoreVisibility"); }
        }
        private Visibility wrdVisibility = Visibility.Collapsed;
        public Visibility WrdVisibility
        {
            get { return wrdVisibility; }
            set { wrdVisibility = value; RaisePropertyChanged("WrdVisibility"); }
        }
        private bool isCheckedScnl = true;
        public bool IsCheckedScnl
        {
            get { return isCheckedScnl; }
            set { isCheckedScnl = value; RaisePropertyChanged("IsCheckedScnl"); }
        }
        /// <summary>
        /// Has no initializer, so it starts at the enum default, Visibility.Visible (value 0), as
        /// PcVisibility and PrintBtnVisibility do; the constructor does not change any of the
        /// three.
        /// </summary>
        private Visibility tqbaBtnVisibility;
        public Visibility TqbaBtnVisibility    //提取备案按钮
        {
            get { return tqbaBtnVisibility; }
            set { tqbaBtnVisibility = value; RaisePropertyChanged("TqbaBtnVisibility"); }
        }
        private Visibility sjpdVisibility = Visibility.Collapsed;
        public Visibility SjpdVisibility    //数据判断按钮
        {
            get { return sjpdVisibility; }
            set { sjpdVisibility = value; RaisePropertyChanged("SjpdVisibility"); }
        }
        private Visibility scnlqkVisibility = Visibility.Collapsed;
        public Visibility ScnlqkVisibility
        {
            get { return scnlqkVisibility; }
            set { scnlqkVisibility = value; RaisePropertyChanged("ScnlqkVisibility"); }
        }
        private Visibility pcVisibility;
        public Visibility PcVisibility  //批处理
        {
            get { return pcVisibility; }
            set { pcVisibility = value; RaisePropertyChanged("PcVisibility"); }
        }
        private Visibility printBtnVisibility;
        public Visibility PrintBtnVisibility//打印
        {
            get { return printBtnVisibility; }
            set { printBtnVisibility = value; RaisePropertyChanged("PrintBtnVisibility"); }
        }
        public OverdueViewModel()
        {
            // Any exception from the steps below is shown through WindowHelper with a fixed code
            // and the exception message instead of propagating, which leaves the view model only
            // partly set up and instance unassigned.
            try
            {
                // In Cd mode the restore button shows and Scnlqk is hidden and unchecked. In any
                // other mode only restore is hidden, so Scnlqk stays at its initial Collapsed and
                // IsCheckedScnl stays true.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Cd)
                {
                    RestoreVisibility = Visibility.Visible;
                    ScnlqkVisibility = Visibility.Collapsed;
                    IsCheckedScnl = false;
                }
                else
                {
                    RestoreVisibility = Visibility.Collapsed;
                }
                // Controls are set up before grid columns are built, and both run before the role
                // check and the dispatcher step.
                InitControls();
                SetGridViewColumns();
                // Only the Quality, Declare, Chief and Stower rights reveal the Wrd element; any
                // other right leaves it Collapsed.
                if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Quality || GlobalSystemParam.UserRight == CommonEnum.UserRights.Declare
                    || GlobalSystemParam.UserRight == CommonEnum.UserRights.Chief || GlobalSystemParam.UserRight == CommonEnum.UserRights.Stower)
                {
                    WrdVisibility = Visibility.Visible;
                }
                // Dispatcher.Invoke blocks until InitializeOnUiThread has run on the application's
                // UI thread, so that setup has finished before instance is assigned. When the
                // constructor is already on that thread, the delegate runs directly.
                Application.Current.Dispatcher.Invoke(new Action(InitializeOnUiThread));

                instance = this;
            }
            catch (Exception exc)
            {
                WindowHelper.ShowMessage("6900100101", exc.Message);
            }
        }

        #region 批量申报件
        /// <summary>
        /// 批量申报件
        /// </summary>
        public RelayCommand<object> CheckTableCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand, and the lambda passes
                // the command parameter unchanged to its handler; the other command properties
                // below follow the same pattern.
                return new RelayCommand<object>(x => CheckTable(x));
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                // Receives the event wrapper from the view's event-to-command binding and hands it
                // to SelectionChanged.
                return new RelayCommand<ExCommandParameter>(x => SelectionChanged(x));
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // Takes no command parameter, so CheckAllItem works only from the state this view
                // model already holds.
                return new RelayCommand(() => CheckAllItem());
            }
        }
        #endregion
        #region GRID刷新
        /// <summary>
        /// GRID刷新
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            // Forwards the grid's source-updated event parameter to
            // DataGridDeclaration_SourceUpdat.
            get { return new RelayCommand<ExCommandParameter>(x => DataGridDeclaration_SourceUpdat(x)); }
        }
        #endregion
        #region  刷新
        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // Typed to MetroWindow, so the view is expected to pass its window as the command
                // parameter, and Refresh receives it.
                return new RelayCommand<MetroWindow>(x => Refresh(x));
            }
        }
        #endregion

        #region 添加
        public ICommand AddCommand
        {
            get
            {
                // Like Refresh, Add receives the MetroWindow that the view passes as the command
                // parameter.
                return new RelayCommand<MetroWindow>(x => Add(x));
            }
        }
        #endregion

        #region 编辑
        /// <summary>按钮
        /// 编辑
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                // Edit receives the same MetroWindow parameter as Add and Refresh.
                return new RelayCommand<MetroWindow>(x => Edit(x));
            }
        }
        #endregion

        #region 双击DataGrid打开效验窗口
        /// <summary>
        /// 打开效验窗口
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand
        {
            // A double-click on the declaration grid sends its event parameter to
            // DataGridSBDoubleClick.
            get { return new RelayCommand<ExCommandParameter>(x => DataGridSBDoubleClick(x)); }
        }
        #endregion

        #region 打开逾期修改申请窗体
        /// <summary>
        /// 打开逾期修改申请窗体
        /// </summary>
        public ICommand DeleteCommand { get { return new RelayCommand<MetroWindow>(x => Delete(x)); } }
        #endregion
    }
}
