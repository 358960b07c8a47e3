using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DataAccess_CustomsDeclaration;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using DalraRex.Helper;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Written from the pieces' uses (none of this stands in the repository): the fields, state and data access the
    /// pieces use under their obfuscated or other versions' names, the hidden-string lookup, and the window's commands
    /// with the entry steps .ExchangeRatesAndCommands's handlers hand on to.
    /// </summary>
    public partial class CustomsDownloadViewModel
    {

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string GetString(int id)
        {
            return string.Empty;
        }
        private bool oXNI9BVx9h;
        private int tJmI8VB17x;
        private bool CvvILrDnx9;
        private int NZAI58jq64;
        private int Ay6I1QLm4n;
        private int l2UIg6PHoE;
        private string gIYA1TE6R1;
        /// <summary>The working line's mark under .cs/.LoginPost/.ExportDeclarationDetail/.ExportDeclarationSave/.ImportDeclarationDetail's name (.ExportDeclarationDownload: DownloadingMark, .ImportDeclarationDownload: loadingTip).</summary>
        private string FIdIRumB7i = DownloadingMark;
        private string kF1IXss0hT;
        private string lnnIs6w6Sd;
        private string LgPIxK0Jlv;
        private string o25IJhIOga;
        private string Re7IjS80Hw;
        private string CS9IQdKC9t;
        private string zS3A4PaVVU;
        private bool l3yI73AxWc;
        private List<string> xItAA6gMHm = new List<string>();
        private List<string> ytYAK0EeTR = new List<string>();
        private List<string> kXxAI94Cbd = new List<string>();
        private List<string> xS3ACuDjh4 = new List<string>();
        private int c9aIFgiPZ9;
        private int bYCI4MnlvX;
        private System.Data.DataTable exchangeRateTable;
        /// <summary>Appended to the line being worked on; removed from it when that step ends.</summary>
        private const string DownloadingMark = "……";
        private const string loadingTip = DownloadingMark;

        private ObservableCollection<GdDownloadInfo> _gdDownInfoItems = new ObservableCollection<GdDownloadInfo>();
        /// <summary>The download progress list, newest line first.</summary>
        public ObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            get { return _gdDownInfoItems; }
            set { _gdDownInfoItems = value; RaisePropertyChanged("GdDownInfoItems"); }
        }

        /// <summary>Puts a new progress line at the top of the list (on the UI thread, the list is bound).</summary>
        private void AddGdDownInfo(GdDownloadInfo info)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => GdDownInfoItems.Insert(0, info)));
        }

        /// <summary>The download queue: one entry (ImportType, ContractNo ...) per declaration to fetch.</summary>
        public List<Dictionary<string, string>> GdDownList = new List<Dictionary<string, string>>();

        /// <summary>Declarations that failed or were already there, by direction (shown after the download).</summary>
        public List<string> FailImportItems = new List<string>();
        public List<string> RepeatImportItems = new List<string>();
        public List<string> FailExportItems = new List<string>();
        public List<string> RepeatExportItems = new List<string>();

        /// <summary>Customs codes of the enterprise (code -> name) and the one chosen.</summary>
        public Dictionary<string, string> HgCpcodeDic { get; set; }
        private string _hgCpcodeSelected;
        public string HgCpcodeSelected
        {
            get { return _hgCpcodeSelected; }
            set { _hgCpcodeSelected = value; RaisePropertyChanged("HgCpcodeSelected"); }
        }

        /// <summary>Which declarations are downloaded and how the last check ended.</summary>
        public DownBgdItem DBgdItem { get; set; }
        public CheckBgdStatus CheckBgdStatus { get; set; }

        private string _downInfo, _downResult, _downStatus;
        public string DownInfo
        {
            get { return _downInfo; }
            set { _downInfo = value; RaisePropertyChanged("DownInfo"); }
        }
        public string DownResult
        {
            get { return _downResult; }
            set { _downResult = value; RaisePropertyChanged("DownResult"); }
        }
        public string DownStatus
        {
            get { return _downStatus; }
            set { _downStatus = value; RaisePropertyChanged("DownStatus"); }
        }

        private bool _isFlyDownloadResult;
        public bool IsFlyDownloadResult
        {
            get { return _isFlyDownloadResult; }
            set { _isFlyDownloadResult = value; RaisePropertyChanged("IsFlyDownloadResult"); }
        }

        private Visibility _isDisplayDetailsButton = Visibility.Hidden, _retryVisibility = Visibility.Collapsed;
        public Visibility IsDisplayDetailsButton
        {
            get { return _isDisplayDetailsButton; }
            set { _isDisplayDetailsButton = value; RaisePropertyChanged("IsDisplayDetailsButton"); }
        }
        public Visibility RetryVisibility
        {
            get { return _retryVisibility; }
            set { _retryVisibility = value; RaisePropertyChanged("RetryVisibility"); }
        }

        /// <summary>Whether the login / the certificate wallet step has been done in this session.</summary>
        private bool HasFlyLogin;
        private bool HasEmapssave;
        /// <summary>Counts of the declarations downloaded and failed.</summary>
        private int failCount;
        private int successCount;
        /// <summary>A random number text of at least 16 characters (the ts parameter of the service addresses).</summary>
        private string random_str()
        {
            Random ran = new Random();
            string str = ran.NextDouble().ToString();
            while (str.Length < 16)
            {
                str += ran.Next(9).ToString();
            }
            return str;
        }
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
        /// <summary>The month rates of the downloaded declarations' currencies (handed on to the adjustment).</summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get { return _comboBoxCollections_HL; }
            set { _comboBoxCollections_HL = value; RaisePropertyChanged("ComboBoxCollections_HL"); }
        }

        /// <summary>The declaration numbers the download could not save (listed again on the adjustment screen).</summary>
        public List<string> bgd_noNotList = new List<string>();

        private bool _waitImg;
        /// <summary>Whether the wait image shows.</summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>The download window (set when it opens).</summary>
        private Window ThisWin;

        /// <summary>Closes the download window.</summary>
        private void ExitForm()
        {
            if (ThisWin != null) Application.Current.Dispatcher.Invoke(new Action(() => ThisWin.Close()));
        }

        /// <summary>The declarations handed over by the adjustment (AdjustmentViewModel.CustomsDownloadOrInsert): export lines, import lines
        /// (declaration number + 3-digit item) and import declarations.</summary>
        private List<string> HlrIpI29xr = new List<string>();
        private List<string> ix1IK5TnHE = new List<string>();
        private List<string> cJpIWMQoTh = new List<string>();

        /// <summary>Clears what an earlier run left (handed declarations, failed list, stop mark) before a new hand-over.</summary>
        public void InitMB()
        {
            HlrIpI29xr = new List<string>();
            ix1IK5TnHE = new List<string>();
            cJpIWMQoTh = new List<string>();
            jSFIqDlhjg = false;
            hj_no = 0;
            DownloadResultList = new ObservableCollection<GdDownloadResultItem>();
        }

        /// <summary>Takes the declarations the adjustment could not find (export lines, import lines, import declarations).</summary>
        public void LoadData(List<string> exportItems, List<string> importItems, List<string> importDeclarations)
        {
            HlrIpI29xr = exportItems ?? new List<string>();
            ix1IK5TnHE = importItems ?? new List<string>();
            cJpIWMQoTh = importDeclarations ?? new List<string>();
        }

        /// <summary>Whether the download stopped before any declaration was fetched (all handed declarations count as failed).</summary>
        private bool jSFIqDlhjg;

        /// <summary>The record number shown on each failed row.</summary>
        private int hj_no;

        /// <summary>The read results of the card reader's answer codes.</summary>
        private GdDownloadInfo fRcIvooFW1 = new GdDownloadInfo();

        private ObservableCollection<GdDownloadResultItem> _downloadResultList = new ObservableCollection<GdDownloadResultItem>();
        /// <summary>The declarations not downloaded (one row per declaration, repeats joined).</summary>
        public ObservableCollection<GdDownloadResultItem> DownloadResultList
        {
            get { return _downloadResultList; }
            set { _downloadResultList = value; RaisePropertyChanged("DownloadResultList"); }
        }

        // ---- The download's data access and state under the names the pieces use ----

        /// <summary>The declaration data access: its CK/CKOld/JKDataTableToDic are what 007 CustomsDeclarationDownload:194-206
        /// hands on to, its counts (GetBgdNoInt, GetBgdNoInfoInt, GetImportBgdNoInt ...) and DeleteBgdDrTable the calls .Helpers's
        /// helpers name for the existence checks (.ExportDeclarationDetail/.ImportDeclarationDetail), GetTable the rate step's query (.QueryAndRates), UserDefineExecute .cs's flush.</summary>
        private readonly CustomsDeclarationDataAccess JXnIIbQooN = new CustomsDeclarationDataAccess();

        /// <summary>The rate save (.QueryAndRates InsertHLData) through 037's rate insert, as the adjustment's own rate save does.</summary>
        private readonly BizLogic DalHLImport = new BizLogic();

        /// <summary>The import queue (.ImportDeclarationDownload takes and removes its head; doCmd runs until it and GdDownList are empty).</summary>
        private List<Dictionary<string, string>> subTaskItems = new List<Dictionary<string, string>>();

        /// <summary>Export declarations whose list came back empty, parked for another pass (.ExportDeclarationDownload).</summary>
        private List<Dictionary<string, string>> RepeatDownList = new List<Dictionary<string, string>>();

        /// <summary>Saved export lines (declaration + 3-digit item) that doCmd flushes after each pass.</summary>
        private List<string> listBgdSpxh = new List<string>();

        /// <summary>The certificate values the sign-in page returns (.LoginPost), the login addresses of the proxy (.ExportDeclarationDownload), the login form (.ImportDeclarationDownload).</summary>
        private Dictionary<string, string> l2SIwUytHd = new Dictionary<string, string>();
        private Dictionary<string, string> dicFlyLoginUrl = new Dictionary<string, string>();
        private Dictionary<string, string> loginFormValues = new Dictionary<string, string>();
        private string QRCIcINfRk;

        /// <summary>Sign-in and retry state of the export (.ExportDeclarationDownload) and import (.ImportDeclarationDownload) steps.</summary>
        private bool IfLoginWithErr;
        private bool isPostFailed;
        private bool isSeatchSucceeded;
        private bool runOnceTime_Reg;
        private bool hasCDownWithGood;
        private bool isUpdateMode;
        private int TimeOutRetryTimes;
        private int CountTimesIMG;
        private string curPage, countPage, falgCheckBGD;

        /// <summary>The proxy's last answer (.ExportDeclarationDownload).</summary>
        public string Result { get; set; }
        public string Info { get; set; }
        public string Total { get; set; }

        /// <summary>The result line of a download that ended in failure (as .ImportDeclarationDownload's own failure branches write it).</summary>
        private const string ResultsText = "下载失败";

        /// <summary>Column names of the export declaration table (t_ckbgd_info) in the lines CKDataTableToDic gives.</summary>
        private static class EntityClass_CustomsDeclarationCKTS
        {
            public const string B_D_NO = "bgd_no";
            public const string B_D_SERIALNO = "spxh";
        }

        /// <summary>Import line keys (JKTS): declaration number, item, and the prefix that keeps an item row's own value when
        /// the declaration head carries the same field (as 006's import download keeps it under "E_").</summary>
        private const string ImportKeyWords_ds1 = "BGD_NO";
        private const string ImportKeyWords_ds12 = "SPXH";
        private const string ImportKeyWords_ds32 = "E_";

        /// <summary>The rate step (.QueryAndRates): declarations of the dates asked for and the currency code list (type HL011). Nothing in
        /// the repository fills the dates or the code list.</summary>
        private List<string> DateWhere = new List<string>();
        private List<string> DateWhere_Import = new List<string>();
        private IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> ListCustomsDeclarationForExport;
        private IList<Entities.CustomsDeclaration.CustomsDeclarationForImport> ListCustomsDeclarationForImport;
        private List<(string Code, string TypeCode)> ListHlCode = new List<(string Code, string TypeCode)>();
        private System.Windows.Threading.Dispatcher newDispatcher { get { return Application.Current.Dispatcher; } }

        /// <summary>Address of the certificate wallet's portal (.LoginPost's sign-in): the setting "FlyPortalUrl", else this machine.</summary>
        private static readonly string FlyPortalAddress = ConfigurationManager.AppSettings["FlyPortalUrl"] ?? "http://127.0.0.1/";

        private string _errorMessage, _hlCheckErrowText;
        private Visibility _isShowCardPwd = Visibility.Collapsed;
        private bool _isFlyPasswordSet, _isFlyHl, _isFlyHlWait;
        /// <summary>The card's answer when it asks for the card password (the password flyout).</summary>
        public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; RaisePropertyChanged("ErrorMessage"); } }
        public Visibility IsShowCardPwd { get { return _isShowCardPwd; } set { _isShowCardPwd = value; RaisePropertyChanged("IsShowCardPwd"); } }
        public bool IsFlyPasswordSet { get { return _isFlyPasswordSet; } set { _isFlyPasswordSet = value; RaisePropertyChanged("IsFlyPasswordSet"); } }
        /// <summary>The rate flyout (QKhC21wkim shows it), its wait and its check text.</summary>
        public bool IsFlyHl { get { return _isFlyHl; } set { _isFlyHl = value; RaisePropertyChanged("IsFlyHl"); } }
        public bool IsFlyHlWait { get { return _isFlyHlWait; } set { _isFlyHlWait = value; RaisePropertyChanged("IsFlyHlWait"); } }
        public string HlCheckErrowText { get { return _hlCheckErrowText; } set { _hlCheckErrowText = value; RaisePropertyChanged("HlCheckErrowText"); } }

        // ---- The window's commands (.ExchangeRatesAndCommands's handlers) and the steps they hand on to ----

        public ICommand DownloadCommand { get { return new RelayCommand(OnDownloadCommand); } }
        public ICommand ProcessCommand { get { return new RelayCommand(OnProcessCommand); } }
        public ICommand DetailsCommand { get { return new RelayCommand(OnDetailsCommand); } }
        public ICommand BackCommand { get { return new RelayCommand(OnBackCommand); } }
        public ICommand RetryCommand { get { return new RelayCommand(OnRetryCommand); } }
        public ICommand WindowLoadedCommand { get { return new RelayCommand<ExCommandParameter>(p => OnWindowLoaded((MetroWindow)p.Sender)); } }
        public ICommand WindowCloseCommand { get { return new RelayCommand<MetroWindow>(OnWindowClose); } }
        /// <summary>确定 in the rate flyout: the rates are checked and saved and the result shown (.ExchangeRatesAndCommands CheckDownloadResult).</summary>
        public ICommand CheckResultCommand { get { return new RelayCommand(CheckDownloadResult); } }

        /// <summary>The download thread (doCmd); CloseForm stops it.</summary>
        private Thread downloadThread;

        /// <summary>Window enter (.ExchangeRatesAndCommands OnWindowLoaded): the read results that the saves wait for (.XmlRecords), then the unsaved
        /// declarations handed back to the adjustment (.ModalWindows).</summary>
        private void DcLC8hkkjT()
        {
            DataReadFromXml();
            ModalWindow_Enter();
        }

        /// <summary>
        /// 下载 (.ExchangeRatesAndCommands OnDownloadCommand, OnRetryCommand): the last run's lists and counts are cleared, the declarations the
        /// adjustment handed over are queued (export declarations for .ExportDeclarationDownload cmd_downloadExportBgd, import declarations for
        /// .ImportDeclarationDownload cmd_downloadImportBgd; lines are the declaration number and a 3-digit item) and doCmd runs on a background STA
        /// thread, as its sign-in hosts a WebBrowser.
        /// </summary>
        private void BV4C48FocZ()
        {
            if (downloadThread != null && downloadThread.IsAlive) return;
            FailImportItems.Clear(); RepeatImportItems.Clear(); FailExportItems.Clear(); RepeatExportItems.Clear();
            RepeatDownList.Clear(); listBgdSpxh.Clear(); GdDownInfoItems.Clear();
            failCount = 0; successCount = 0; TimeOutRetryTimes = 0; CountTimesIMG = 0;
            GdDownList.Clear();
            foreach (string bgdNo in HlrIpI29xr.Select(DeclarationOfLine).Distinct())
            {
                // DownFrom is not "exportdown": a declaration the list does not hold counts as failed (.ExportDeclarationDownload).
                GdDownList.Add(new Dictionary<string, string> { { GetString(29904), GetString(1814) }, { "ImportType", "1" }, { "ContractNo", bgdNo }, { "DownFrom", string.Empty } });
            }
            subTaskItems.Clear();
            foreach (string bgdNo in ix1IK5TnHE.Select(DeclarationOfLine).Concat(cJpIWMQoTh).Distinct())
            {
                subTaskItems.Add(new Dictionary<string, string> { { GetString(29904), GetString(1814) }, { "yiwucode", bgdNo }, { "bjtj", "1" } });
            }
            IsFlyDownloadResult = false;
            RetryVisibility = Visibility.Collapsed;
            DBgdItem = DownBgdItem.出口关单;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            downloadThread = new Thread(doCmd);
            downloadThread.SetApartmentState(ApartmentState.STA);
            downloadThread.IsBackground = true;
            downloadThread.Start();
        }

        private static string DeclarationOfLine(string line)
        {
            return line.Length > 3 ? line.Substring(0, line.Length - 3) : line;
        }

        /// <summary>处理 (.ExchangeRatesAndCommands OnProcessCommand, OnRetryCommand): the rate step of the downloaded declarations (.ImportDeclarationDetail QKhC21wkim), off
        /// the window's thread; a failure is logged and ends the step.</summary>
        private void ProcessRates()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    QKhC21wkim();
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "汇率");
                    CheckBgdStatus = CheckBgdStatus.Error;
                }
                finally
                {
                    IsFlyHlWait = false;
                }
            });
        }

        /// <summary>详情: the result flyout with the counts and notes of the declarations not downloaded.</summary>
        private void DetailsForm()
        {
            IsFlyDownloadResult = true;
        }

        /// <summary>返回: the download window closes.</summary>
        private void BackForm()
        {
            ExitForm();
        }

        /// <summary>Window close: a download still running is stopped (.Helpers AbortThread).</summary>
        private void CloseForm()
        {
            if (downloadThread != null && downloadThread.IsAlive) AbortThread(downloadThread);
        }
    }

    /// <summary>The customs portal's encoding (.LoginPost).</summary>
    internal static class CGlobalVar
    {
        public static readonly Encoding GB2312 = Encoding.GetEncoding("GB2312");
    }
}
