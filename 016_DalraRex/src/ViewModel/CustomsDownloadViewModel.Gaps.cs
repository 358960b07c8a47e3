using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DalraRex.Helper;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names and the hidden-string lookup.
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
        private string FIdIRumB7i = string.Empty;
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
        private System.Data.DataTable VOUA8APn9p;
        private List<HLModelEntity> RctA5UUROB = new List<HLModelEntity>();
            /// <summary>Appended to the line being worked on; removed from it when that step ends.</summary>
        private const string DownloadingMark = "……";
        private const string loadingTip = "……";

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

        /// <summary>The declarations handed over by the adjustment (AdjustmentViewModel.9): export lines, import lines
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
    }
}
