/*
 * Backs a WPF detail-collecting screen: the constructor builds the XML manager and two
 * business-logic helpers, sets starting messages and visibilities, and fills the filter-field
 * dictionary from the declaration system type. It then starts LoadInBackground on a task and,
 * without waiting for it, sets allowSupplement from IsSupplementAllowed. Properties bound to the
 * view raise PropertyChanged under their own names through their setters. The record, mapping,
 * current-item and table holders use Get/Set methods that raise no notification.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;

namespace ETRIMP_DetailCollecting
{
    internal partial class DetailCollectingViewModel : ObservableObject
    {
        private CommonXmlManager xmlManager;
        private object reservedObject1;
        private string[] readonlySourceFields;
        private object reservedObject2;
        private object reservedObject3;
        private int reservedNumber1;
        private object reservedObject4;
        /// <summary>
        /// Starts as an empty builder; the constructor appends nothing.
        /// </summary>
        private StringBuilder searchCondition;
        private object reservedObject5;
        private readonly TorvoNix.DataBizLogic DataBiz;
        private readonly DradaZo.DetailCollectionBizLogic DetailCollectBiz;
        private object reservedObject6;
        private object reservedObject7;
        /// <summary>
        /// Public field, so writes to it raise no change notification and no binding refreshes.
        /// </summary>
        public bool StateFlag;
        private int reservedNumber2;
        private object reservedObject8;
        private object reservedObject9;
        private object reservedObject10;
        private bool reservedFlag;
        private bool isContractType;
        private bool allowSupplement;
        private List<string> allDataSources;

        public DetailCollectingViewModel()
        {
            xmlManager = new CommonXmlManager();
            clearMessage = "请选择删除条件";
            // Holds eight entries that repeat three distinct field names in order, so anything
            // enumerating it sees each name more than once.
            readonlySourceFields = new string[] { "gxrq", "dgr", "gxsj", "gxrq", "dgr", "gxsj", "gxrq", "dgr" };
            searchCondition = new StringBuilder();
            sourceRecords = new Dictionary<string, Dictionary<string, object>>();
            DataBiz = new TorvoNix.DataBizLogic();
            DetailCollectBiz = new DradaZo.DetailCollectionBizLogic();
            // Assigned through the field, so no notification is raised. Collapsed, unlike Hidden,
            // also gives up layout space.
            importErrowVisibility = Visibility.Collapsed;
            // Read once here, so a later change to GlobalSystemParam does not affect this
            // instance. InitialteDicSource depends on it, so this assignment must come before that
            // call.
            isContractType = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ContractType;
            allDataSources = new List<string>();

            // The field already holds this text. This branch adds a PropertyChanged for
            // ClearMesage in contract mode only.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ContractType)
            {
                ClearMesage = "请选择删除条件";
            }

            InitialteDicSource();

            // Hidden keeps the bar's layout space while invisible, and the setter notifies the
            // view.
            ProgressBarVisibility = Visibility.Hidden;

            // Returns at once. LoadInBackground runs concurrently with the rest of this
            // constructor, so it may start before allowSupplement below is assigned.
            StartBackgroundLoad();

            // Evaluated with a freshly created options object, after the background load has been
            // started.
            allowSupplement = IsSupplementAllowed(new ElraDor.Model.OptionXmlCommon());
        }


        #region Property

        string clearMessage;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the value is
        /// unchanged. The string passed must match the property name for bindings to refresh.
        /// </summary>
        public string ClearMesage
        {
            get
            {
                return this.clearMessage;
            }
            set
            {
                this.clearMessage = value;
                this.RaisePropertyChanged("ClearMesage");
            }
        }

        public bool IsDeclare { get; set; }

        private Dictionary<string, Dictionary<string, object>> sourceRecords;

        /// <summary>
        /// Returns the stored reference itself, so a caller's changes to the dictionary are visible
        /// here without any notification.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> GetSourceRecords()
        {
            return sourceRecords;
        }

        public void SetSourceRecords(Dictionary<string, Dictionary<string, object>> value)
        {
            sourceRecords = value;
        }

        /// <summary>
        /// Not set by the constructor, so GetFieldMappings returns null until SetFieldMappings is
        /// called.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> fieldMappings;

        public Dictionary<string, Dictionary<string, string>> GetFieldMappings()
        {
            return fieldMappings;
        }

        public void SetFieldMappings(Dictionary<string, Dictionary<string, string>> value)
        {
            fieldMappings = value;
        }

        /// <summary>
        /// Stays null until SetCurrentItem is called, and callers receive it as a plain object.
        /// </summary>
        private object currentItem;

        public object GetCurrentItem()
        {
            return currentItem;
        }

        public void SetCurrentItem(object value)
        {
            currentItem = value;
        }

        Visibility progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get
            {
                return this.progressBarVisibility;
            }
            set
            {
                this.progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        Visibility lbViewVisibility;
        public Visibility LbViewVisibility
        {
            get
            {
                return this.lbViewVisibility;
            }
            set
            {
                this.lbViewVisibility = value;
                this.RaisePropertyChanged("LbViewVisibility");
            }
        }
        /// <summary>
        /// 选择的实体表名
        /// </summary>
        string selectedEntityName;
        /// <summary>
        /// Holds the entity table name chosen in the view. The setter notifies bindings under
        /// "SelectedEntityName".
        /// </summary>
        public string SelectedEntityName
        {
            get
            {
                return this.selectedEntityName;
            }
            set
            {
                this.selectedEntityName = value;
                this.RaisePropertyChanged("SelectedEntityName");
            }
        }
        Dictionary<string, string> dicFormSource;
        /// <summary>
        /// Keys are field codes and values are display labels. Replacing the whole dictionary
        /// through this setter is what makes the view reload its list.
        /// </summary>
        public Dictionary<string, string> DicFormSource
        {
            get
            {
                return this.dicFormSource;
            }
            set
            {
                this.dicFormSource = value;
                this.RaisePropertyChanged("DicFormSource");
            }
        }
        string errowText;
        public string ErrowText
        {
            get
            {
                return this.errowText;
            }
            set
            {
                this.errowText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }

        string filePath;
        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }

        Visibility importErrowVisibility;
        public Visibility ImportErrowVisibility
        {
            get
            {
                return this.importErrowVisibility;
            }
            set
            {
                this.importErrowVisibility = value;
                this.RaisePropertyChanged("ImportErrowVisibility");
            }
        }

        bool flyImportResultIsOpen;
        public bool FlyImportResultIsOpen
        {
            get
            {
                return this.flyImportResultIsOpen;
            }
            set
            {
               this.flyImportResultIsOpen = value;
                this.RaisePropertyChanged("FlyImportResultIsOpen");
            }
        }
        bool flyImportErrowIsOpen;
        public bool FlyImportErrowIsOpen
        {
            get
            {
                return this.flyImportErrowIsOpen;
            }
            set
            {
                this.flyImportErrowIsOpen = value;
                this.RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }

        bool isDataImportDelete;
        public bool IsDataImportDelete
        {
            get
            {
                return this.isDataImportDelete;
            }
            set
            {
                this.isDataImportDelete = value;
                this.RaisePropertyChanged("IsDataImportDelete");
            }
        }

        string importDataRowsMsg;

        public string ImportDataRowsMsg
        {
            get
            {
                return this.importDataRowsMsg;
            }
            set
            {
                this.importDataRowsMsg = value;
                this.RaisePropertyChanged("ImportDataRowsMsg");
            }
        }

        /// <summary>
        /// Null until SetDetailTable is called, and setting it raises no notification.
        /// </summary>
        System.Data.DataTable detailTable;

        public System.Data.DataTable GetDetailTable()
        {
            return detailTable;
        }

        public void SetDetailTable(System.Data.DataTable value)
        {
            detailTable = value;
        }
        #endregion

        private void StartBackgroundLoad()
        {
            // The returned task is discarded, so the constructor neither awaits it nor observes
            // any exception it throws. StartNew uses the current scheduler, which is the thread
            // pool when called outside a task.
            Task.Factory.StartNew(new Action(LoadInBackground));
        }
        /// <summary>
        /// 2016-09-26动态化筛选条件
        /// </summary>
        private void InitialteDicSource()
        {
            // A new dictionary is built on every call, so the earlier one is replaced rather than
            // extended. In contract mode it holds eight entries and otherwise two, for example
            // spbh mapped to 商品编码.
            Dictionary<string, string> dicTemp = new Dictionary<string, string>();

            if (isContractType)
            {
                //通关单号
                dicTemp.Add("id", "通关单号");
                //统一编号
                dicTemp.Add("tybh", "统一编号");
                //经营单位
                dicTemp.Add("jydw", "经营企业");
                //加工企业
                dicTemp.Add("jgqy", "加工企业");
                //归类人员
                dicTemp.Add("gxr", "归类人员");
                //申报人员
                dicTemp.Add("sbr", "申报人员");
                //申报日期
                dicTemp.Add("sbrq", "申报日期");
                //进口口岸
                dicTemp.Add("jycd", "进口口岸");
            }
            else
            {
                //商品编号
                dicTemp.Add("spbh", "商品编码");
                //进出口标志
                dicTemp.Add("jckzbz", "进出口标志");
            }

            // Assigned through the property rather than the field so PropertyChanged fires for
            // DicFormSource.
            DicFormSource = dicTemp;
        }
    }
}
