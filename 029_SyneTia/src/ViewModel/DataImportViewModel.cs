/*
 * Backs the data import window. It holds bindable state (file path, selected combo item, result
 * and error texts, flyout flags and visibilities) whose setters raise OnPropertyChanged. It
 * exposes commands that route window actions to handler methods such as Close, SelectionChanged,
 * DataConvertCommand and OpenFlyImportDataErrow. The combo items are read once from the startup
 * folder's Language\chinese.set file, and GetTabNameDic maps each item key to a second
 * UI_TableName key. Reference lists are queried through dataOperation on first read and cached,
 * while ExcelHelpers builds a fresh helper over the current path on every read.
 */
using System.Collections.Generic;
using System.Windows.Input;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities;
using Entities.InvoiceEntities;
using SyneTiaBizLogic;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using SyneTia.Model;
using System.Windows.Forms;
using WelveLio;
using System.Threading.Tasks;
using ElraDor.Helper;
using System.ComponentModel;
using System.Text;

namespace SyneTia.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        private bool heldFlag;
        private Dictionary<string, CommodityCode> m_CommodityCode;
        private Dictionary<string, Dictionary<string, object>> dicCollection;
        private CertificationCollectingBizLogic tabBizLogic;
        private CertificationCollectingQuery _certificationCollectingQuery;
        private DataOperationFunctions dataOperation;
        public object AsEntity;
        private Dictionary<string, List<string>> tableExcelCellCol;
        private List<string> tableExcelHead;
        private List<string> filedNameLst;
        // obfuscated fields the pieces use, typed as used (declared nowhere)
        private List<string> zcIqXdchXw;
        private BackgroundWorker importWorker;
        private bool VBXUJktYR;
        private StringBuilder importErrors;
        private object importedDataItems;
        private List<string> ueQqf6wOUX = new List<string>();
        private Dictionary<string, Dictionary<string, object>> kh3qlfKydd;
        private Dictionary<string, string> importColumnVisible;
        private int failCount;
        private int successCount;
        private DataOperationFunctions RDfqAFDwWw;
        private CertificationCollectingQuery krBqrfyHbQ;
        private Visibility HolqiufAx7;
        private Visibility NpMqywVjCZ;
        private Dictionary<string, CommodityCode> FWGzWvkoP;
        private CertificationCollectingBizLogic braqqXX6C8;
        private CertificationCollectingQuery Ig2q5AAXDL;
        private Dictionary<string, List<string>> dcdqIbGjJY;
        private string t53qNH9hNW;
        private string zg2qYVsiI9;
        private ObservableCollection<ComboxModel> documentTypes;
        /// <summary>
        /// Created non-null with the instance, so text can be appended to it without a null check.
        /// </summary>
        private StringBuilder checkResultMsgSB = new StringBuilder();
        /// <summary>date fields not demanded by the import (none named)</summary>
        private List<string> dateTime = new List<string>();
        /// <summary>commodity matched per code (the latest of its versions)</summary>
        private Dictionary<string, CommodityCode> FuzzyMatchCommonCommodity = new Dictionary<string, CommodityCode>();
        /// <summary>import succeeded: the window closed as confirmed</summary>
        private Action<object> CurrentWindowAsDialog = BtnImportData_Click;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the new text equals
        /// the old one.
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return _importDataRowsMsg; }
            set
            {
                _importDataRowsMsg = value;
                OnPropertyChanged("ImportDataRowsMsg");
            }
        }
        public WPF_DataImport DataImportForm;
        private string _importDataRowsMsg;
        /// <summary>
        /// Readonly and created with the view model, so this query object lives as long as the view
        /// model and is separate from _certificationCollectingQuery.
        /// </summary>
        private readonly CertificationCollectingQuery query = new CertificationCollectingQuery();
        private ExcelHelper _excelHelper;
        /// <summary>
        /// Each read constructs a new ExcelHelper from the current BrowseDataImportPathText and
        /// overwrites _excelHelper. Two reads therefore yield two separate helpers, and a caller
        /// that needs one helper across several steps should keep the returned instance. A path
        /// change is picked up on the next read, so the path must be set before this is read.
        /// </summary>
        public ExcelHelper ExcelHelpers
        {
            get
            {
                _excelHelper = new ExcelHelper(BrowseDataImportPathText);
                return _excelHelper;
            }
        }
        private bool isConver;
        public bool IsConver
        {
            get { return isConver; }
            set { isConver = value; OnPropertyChanged("IsConver"); }
        }
        private Visibility isConverVisibility;
        public Visibility IsConverVisibility
        {
            get { return isConverVisibility; }
            set { isConverVisibility = value; OnPropertyChanged("IsConverVisibility"); }
        }
        private bool flyImportDataResult;
        public bool FlyImportDataResult
        {
            get { return flyImportDataResult; }
            set
            {
                flyImportDataResult = value; OnPropertyChanged("FlyImportDataResult");
            }
        }
        /// <summary>
        /// A public field rather than a property, so setting it raises no change notification.
        /// </summary>
        public bool DoWorkStop;
        private Dictionary<string, string> tagNameDic;
        private Dictionary<string, string> columnNameDic;
        /// <summary>
        /// Built on the first read and then returned as the same instance. Its 25 entries map a
        /// combo item key to a second key. PackageTable and CommodityList map to themselves, and
        /// several targets repeat (Cmcode for CommodityCode and ReparationLog, TagTjtype for
        /// TradeMode and MaterialTransferSheet), so the map cannot be inverted. Adding a key that
        /// is already present makes the initializer throw ArgumentException on first read.
        /// </summary>
        public Dictionary<string, string> GetTabNameDic
        {
            get
            {
                if (tagNameDic == null)
                {
                    tagNameDic = new Dictionary<string, string> { 
                    { "UI_TableName_PackageTable", "UI_TableName_PackageTable" },
                    { "UI_TableName_CommodityList", "UI_TableName_CommodityList" },
                    { "UI_TableName_CommodityCode", "UI_TableName_Cmcode" },
                    { "UI_TableName_TradeMode", "UI_TableName_TagTjtype" },
                    { "UI_TableName_Currency", "UI_TableName_TagBicode" },
                    { "UI_TableName_BondedRegistration", "UI_TableName_TagDzsccjdh" },
                    { "UI_TableName_ProductInventory", "UI_TableName_TagCddz" },
                    { "UI_TableName_TradingPartners", "UI_TableName_TagDzkhdm" },
                    { "UI_TableName_Merchants", "UI_TableName_TagDpcode" },
                    { "UI_TableName_PurchaseOrder", "UI_TableName_TagDdlx" },
                    { "UI_TableName_SalesOrder", "UI_TableName_TagXszjs" },
                    { "UI_TableName_Coefficient", "UI_TableName_TagEtphxs" },
                    { "UI_TableName_BillofMaterial", "UI_TableName_TagClcp" },
                    { "UI_TableName_Commodity", "UI_TableName_TagYtgs" },
                    { "UI_TableName_ReparationLog", "UI_TableName_Cmcode" },
                    { "UI_TableName_MaterialTransferSheet", "UI_TableName_TagTjtype" },
                    { "UI_TableName_InventoryTransferSheet", "UI_TableName_TagCkzz" },
                    { "UI_TableName_DeclarationOrder", "UI_TableName_TagBgdsj" },
                    { "UI_TableName_ReceiptOrder", "UI_TableName_TagFpdsj" },
                    { "UI_TableName_Invoice", "UI_TableName_TagCddz"},
                    { "UI_TableName_OutsourcingContract", "UI_TableName_TagDpcode"},
                    { "UI_TableName_Exmprpare", "UI_TableName_TagDdlx"},
                    { "UI_TableName_Expand", "UI_TableName_TagXszjs"},
                    { "UI_TableName_PrepareExportDeclaration", "UI_TableName_TagEtphxs"},
                    { "UI_TableName_ExportDeclaration", "UI_TableName_TagExmycsb" },
                    };
                }
                return tagNameDic;
            }
        }
        private string _browseDataImportPathText;
        /// <summary>
        /// ExcelHelpers reads this value each time it builds a helper, so the chosen file takes
        /// effect on the next helper read.
        /// </summary>
        public string BrowseDataImportPathText
        {
            get { return _browseDataImportPathText; }
            set
            {
                _browseDataImportPathText = value; OnPropertyChanged("BrowseDataImportPathText");
            }
        }
        private string _dataImportErrowText;

        public string DataImportErrowText
        {
            get { return _dataImportErrowText; }
            set { _dataImportErrowText = value; OnPropertyChanged("DataImportErrowText"); }
        }
        private object _importData;
        /// <summary>
        /// Unlike the neighbouring properties, this setter raises no notification, so a binding
        /// does not refresh when ImportData is replaced.
        /// </summary>
        public object ImportData
        {
            get { return _importData; }
            set { _importData = value; }
        }
        private ObservableCollection<ComboxModel> _comboxCollection;
        /// <summary>
        /// On first read, a task fills the list and the getter blocks on Wait() until it ends, so
        /// the caller waits for the file read just as if it had been done inline. A failure inside
        /// the task, such as a missing file or a matching line without '=', surfaces from Wait() as
        /// an AggregateException, and _comboxCollection stays null. Later reads return the cached
        /// list without touching the file.
        /// </summary>
        public ObservableCollection<ComboxModel> ComboxCollection
        {
            get
            {
                if (_comboxCollection == null)
                    Task.Factory.StartNew(() =>
                    {
                        ObservableCollection<ComboxModel> comboxModels = new ObservableCollection<ComboxModel>();
                        // Only the file of the program's language (Chinese, as all its screens) is
                        // read, so every UI_TableName key appears once: the 15 certificate types.
                        List<string> languagelist = new List<string> { "chinese" };
                        for (int i = 0; i < languagelist.Count; i++)
                        {
                            // The path is the application's startup folder plus
                            // Language\chinese.set, read whole into memory, one array element per
                            // line.
                            string[] items = System.IO.File.ReadAllLines(String.Format(System.Windows.Forms.Application.StartupPath + @"\Language\{0}.set", languagelist[i]));
                            for (int i0 = 0; i0 < items.Length; i0++)
                            {
                                // Contains matches anywhere in the line, so any line holding
                                // UI_TableName becomes an item, not only lines starting with it.
                                if (items[i0].Contains("UI_TableName"))
                                {
                                    // Split cuts at every '=', so only the text between the first
                                    // and second '=' reaches Name. For example, the line
                                    // UI_TableName_Invoice=A=B gives ItemName
                                    // UI_TableName_Invoice, ID Invoice and Name A.
                                    string[] values = items[i0].Split('=');
                                    var model = new ComboxModel
                                    {
                                        ItemName = values[0],
                                        // SelectionChanged switches on ID: the entity named after UI_TableName_
                                        ID = values[0].Substring(values[0].IndexOf("UI_TableName") + "UI_TableName_".Length),
                                        Name = values[1]
                                    };
                                    comboxModels.Add(model);
                                }
                            }
                        }
                        // Assigned only after the file is read, so a partially filled list is
                        // never published.
                        _comboxCollection = comboxModels;
                    }).Wait();
                return _comboxCollection;
            }
        }
        private bool isOpenFlyImportDataResult;
        public bool IsOpenFlyImportDataResult
        {
            get { return isOpenFlyImportDataResult; }
            set { isOpenFlyImportDataResult = value; OnPropertyChanged("IsOpenFlyImportDataResult"); }
        }

        private bool isOpenFlyImportDataErrow;
        public bool IsOpenFlyImportDataErrow
        {
            get { return isOpenFlyImportDataErrow; }
            set { isOpenFlyImportDataErrow = value; OnPropertyChanged("IsOpenFlyImportDataErrow"); }
        }
        private string errowText;
        public string ErrowText
        {
            get { return errowText; }
            set { errowText = value; OnPropertyChanged("ErrowText"); }
        }
        private Visibility errowDetailVisibility;
        public Visibility ErrowDetailVisibility
        {
            get { return errowDetailVisibility; }
            set { errowDetailVisibility = value; OnPropertyChanged("ErrowDetailVisibility"); }
        }

        private Visibility borderThicknessVisibility;
        public Visibility BorderThicknessVisibility
        {
            get { return borderThicknessVisibility; }
            set { borderThicknessVisibility = value; OnPropertyChanged("BorderThicknessVisibility"); }
        }
        private string _importDataErrowString;
        private int _importDataRowCount;
        private int _importDataErrowCount;
        private BackgroundWorker _worker;
        private StringBuilder _stringBuilder;
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set
            {
                _importDataErrowString = value;
                OnPropertyChanged("ImportDataErrowString");
            }
        }
        #region
        private IList<CommodityCode> filedCmcode;
        /// <summary>
        /// Unlike the collections below, this one has no lazy query and stays null until something
        /// assigns it.
        /// </summary>
        public IList<CommodityCode> Collections_Cmcode
        {
            get
            {
                return filedCmcode;
            }
            set
            {
                filedCmcode = value;
            }
        }
        private IList<hgcode_info> _iListHgcode;

        /// <summary>
        /// Queries the hgcode_info table with an empty second argument on first read and caches the
        /// result. dataOperation must be assigned before the first read or the getter throws
        /// NullReferenceException. Assigning null makes the next read query again.
        /// </summary>
        public IList<hgcode_info> Collections_Hgcode
        {
            get
            {
                if (_iListHgcode == null)
                {
                    _iListHgcode = dataOperation.QueryData<hgcode_info>("hgcode_info", "");

                }
                return _iListHgcode;
            }
            set
            {
                _iListHgcode = value;
            }
        }
        private IList<CurrencyType> iListBicode;
        /// <summary>
        /// Same lazy pattern over bicode_info: one query on first read, cached afterwards, with a
        /// null assignment forcing a reload.
        /// </summary>
        public IList<CurrencyType> Collections_Bicode
        {
            get
            {

                if (iListBicode == null)
                {
                    iListBicode = dataOperation.QueryData<CurrencyType>("bicode_info", "");
                }
                return iListBicode;
            }
            set
            {
                iListBicode = value;
            }
        }
        private IList<TradeMode> iListTdcode;
        /// <summary>
        /// Same lazy pattern over tdcode_info; the result is cached, so later table changes are not
        /// seen unless the property is reset to null.
        /// </summary>
        public IList<TradeMode> Collections_Tdcode
        {
            get
            {

                if (iListTdcode == null)
                {
                    iListTdcode = dataOperation.QueryData<TradeMode>("tdcode_info", "");
                }
                return iListTdcode;
            }
            set
            {
                iListTdcode = value;
            }
        }
        private IList<dpcode_info> _iListDpcode;

        /// <summary>
        /// Same lazy pattern over dpcode_info, relying on dataOperation being set before first
        /// read.
        /// </summary>
        public IList<dpcode_info> Collections_Dpcode
        {
            get
            {
                if (_iListDpcode == null)
                {
                    _iListDpcode = dataOperation.QueryData<dpcode_info>("dpcode_info", "");

                }
                return _iListDpcode;
            }
            set
            {
                _iListDpcode = value;
            }
        }
        private IList<VatInvoice> iListFpcode;
        /// <summary>
        /// Same lazy pattern over fpcode_info, typed as VatInvoice.
        /// </summary>
        public IList<VatInvoice> Collections_Fpcode
        {
            get
            {
                if (iListFpcode == null)
                {
                    iListFpcode = dataOperation.QueryData<VatInvoice>("fpcode_info", "");
                }
                return iListFpcode;
            }
            set
            {
                iListFpcode = value;
            }
        }
        #endregion
        private ComboxModel _comboxCollectionItem;
        /// <summary>
        /// The setter notifies on every assignment; ComboxCollectionItemName below is a plain field
        /// and raises nothing.
        /// </summary>
        public ComboxModel ComboxCollectionItem
        {
            get { return _comboxCollectionItem; }
            set
            {
                _comboxCollectionItem = value;
                OnPropertyChanged("ComboxCollectionItem");
            }
        }
        public string ComboxCollectionItemName;

        /// <summary>
        /// Every read of a command property builds a new RelayCommand, so a binding that reads it
        /// twice gets two separate objects. Here the window passed as the command parameter is
        /// handed to Close.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(Close);
            }
        }
        public ICommand SelectionChangedCommand
        {
            get
            {
                // The command parameter is the chosen ComboxModel, whose ID is the key text after
                // UI_TableName_.
                return new RelayCommand<ComboxModel>(SelectionChanged);
            }
        }
        public ICommand BrowseDataImportPathCommand
        {
            // The browse command is always enabled because its can-execute check returns true
            // unconditionally.
            get { return new RelayCommand(ResearchClickCommand, CanExecuteOpenFileCommand); }
        }
        /// <summary>
        /// Shared by the browse, detail and back commands, so none of them is ever disabled.
        /// </summary>
        private bool CanExecuteOpenFileCommand()
        {
            return true;
        }
        public ICommand DataImportCommand
        {
            get
            {
                // No can-execute delegate is supplied, so the import command is always enabled as
                // well.
                return new RelayCommand(DataConvertCommand);
            }
        }
        public ICommand ImportResultsSuccessCommand
        {
            get
            {
                return new RelayCommand<Window>(
                    obj =>
                    {
                        // When CurrentWindowAsDialog is null the command does nothing; otherwise
                        // it receives the window given as the command parameter.
                        if (CurrentWindowAsDialog != null)
                            CurrentWindowAsDialog(obj);
                    });
            }
        }
        //鼠标单击事件
        public ICommand DetailMouseClickCommands
        {
            get
            {
                // The method is captured in an Action first and then wrapped, with the same
                // always-true check as the browse command.
                Action executeMethod = OpenFlyImportDataErrow;
                return new RelayCommand(executeMethod, CanExecuteOpenFileCommand);
            }
        }
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                // Wraps BackSummaryMessage in the same way as the detail command, so both flyout
                // navigation commands are always enabled.
                Action executeMethod = BackSummaryMessage;
                return new RelayCommand(executeMethod, CanExecuteOpenFileCommand);
            }

        }
        //关闭异常信息提示
        public ICommand BtnOKCommand
        {
            get
            {
                // The window from the command parameter is passed to BtnSaveData_Click.
                return new RelayCommand<Window>(BtnSaveData_Click);
            }
        }
    }
}
