using System;
using System.Windows;
using System.Windows.Threading;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// The add-company dialog's members its pieces call and no piece declares (written from their uses;
    /// the handlers map to the pieces that do the work under other names).
    /// </summary>
    public partial class RCAddCompanyViewModel
    {
        /// <summary>The keys of the field-settings table _filedsInfo the edit mode switches (columns of ghs).</summary>
        private static class Fields
        {
            public const string READONLY = "IsReadOnly";
            public const string QYJBXX_TYSHXYDM = "qyjbxx_tyshxydm";
            public const string QYJBXX_QYFRXM = "qyjbxx_qyfrxm";
            public const string QYJBXX_SJH = "qyjbxx_sjh";
            public const string QYJBXX_QYFRZJH = "qyjbxx_qyfrzjh";
            public const string QYJBXX_LDXM = "qyjbxx_ldxm";
            public const string QYJBXX_LDDH = "qyjbxx_lddh";
            public const string QYJBXX_BSYXM = "qyjbxx_bsyxm";
            public const string QYJBXX_BSYDH = "qyjbxx_bsydh";
            public const string QYJBXX_YX = "qyjbxx_yx";
            public const string QYJBXX_QYLX = "qyjbxx_qylx";
            public const string QYJBXX_NSRZG = "qyjbxx_nsrzg";
            public const string JSKZHXX_KHHSZD = "jskzhxx_khhszd";
            public const string JSKZHXX_KHH = "jskzhxx_khh";
            public const string JSKZHXX_KHYHSS = "jskzhxx_khyhss";
            public const string JSKZHXX_JSYHLX = "jskzhxx_jsyhlx";
            public const string JSKZHXX_KHYHLX = "jskzhxx_khyhlx";
            public const string JSKZHXX_YHZHMC = "jskzhxx_yhzhmc";
        }

        /// <summary>Error log of the dialog's pieces.</summary>
        private static class AppLog
        {
            public static void AppError(Exception e, string message)
            {
                CommonFunctions.WriteExceptionLog(e, message);
            }
        }

        /// <summary>Online-signing record found / settlement record found / extra record flag (set by the lookups).</summary>
        private bool _wtdbInfoFound;
        private bool _scdbInfoFound;
        private bool rTY65gNjs3F;

        private string _title;
        /// <summary>窗口标题</summary>
        public string Title
        {
            get => _title;
            set { _title = value; RaisePropertyChanged("Title"); }
        }

        /// <summary>字段配置文件</summary>
        public string FieldsInfoPath { get; set; }

        /// <summary>修改的记录主键值（空 = 新增）: the dialog's record key (KeyValue, which NewItem sets from the page's row)</summary>
        public string ID
        {
            get => KeyValue;
            set => KeyValue = value;
        }

        /// <summary>审核模式: the customer page opens the record for checking</summary>
        public bool IsCheckMode { get; set; }

        /// <summary>编辑类型 (the customer page sets 0 for users who may only query)</summary>
        public int EditType { get; set; }

        /// <summary>主键列名</summary>
        public string IDName { get; set; } = "ghs_id";

        private Visibility _continueVisibility;
        /// <summary>继续录入按钮</summary>
        public Visibility ContinueVisibility
        {
            get => _continueVisibility;
            set { _continueVisibility = value; RaisePropertyChanged("ContinueVisibility"); }
        }

        private int _riskInfoCount;
        /// <summary>风险信息条数</summary>
        public int RiskInfoCount
        {
            get => _riskInfoCount;
            set { _riskInfoCount = value; RaisePropertyChanged("RiskInfoCount"); }
        }

        private bool _checkInVisitblePrivite;
        private bool _checkInVisitblePrivite1;
        private bool _checkInVisitblePrivite2;
        /// <summary>认定信息 / 收汇单位信息 / 委托授权信息 sections shown</summary>
        public bool CheckInVisitblePrivite
        {
            get => _checkInVisitblePrivite;
            set { _checkInVisitblePrivite = value; RaisePropertyChanged("CheckInVisitblePrivite"); }
        }
        public bool CheckInVisitblePrivite1
        {
            get => _checkInVisitblePrivite1;
            set { _checkInVisitblePrivite1 = value; RaisePropertyChanged("CheckInVisitblePrivite1"); }
        }
        public bool CheckInVisitblePrivite2
        {
            get => _checkInVisitblePrivite2;
            set { _checkInVisitblePrivite2 = value; RaisePropertyChanged("CheckInVisitblePrivite2"); }
        }

        /// <summary>The form's fields the search fills (those of the record being entered).</summary>
        public string bljd
        {
            get => DataEntity.bljd;
            set { DataEntity.bljd = value; RaisePropertyChanged("DataEntity"); }
        }
        public string nsrdj_no
        {
            get => DataEntity.nsrdj_no;
            set { DataEntity.nsrdj_no = value; RaisePropertyChanged("DataEntity"); }
        }
        public string areacode
        {
            get => DataEntity.areacode;
            set { DataEntity.areacode = value; RaisePropertyChanged("DataEntity"); }
        }
        public string ywlx
        {
            get => DataEntity.ywlx;
            set { DataEntity.ywlx = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>
        public Entities.ParentClass EntityModel => DataEntity;

        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        private int _selectedTabIndex;
        /// <summary>The tab shown (the customer page's openers choose it)</summary>
        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set { _selectedTabIndex = value; RaisePropertyChanged("SelectedTabIndex"); }
        }

        private Visibility _supplierTabVisibility, _traderTabVisibility, _forwarderTabVisibility, _dbtsTabVisibility;
        /// <summary>供货商 / 贸易公司 / 货代公司 / 代办退税 tabs</summary>
        public Visibility SupplierTabVisibility
        {
            get => _supplierTabVisibility;
            set { _supplierTabVisibility = value; RaisePropertyChanged("SupplierTabVisibility"); }
        }
        public Visibility TraderTabVisibility
        {
            get => _traderTabVisibility;
            set { _traderTabVisibility = value; RaisePropertyChanged("TraderTabVisibility"); }
        }
        public Visibility ForwarderTabVisibility
        {
            get => _forwarderTabVisibility;
            set { _forwarderTabVisibility = value; RaisePropertyChanged("ForwarderTabVisibility"); }
        }
        public Visibility DBTSTabVisibility
        {
            get => _dbtsTabVisibility;
            set { _dbtsTabVisibility = value; RaisePropertyChanged("DBTSTabVisibility"); }
        }

        /// <summary>The query progress timer.</summary>
        private DispatcherTimer QueryTimer => _timer;

        private void Timer_Tick(object sender, EventArgs e) => timerTimeout_Tick(sender, e);

        private void RunSearchME() => SearchME();

        private void Search(Window window) => SearchCompany(window);

        private void HuiXian(Window window) => OpenBrowser(window);

        private void AddBankInfo() => AddKhh();

        private void DeleteBankInfo(khh item) => RemoveKhh(item);

        private void SetEditMode(bool b) => SetModify(b);

        private void LoadBrowser(WinWebBrowser browser) => FindRiskCompany(browser);

        /// <summary>Fields named in continueFields keep their values for the next entry; the others are reset.</summary>
        private void LoadContinueFields(ghs entity, string[] fields) => ResetDataEntiyValue(entity, fields);

        /// <summary>Shows the panel (with the add-bank-info button) once the query completes.</summary>
        private static void SetVisibility(RCAddCompanyViewModel vm, Visibility visibility)
        {
            vm.AddUdpVisibility = visibility;
        }

        /// <summary>The company name of the credit code, from the certification or collection-unit record found.</summary>
        private void UpdateQyNameByTyshxydm(string tyshxydm)
        {
            if (Zfrdxx_infoEntity != null && tyshxydm == Zfrdxx_infoEntity.shxy_no && !string.IsNullOrEmpty(Zfrdxx_infoEntity.name))
                DataEntity.qymc = Zfrdxx_infoEntity.name;
            else if (Scdb_infoEntity != null && !string.IsNullOrEmpty(Scdb_infoEntity.name))
                DataEntity.qymc = Scdb_infoEntity.name;
            RaisePropertyChanged("DataEntity");
        }

        private void ShowMahAppsDialog(string message, string title)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WinLowerRightMsg win = new WinLowerRightMsg(true);
                LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                vm.Title = title;
                vm.Text = message;
                vm.ShowState = ShowState.Hint;
                win.DataContext = vm;
                win.Show();
            }));
        }

        /// <summary>Opens the company's risk page.</summary>
        private void ShowRiskUrl(string url)
        {
            WinWebBrowser browser = new WinWebBrowser();
            browser.Width = 1200;
            browser.Owner = ThisWin;
            browser.HTMLSource = url;
            browser.Show();
        }

        private void WriteLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
