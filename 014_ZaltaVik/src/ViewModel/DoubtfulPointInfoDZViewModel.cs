/*
 * A view model that loads audit feedback records for the current declaration version, numbers them
 * and renames their type codes, and exposes them with a selected item for binding. The constructor
 * sets every field to a non-null default, fills the list through ReadAuditDataList, and then
 * starts a background task. ReadAuditDataList depends on declarationProgressBizLogic already being
 * created. Commands are created fresh on each property read. FK_DR relies on the SysInformation
 * flag drzt, which StartFeedbackLoad resets to false before its task runs.
 */
namespace ZaltaVik.ViewModel
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using Microsoft.Reporting.WinForms;
    using OnlineDeclarationAppAppBizLogic;
    using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
    using System.Windows;
    using EvmeBex;
    using System.Windows.Controls;
    using ElraDor;
    using System.Resources;
    using Entities;
    using DetailEntities;
    using DetailEntities.SC;

    public partial class DoubtfulPointInfoDZViewModel : ObservableObject
    {
        // Methods
        public DoubtfulPointInfoDZViewModel()
        {
            // Both the export flag and the query key test the same version value, so they always
            // agree.
            this.isExportDeclare = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.出口申报版;
            // For example, on the 出口申报版 version the key is "QUERY_SBYCPI_LIST2"; on any other
            // version it is "QUERY_SBYCPI_LIST".
            this.queryListKey = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.出口申报版 ? "QUERY_SBYCPI_LIST2" : "QUERY_SBYCPI_LIST";
            this.queryParameter = string.Empty;
            this.currentEntryId = string.Empty;
            this.currentTradeCode = string.Empty;
            this.resultMessage = string.Empty;
            this.fk_path = "";
            this.currentBgdId = string.Empty;
            this.ycsb_id = "";
            this.auditFeedbackList = new ObservableCollection<dzydfk_info>();
            this.selectCommboxIndex = 1;
            this.queryBgdNo = "";
            this.feedbackList = new ObservableCollection<dzydfk_info>();
            this.statusMessage = "";
            this.errorMessage = "";
            this.resultDataSet = new DataSet();
            this.declareMap = new Dictionary<string, Declare>();
            this.queryParameters = new object[3];
            this.reportParameters = new object[7];
            this.errflag = true;
            // Must be assigned before ReadAuditDataList below, which calls it directly.
            this.declarationProgressBizLogic = new DeclarationProgressBizLogic();
            this.ycsblshInfo = new Entities.YCSBEntities.YcsblshInfo();
            this.commonXmlManager = new CommonXmlManager();
            this.fkColumns = new Dictionary<string, string>();
            // Runs synchronously, so the list and the selection are filled before the background
            // load starts.
            this.ReadAuditDataList();
            this.StartFeedbackLoad();
        }

        private void LoadFKColumns()
        {
            // Each inner dictionary must contain both ChangeString.CodeName and the "法检代码表" key,
            // or the indexer in the loop throws KeyNotFoundException.
            Dictionary<string, Dictionary<string, string>> dictionary = new DeclarationProgressBizLogic().LoadEntitiesDictionary("ALL", "法检代码表");
            // The existing instance is cleared rather than replaced, so anyone holding the old
            // reference sees the new contents.
            if (this.FKColumns != null)
            {
                this.FKColumns.Clear();
            }
            else
            {
                this.FKColumns = new Dictionary<string, string>();
            }
            if (dictionary != null)
            {
                foreach (Dictionary<string, string> local in dictionary.Values.Where<Dictionary<string, string>>(p => p != null).Where<Dictionary<string, string>>(p => p != null))
                {
                    // Dictionary.Add throws ArgumentException if two entries share the same code,
                    // so the codes must be unique.
                    this.FKColumns.Add(local[ChangeString.CodeName], local["法检代码表"]);
                }
            }
        }

        public void ReadAuditDataList()
        {
            // On the 跨关切换版 version the WM feedback list is read; every other version reads the SC
            // list.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.跨关切换版)
            {
                this.shfkList = new ObservableCollection<dzydfk_info>(this.declarationProgressBizLogic.ReadWMAuditingFeedbackDataList<dzydfk_info>());
            }
            else
            {
                this.shfkList = new ObservableCollection<dzydfk_info>(this.declarationProgressBizLogic.ReadSCAuditingFeedbackDataList<dzydfk_info>());
            }
            if (this.shfkList != null)
            {
                int index = 0;
                // Numbers the rows from 1 in list order; for three records, xh becomes 1, 2 and 3.
                foreach (dzydfk_info e in this.shfkList)
                {
                    ++index;
                    e.xh = index;
                }
                // Renaming runs after numbering and works on the same shfkList instance.
                this.ChangeMean();
            }
            if ((this.shfkList != null) && (this.shfkList.Count != 0))
            {
                // When the list has items, the first row becomes both the selection and the detail
                // item. An empty list leaves the previous selection unchanged.
                this.FeedBackDataSelectItem = this.shfkList[0];
                this.Information = this.FeedBackDataSelectItem;
                // auditFeedbackList and shfkList now refer to the same collection, so a change
                // made through one is seen by the other.
                this.auditFeedbackList = this.shfkList;
            }
        }

        /// <summary>
        /// Rewrites each record's type_name in place from one of six codes to its matching name.
        /// Null names are skipped, and unmatched values are kept as they are.
        /// </summary>
        public void ChangeMean()
        {
            foreach (dzydfk_info e in this.shfkList)
            {
                string typeName = e.type_name;
                if (typeName == null)
                {
                    continue;
                }
                if (typeName == "TYPE_CODE_1")
                {
                    e.type_name = "TYPE_NAME_1";
                }
                else if (typeName == "TYPE_CODE_2")
                {
                    e.type_name = "TYPE_NAME_2";
                }
                else if (typeName == "TYPE_CODE_3")
                {
                    e.type_name = "TYPE_NAME_3";
                }
                else if (typeName == "TYPE_CODE_4")
                {
                    e.type_name = "TYPE_NAME_4";
                }
                else if (typeName == "TYPE_CODE_5")
                {
                    e.type_name = "TYPE_NAME_5";
                }
                else if (typeName == "TYPE_CODE_6")
                {
                    e.type_name = "TYPE_NAME_6";
                }
            }
        }

        private void StartFeedbackLoad()
        {
            // The flag is reset before the task starts, so FK_DR sees false until something sets
            // it again.
            SysInformation.drzt = false;
            // StartNew queues the work on the thread pool and returns at once, so the constructor
            // does not wait for it.
            Task.Factory.StartNew(new Action(this.KoKwcgL7qv));
        }

        /// <summary>
        /// The two steps run in order, so drzt is read only after RI_FKXXJS has returned, and any
        /// change it makes to the flag is seen. Only ycsblsh_ID is passed on.
        /// </summary>
        public void FK_DR(string ywlx, string ycsblsh_ID)
        {
            // Compares with string.Empty only, so a null path still passes the check.
            if (SysInformation.ycFKPath != string.Empty)
            {
                this.RI_FKXXJS();
            }
            // The feedback state for ycsblsh_ID is updated only while the shared drzt flag is
            // true.
            if (SysInformation.drzt)
            {
                this.declarationProgressBizLogic.UpdateYcsbFeedbackState(ycsblsh_ID);
            }
        }

        // Properties
        public System.Windows.Input.ICommand BtnExport
        {
            // A new RelayCommand is built on every read; the window passed as the command
            // parameter goes to the handler.
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(this.g4CwudbMpa);
            }
        }

        public System.Windows.Input.ICommand BtnPrint
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(this.AiJwTuHZhY);
            }
        }

        /// <summary>
        /// A private wrapper over dataSourceSet that raises no change notification.
        /// </summary>
        private DataSet dataSource
        {
            get
            {
                return this.dataSourceSet;
            }
            set
            {
                this.dataSourceSet = value;
            }
        }

        public System.Windows.Input.ICommand SelectionChangedCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<ExCommandParameter>(this.B3UwUOpavd);
            }
        }

        public System.Windows.Input.ICommand btnBgdQuery_Click
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(this.CGEwL3bRra);
            }
        }

        /// <summary>
        /// The setter raises no notification, so bindings do not see a replaced dictionary;
        /// LoadFKColumns changes the existing instance instead.
        /// </summary>
        public Dictionary<string, string> FKColumns
        {
            get
            {
                return this.fkColumns;
            }
            set
            {
                this.fkColumns = value;
            }
        }

        public ObservableCollection<dzydfk_info> shfkList
        {
            get
            {
                return this.feedbackList;
            }
            set
            {
                this.feedbackList = value;
                // Notification fires only when the whole collection is replaced; changes to items
                // inside are handled by ObservableCollection itself.
                base.RaisePropertyChanged("shfkList");
            }
        }

        public dzydfk_info FeedBackDataSelectItem
        {
            get
            {
                return this.feedBackDataSelectItem;
            }
            set
            {
                this.feedBackDataSelectItem = value;
                this.RaisePropertyChanged("FeedBackDataSelectItem");
            }
        }

        public dzydfk_info Information
        {
            get
            {
                return this.information;
            }
            set
            {
                this.information = value;
                this.RaisePropertyChanged("Information");
            }
        }

        public bool WaitImg
        {
            get
            {
                return this.waitImg;
            }
            set
            {
                this.waitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        public int SelectCommboxIndex
        {
            get
            {
                return this.selectCommboxIndex;
            }
            set
            {
                this.selectCommboxIndex = value;
                this.RaisePropertyChanged("SelectCommboxIndex");
            }
        }

        public string QueryBgdNo
        {
            get
            {
                return this.queryBgdNo;
            }
            set
            {
                this.queryBgdNo = value;
                this.RaisePropertyChanged("QueryBgdNo");
            }
        }

        // Fields
        public Entities.YCSBEntities.YcsblshInfo ycsblshInfo;
        public string ycsb_id;
        private static readonly IntelligentBussinessInformationCheckScore businessInfoCheckScore;
        private DeclarationProgressBizLogic declarationProgressBizLogic;
        private static readonly IntelligentReportDataCheckLogic reportDataCheckLogic;
        private CommonXmlManager commonXmlManager;
        private Dictionary<string, string> fkColumns;
        private ObservableCollection<dzydfk_info> feedbackList;
        private dzydfk_info feedBackDataSelectItem;
        private dzydfk_info information;
        private bool waitImg;
        public bool IsShowMessageText;
        private ObservableCollection<dzydfk_info> auditFeedbackList;
        private int selectCommboxIndex;
        private string queryBgdNo;
        public string fk_path;
        private bool isExportDeclare;
        private string queryListKey;
        private string queryParameter;
        private string currentBgdId;
        private string currentEntryId;
        private string currentTradeCode;
        private decimal totalScore;
        private string resultMessage;
        private string statusMessage;
        private string errorMessage;
        private DataSet resultDataSet;

        private Dictionary<string, Declare> declareMap;
        /// <summary>
        /// Fixed at three slots in the constructor.
        /// </summary>
        private object[] queryParameters;
        /// <summary>
        /// Fixed at seven slots in the constructor.
        /// </summary>
        private object[] reportParameters;
        public bool errflag;

        /// <summary>
        /// The backing store for the private dataSource property.
        /// </summary>
        private DataSet dataSourceSet;
    }
}
