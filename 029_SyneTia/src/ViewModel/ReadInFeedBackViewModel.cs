/*
 * Lets the user pick a zip feedback package, extracts it into a temporary folder under the system
 * disk path, and hands the extracted paths to FK_NewRead when the first extracted entry is named
 * "分所并表". Every property setter raises a change notification, so bound views update their text,
 * visibility and flyout flags. The constructor loads a local data set through the static query
 * object. ReadInAuditingFeedbackDirectory only records the chosen file in FilePath, and
 * ReadInAuditingFeedbackFile reuses that path, opening its own dialog only while FilePath is
 * empty.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// The empty string, not null, is the "nothing chosen yet" state that
        /// ReadInAuditingFeedbackFile compares against string.Empty.
        /// </summary>
        private string _filePath = "";

        /// <summary>
        /// The static _certificationCollectingQuery is dereferenced here, so it has to be assigned
        /// before any instance is created or construction throws NullReferenceException.
        /// </summary>
        public ReadInFeedBackViewModel()
        {
            GetAndBindCertificationApply();
        }
        
        /// <summary>
        /// This value links the two read methods: a path set here makes ReadInAuditingFeedbackFile
        /// skip its dialog.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        private bool _isFailedOpenFlyoutPanel;
        private bool _isOpenSuccessFlyoutPanel;
        /// <summary>
        /// Set to the temporary extraction folder during a read, even when extraction yields no
        /// paths.
        /// </summary>
        public string SBPath = "";
        public string fk_path = "";
        public bool errflag = true;

        public bool IsFailedOpenFlyoutPanel
        {
            get { return _isFailedOpenFlyoutPanel; }
            set
            {
                _isFailedOpenFlyoutPanel = value;
                OnPropertyChanged("IsFailedOpenFlyoutPanel");
            }
        }

        public bool IsOpenSuccessFlyoutPanel
        {
            get { return _isOpenSuccessFlyoutPanel; }
            set
            {
                _isOpenSuccessFlyoutPanel = value;
                OnPropertyChanged("IsOpenSuccessFlyoutPanel");
            }
        }

        private string _ysydFeedBackText = "";
        private string _jhfplFeedBackText = "";
        private string _qyhgdmText = "";
        private string _ssqText = "";
        /// <summary>
        /// Both start Collapsed, so the bound elements stay hidden until code sets them to Visible.
        /// </summary>
        private Visibility _jhfplFeedVisibility = Visibility.Collapsed;
        private Visibility _ssqTextVisibility = Visibility.Collapsed;
       

        public string YsydFeedBackText
        {
            get { return _ysydFeedBackText; }
            set
            {
                _ysydFeedBackText = value;
                OnPropertyChanged("YsydFeedBackText");
            }
        }

        public string JhfplFeedBackText
        {
            get { return _jhfplFeedBackText; }
            set
            {
                _jhfplFeedBackText = value;
                OnPropertyChanged("JhfplFeedBackText");
            }
        }

        public string QyhgdmText
        {
            get { return _qyhgdmText; }
            set
            {
                _qyhgdmText = value;
                OnPropertyChanged("QyhgdmText");
            }
        }

        public string SsqText
        {
            get { return _ssqText; }
            set
            {
                _ssqText = value;
                OnPropertyChanged("SsqText");
            }
        }

        public Visibility JhfplFeedVisibility
        {
            get { return _jhfplFeedVisibility; }
            set
            {
                _jhfplFeedVisibility = value;
                OnPropertyChanged("JhfplFeedVisibility");
            }
        }

        public Visibility SsqTextVisibility
        {
            get { return _ssqTextVisibility; }
            set
            {
                _ssqTextVisibility = value;
                OnPropertyChanged("SsqTextVisibility");
            }
        }

        private bool _isSecuessReadInFlyoutPanel;

        public bool IsSecuessReadInFlyoutPanel
        {
            get { return _isSecuessReadInFlyoutPanel; }
            set
            {
                _isSecuessReadInFlyoutPanel = value;
                OnPropertyChanged("IsSecuessReadInFlyoutPanel");
            }
        }
        private Visibility _ysydfkTableVisibility = Visibility.Collapsed;

       
        public Visibility YsydfkTableVisibility
        {
            get { return _ysydfkTableVisibility; }
            set
            {
                _ysydfkTableVisibility = value;
                OnPropertyChanged("YsydfkTableVisibility");
            }
        }

        public static CertificationCollectingQuery _certificationCollectingQuery;
        public static CertificationCollectingBizLogic _certificationCollectingBizLogic;

        /// <summary>
        /// Computed once per instance from the global version type, so a later change to
        /// GlobalSystemParam does not update it.
        /// </summary>
        private bool _allowRevokeStatus = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export;

        private string _fYReportEdit = "";
        private string _isId = string.Empty;
        private string _fil_ind = string.Empty;
        private string _yskeyInd = string.Empty;
        private string _sbId = string.Empty;
        private decimal _totalTaxCanBeDeducted;
        private string _taxRateType = string.Empty;
        private string _galvanizedCoatingThickness = "";
        private string _remark = "";

        /// <summary>
        /// Declare字典对象
        /// </summary>
        private Dictionary<string, Declare> DK_DICT = new Dictionary<string, Declare>();

        private DataSet FK_DataSet = new DataSet();
        /// <summary>
        /// Fixed capacities of 3 and 7 slots; code writing past them throws
        /// IndexOutOfRangeException.
        /// </summary>
        private object[] valueList = new object[3];
        private object[] SBValues = new object[7];
        private bool _isFinish = true;
        // obfuscated fields the pieces use, typed as used (declared nowhere)
        private string u801BSaNjr;
        private string taxPeriod;
        private string I8b1iCd74R;
        private string dDL1y6xdTk;
        private string y6i1uFhZsY;
        private decimal PAJ1YbUS0r;
        private string ir31jnBZZl;
        private string CCG1mR7aux;
        private string d4v1F2cpjq;
        private bool M6J1TrjX3T;
        private bool readSucceeded;

        /// <summary>
        /// Filled only by GetAndBindCertificationApply at construction.
        /// </summary>
        private DataSet CertificatioApply
        {
            get;
            set;
        }

        /// <summary>
        /// 读入反馈文件
        /// </summary>
        
        public void ReadInAuditingFeedbackDirectory()
        {
            // Only the selection is stored here; nothing is opened, extracted or read.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "压缩文件(*.zip)|*.zip";
            ofd.Title = "请选择文件“FK.ZIP”或文件夹“分所并表”";
                // If the dialog is cancelled, FilePath keeps its previous value.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                FilePath = ofd.FileName;
                }
        }

        private void GetAndBindCertificationApply()
        {
            // The cast throws InvalidCastException if GetDataSetLocal returns anything other than
            // a DataSet.
            CertificatioApply = (DataSet)_certificationCollectingQuery.GetDataSetLocal();
        }

        /// <summary>
        /// 读取发证申请解压文件函数
        /// </summary>
        
        public void ReadInAuditingFeedbackFile()
        {
            // This dialog is shown only when FilePath is empty.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "压缩文件(*.zip)|*.zip";
            string folder_path = "";
            // Starts true, and only the catch clears it, so the temporary folder is kept after a
            // failure and passed to Pass_DeleteFolder otherwise.
            bool deleteTempFolder = true;
            try
            {
                // Short-circuit order matters: a non-empty FilePath skips the dialog entirely.
                // With an empty path and a cancelled dialog, nothing runs and folder_path stays
                // empty, so the finally block does nothing.
                if (FilePath != string.Empty || ofd.ShowDialog() == DialogResult.OK)
                {
                    if (FilePath == string.Empty)
                    {
                        FilePath = ofd.FileName;
                    }

                    string foldername = "read_temp";
                    string directory_str;
                    directory_str = ETRIMP_Common.GlobalSystemParam.SystemDiskLocalPath;
                    // A null or empty result skips extraction without any message.
                    folder_path = Create_folder(directory_str, foldername, true);
                    if (!string.IsNullOrEmpty(folder_path))
                    {
                        System.Collections.Generic.List<string> fk_path_list = new System.Collections.Generic.List<string>();
                        // Decrypts or extracts FilePath into folder_path and replaces the freshly
                        // created list with the returned paths.
                        fk_path_list = CommonFunctions.Fk_Decry_zip(FilePath, folder_path);
                        SBPath = folder_path;
                        if (fk_path_list != null && fk_path_list.Count > 0)
                        {
                            // Only the first entry's name is checked, as an exact match. For
                            // example, ...\read_temp\分所并表 gives "分所并表" and the whole list goes to
                            // FK_NewRead. Any other first entry, or one ending in a separator
                            // (giving ""), reads nothing and shows no message.
                            string fk_path = fk_path_list[0].ToString();
                            if (System.IO.Path.GetFileName(fk_path) == "分所并表")
                            {
                                FK_NewRead(fk_path_list);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Every exception raised inside the try, including those from FK_NewRead, ends up
                // at this one format-error message.
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "文件格式错误!", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error);
                deleteTempFolder = false;
            }
            finally
            {
                // This guard covers a cancelled dialog and a failure that happens before the
                // folder was created, when there is no folder to pass on.
                if (!string.IsNullOrEmpty(folder_path))
                {
                    if (deleteTempFolder)
                    {
                        CommonFunctions.Pass_DeleteFolder(folder_path, true);
                    }
                }
            }
        }
    }
}
