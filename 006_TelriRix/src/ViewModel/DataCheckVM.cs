/*
 * Declares the private backing state and service references of a WPF view model that derives from
 * ObservableObject: a BackgroundWorker, loaded declaration and code lists, search and filter text,
 * bindable panel visibilities, and progress flags and counters. It holds only field declarations
 * and no logic, so nothing here fixes the order in which the fields are filled or read.
 */
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Model;
using ElraDor.Model;
using Entities.CustomsDeclaration;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using Entities;
using Entities.ExchangeRateEntities;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using System.Windows.Threading;
using System.ComponentModel;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 后台工作线程
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Being readonly, this reference can only be assigned in a field initializer or
        /// constructor, and it stays fixed for the view model's lifetime.
        /// </summary>
        private readonly PlatformProcessing PlatformProcessingBLL;
        private CommonXmlManager xmlHelper;
        private readonly CustomsDeclarationDownloadDiSanFang downloadService;

        private bool isBusy2;
        public bool IsCheckData;
        /// <summary>
        /// A Dispatcher runs queued work on the thread that owns it.
        /// </summary>
        public Dispatcher newDispatcher;
        private string currentDeclarationNo;
        private string currentUserCode;

        /// <summary>
        /// Readonly and never initialized here, so it keeps the int default of 0 unless a
        /// constructor assigns it.
        /// </summary>
        private readonly int _messageCount;
        public Inquire _cargoOrProduct;

        #region 定义界面绑定属性
        private CheckBgdItem selectedCheckItem;
        private CheckBgdStatus checkStatus;
        /// <summary>
        /// Visibility fields start at Visible, the enum's zero value, until something assigns them.
        /// </summary>
        private Visibility loadingVisibility;
        private int pendingCount;
        private Visibility emptyVisibility;
        private Visibility progressVisibility;
        private IList<CustomsDeclarationForExport> declarations;
        public IList<CustomsDeclarationForExport> _customsDeclarationCopy;
        /// <summary>
        /// Readonly, so it can only be assigned in a constructor or initializer.
        /// </summary>
        private readonly CustomerDeclarationQuery declarationQuery;
        /// <summary>
        /// 绑定dbfCodeInfos数据
        /// </summary>
        private ObservableCollection<t_dbfcode_info> dbfCodeInfos;
        private string searchText;
        private bool isSearching;
        private string checkCode;
        /// <summary>
        /// 是否全部选中
        /// </summary>
        private bool isAllChecked;
        private bool isDirty;
        private IList<HlCodeEntity> hlCodes;
        /// <summary>
        /// 原币制
        /// </summary>
        private IList<CurrencyType> currencyTypes;
        private ObservableCollection<HLModelEntity> entities;
        /// <summary>
        /// The full namespace is written here because System.Data is not among the imported
        /// namespaces.
        /// </summary>
        private System.Data.DataTable rateTable;
        private readonly CommonXmlManager xmlWriter;
        private string declarationNoFilter;
        private string cmcodeFilter;
        private bool isCmcodeChecked;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> cmcodeChecks;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> cmcodeWarnings;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> archivedDeclarations;
        private IList<CommodityCode> commodityCodes;
        private IList<AdjustmentCommodityCode> adjustmentCodes;
        private IList<TradeMode> tradeModes;
        private IList<CustomsDeclarationForExport> exportList;
        private IList<CustomsDeclarationForExport> filteredExports;
        private object selectedItemTag;
        private object sourceTag;
        /// <summary>
        /// These are public fields, not properties, so assigning them runs no code and raises no
        /// change notification, and WPF bindings can't target them; the explicit 0 equals the int
        /// default.
        /// </summary>
        public int matchedCount = 0;
        public int Finallymsspbtsspcount = 0;
        private bool hasMatches;
        private ObservableCollection<DataCheckTdcodeModel> tdcodeModels;
        /// <summary>
        /// The three lookup dictionaries are null until assigned, so any lookup before then throws.
        /// </summary>
        private Dictionary<string, string> codeDescriptions;
        private Dictionary<string, string> unitDescriptions;
        private Dictionary<string, string> countryDescriptions;
        private Visibility errorVisibility;
        private bool isValidated;
        private ObservableCollection<CustomsDeclarationForExport> exports;
        private int BgdCount;
        private Visibility warningVisibility;
        private string exportDateText;
        private string detailText;
        private bool hasErrorState;
        private bool isDataLoaded;
        private List<deqckmx_info> detailItems;
        private List<string> checkMessages;
        public bool isSetDataCoverage;
        private IList<CustomsDeclarationForExportDataConfirm> confirmExports;
        private IList<CustomsDeclarationForExportDataConfirm> confirmFilteredExports;
        private ObservableCollection<CustomsDeclarationForDataConfirmation> confirmations;
        private string yearMonth;
        private string fromDateText;
        private string toDateText;
        private string periodText;
        /// <summary>
        /// With no access modifier, a class member is private by default in C#.
        /// </summary>
        ObservableCollection<CustomsDeclarationForInsertDbfTable> insertRecords;
        private bool isBusy;
        private bool isInsertDone;
        private bool isMarkChecked;
        private string dbfPath;
        private Visibility summaryVisibility;
        private bool isSaving;
        private bool isCancelled;
        private bool isReady;
        /// <summary>
        /// Private by default and null until an ObservableCollection is assigned.
        /// </summary>
        ObservableCollection<string> messageLog;
        private int pageIndex;
        private ItemState itemState;
        /// <summary>
        /// An int field, so it starts at 0 until it is assigned.
        /// </summary>
        private int errorCode;
        #endregion



    }
}
