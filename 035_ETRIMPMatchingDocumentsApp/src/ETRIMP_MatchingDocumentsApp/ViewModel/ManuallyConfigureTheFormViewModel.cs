/*
 * Holds the state of a view model that derives from ObservableObject. It has two comma-delimited
 * code lists and a public static reference to an instance. Private fields hold collections of
 * export declarations, invoices, MatchingModifyModel and NewMatching rows, together with filter
 * texts, counters, decimal totals and Visibility values. Public flags cover data presence, task
 * state and cancellation. A public Thread, a cancel flag and an AutoResetEvent created unsignaled
 * are exposed for background work. Over a hundred static delegate fields are typed as key
 * selectors, predicates, group summaries and join result selectors over those row types; each has
 * no initializer, so it stays null until assigned, and being static it is shared by every
 * instance.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Entities;
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using DetailEntities.WM;
using WelveLio;
using SingleKeys;
using PairHolders;
using App.Records;
using App.Holders;
using App.Triples;
using App.Wrappers;
using Records;
using Invoicing;
using ExportTuples;
using KeyModels;
using DatePairModels;
using ColumnMapModels;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配单
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Every code, including the first and the last, is wrapped in commas. A containment test
        /// on a comma-wrapped code therefore matches whole entries only: ",STZC," and ",STZC-01,"
        /// are found, but ",STZC-0," is not, even though the text STZC-0 occurs inside the list.
        /// </summary>
        public const string CONSTYWLXEXCLUDE_ZYCK = ",STZC,HZCJ,STZC-01,STZC-02,STZC-03,STZC-04,STZC-05,STZC-06,STZC-07,STZC-08,STZC-09,STZC-10,ZCHW,JGW,";
        /// <summary>
        /// Uses the same comma-wrapped form. Both of its codes, ZCHW and STZC, also appear in
        /// CONSTYWLXEXCLUDE_ZYCK, so any code found here is found there too. The reverse does not
        /// hold: HZCJ, for example, is only in the longer list.
        /// </summary>
        public const string CONSTYWLXEXCLUDE_WZF = ",ZCHW,STZC,";

        /// <summary>
        /// 单例模式实现
        /// </summary>
        public static ManuallyConfigureTheFormViewModel instance;

        /// <summary>
        /// 平台处理业务逻辑
        /// </summary>
        private readonly PlatformProcessing platformProcessing;
        /// <summary>
        /// 属性公共部分
        /// </summary>
        private readonly OptionXmlCommon commonOptions;

        /// <summary>
        /// Starts as null rather than an empty string, like every string field here without an
        /// initializer. A check that only tests for empty text would miss this initial state,
        /// whereas string.IsNullOrEmpty covers both.
        /// </summary>
        private string selectedText;

        /// <summary>
        /// 业务相关
        /// </summary>
        private static readonly MatchingDocumentBizLogic matchingDocumentBizLogic;

        /// <summary>
        /// A collection of BusinessTypeCode rows. Despite the similar name it is unrelated to the
        /// string field businessTypeCodes. availableBusinessTypes and filteredBusinessTypes hold
        /// the same element type in separate references.
        /// </summary>
        private ObservableCollection<BusinessTypeCode> businessTypeCodes2;

        /// <summary>
        /// 业务类型
        /// </summary>
        private string businessCode;

        /// <summary>
        /// Visibility is an enum whose default value is Visible. This field, and every other
        /// Visibility field here without an initializer, therefore starts visible rather than
        /// Collapsed.
        /// </summary>
        private Visibility formVisibility;

        /// <summary>
        /// 选中的业务类型
        /// </summary>
        private BusinessTypeCode selectedBusinessType;

        /// <summary>
        /// exportDeclarations and BgdAllCollection are two separate references of the same
        /// collection type. Replacing one leaves the other as it was, and both are null until
        /// assigned.
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> exportDeclarations;
        private ObservableCollection<CustomsDeclarationForExport> BgdAllCollection;
        /// <summary>
        /// A nullable bool has three states: true, false and null. Code reading it must treat null
        /// as a case distinct from false. allInvoicesSelected has the same type.
        /// </summary>
        private bool? allExportSelected;

        /// <summary>
        /// Public and initialized to true, while IsSortFp has no initializer and starts false. The
        /// two flags therefore begin with opposite values.
        /// </summary>
        public bool IsSortBgd = true;

        /// <summary>
        /// bgdCount and BgdCount are two different fields, because C# names are case-sensitive. A
        /// write to one leaves the other unchanged, and both start at 0.
        /// </summary>
        private int bgdCount;
        /// <summary>
        /// fpCount is likewise a separate field from FpCount. The two hold independent values, and
        /// both start at 0.
        /// </summary>
        private int fpCount;
        private int BgdCount;
        /// <summary>
        /// IsBgdRefreshNeeded and bgdInitialized both start false. IsFpRefreshNeeded and
        /// fpInitialized are the invoice-typed counterparts and start false as well.
        /// </summary>
        private bool IsBgdRefreshNeeded;
        private bool bgdInitialized;
        private ObservableCollection<ComboBoxItemSource> yearItems;
        private ComboBoxItemSource bgdComboBoxSource;
        private bool isYearChanged;
        private ObservableCollection<string> bgdFilterItems;
        private string bgdCurrentText;
        private string bgdSelectedText;
        private string eTSEdhEeed;
        private bool isRunInProgress;
        private string CkpWabtrTW;
        /// <summary>
        /// A static string selector over CustomsDeclarationForExport, followed by two string
        /// selectors over MatchingModifyModel. Because they are static, one assigned delegate is
        /// seen by every instance until something replaces it.
        /// </summary>
        private static Func<CustomsDeclarationForExport, string> SBSHSYAryl;
        private static Func<MatchingModifyModel, string> referenceSelector;
        private static Func<MatchingModifyModel, string> DaZHP5Nian;
        private string bgdKeywordText;
        private bool IsFpRefreshNeeded;
        private bool fpInitialized;
        /// <summary>
        /// invoices and invoices2 are independent references of the same collection type. Assigning
        /// a new collection to one does not affect the other.
        /// </summary>
        private ObservableCollection<Invoice> invoices;
        private ObservableCollection<Invoice> invoices2;
        private bool? allInvoicesSelected;

        public bool IsSortFp;

        private string fpFilterText;
        private string bgdFilterText;
        private int fpTotalCount;
        private int bgdTotalCount;
        private int FpCount;
        private ObservableCollection<ComboBoxItemSource> companyItems;
        private ComboBoxItemSource fpComboBoxSource;
        private bool isCompanySelected;
        private ObservableCollection<string> companyCodes;
        private string companyCodeFilter;
        private string companyNameFilter;
        private bool isAllCompanies;
        /// <summary>
        /// Starts at 0 because it has no initializer.
        /// </summary>
        private int pageIndex;
        private string businessNoFilter;

        /// <summary>
        /// Holds the text "0" rather than a number, so comparisons against it are string
        /// comparisons and any arithmetic needs a parse first. IsAssociationNoTdcodeTag below
        /// likewise holds "-1" as text.
        /// </summary>
        public string LdlpNoOfYear = "0";
        public string IsAssociationNoTdcodeTag = "-1";

        private string fpRemark;
        private string CompanyCodeText;
        /// <summary>
        /// Declared as a string even though it is named as a threshold. It must be parsed before it
        /// can be compared with any decimal amount, and it starts as null.
        /// </summary>
        private string DifferenceThreshold;
        private string associationNoValue;
        private string businessTypeCodes;

        /// <summary>
        /// A public field rather than a property. Assigning to it directly does not go through any
        /// property setter.
        /// </summary>
        public string _businessTypeName;

        private ObservableCollection<BusinessTypeCode> availableBusinessTypes;
        private ObservableCollection<BusinessTypeCode> filteredBusinessTypes;
        private BusinessTypeCode currentBusinessType;
        private ObservableCollection<MatchingModifyModel> allModifyModels;
        private string modifyKeyword;
        private MatchingModifyModel selectedModifyModel;
        private bool isModifyLoading;
        private ObservableCollection<ImportDetails> importDetails;
        private ObservableCollection<ExportDetails> exportDetails;
        private ExportDetails selectedExportDetail;
        private ObservableCollection<ExportDetails> selectedExportDetails;
        private string adjustmentRemark;
        /// <summary>
        /// The commodityCodes, jbsCmcodes and adjustmentCommodityCodes lists are typed as IList, so
        /// any list implementation can be assigned. They are null until then.
        /// </summary>
        private IList<CommodityCode> commodityCodes;
        private IList<JbsCmcode> jbsCmcodes;
        private IList<AdjustmentCommodityCode> adjustmentCommodityCodes;
        private Visibility modifyVisibility;
        private bool isModifyEnabled;
        private bool isAdjustmentMode;
        private bool isCommodityLoaded;
        private Visibility commodityVisibility;
        private bool isSaveEnabled;
        private string modifyRemark;

        /// <summary>
        /// The four public data-presence flags are explicitly initialized to false, which is the
        /// same value a bool field has without an initializer.
        /// </summary>
        public bool isHaveFpData = false;
        public bool isHaveBgdData = false;
        public bool isHaveDifferenceYearBgd = false;
        public bool isHaveImportBgdData = false;

        private bool isFpLoaded;
        private bool HasImportDetails;
        private Visibility fpVisibility;
        private Visibility bgdVisibility;
        private ObservableCollection<MatchingModifyNewModel> matchingModels;
        /// <summary>
        /// fpAmountTotal and bgdAmountTotal start at 0m. Decimal arithmetic is exact in base ten,
        /// so 0.1m + 0.2m equals 0.3m exactly, with none of the rounding drift that double has.
        /// </summary>
        private decimal fpAmountTotal;
        private decimal bgdAmountTotal;
        private ObservableCollection<NewMatchingBgdModel> newBgdModels;
        private ObservableCollection<NewMatchingBgdModel> selectedNewBgdModels;
        private ObservableCollection<NewMatchingBgdModel> matchedBgdModels;
        private string bgdSearchText;
        /// <summary>
        /// A private field with a PascalCase name. It holds a single MatchingModifyNewModel and is
        /// null until assigned.
        /// </summary>
        private MatchingModifyNewModel ReferenceModel;
        private string bgdInput;
        /// <summary>
        /// BgdChangeToTextOriginal and FpChangeToTextOriginal are plain string fields that start as
        /// null. An equality test against either one before it is assigned compares with null.
        /// </summary>
        private string BgdChangeToTextOriginal;
        private string newBgdRemark;
        private ObservableCollection<NewMatchingFpModel> newFpModels;
        private NewMatchingFpModel currentFp;
        private string fpSearchText;
        private string fpInput;
        private string FpChangeToTextOriginal;
        /// <summary>
        /// fpMatchList, invoiceList, bgdMatchList and exportDeclarationList start as null. Calling
        /// Add or iterating any of them before a list is assigned throws NullReferenceException.
        /// </summary>
        private List<NewMatchingFpModel> fpMatchList;
        private List<Invoice> invoiceList;
        private List<NewMatchingBgdModel> bgdMatchList;
        private List<CustomsDeclarationForExport> exportDeclarationList;
        private MatchingType matchingType;
        private ObservableCollection<NewMatchingFpModel> filteredNewFpModels;
        private ObservableCollection<NewMatchingFpModel> selectedFpModels;
        private ObservableCollection<NewMatchingFpModel> matchedFpModels;
        private ObservableCollection<InvoiceItem> fpDetailItems;
        private string dpCodeFilter;
        /// <summary>
        /// Typed as an interface, so any IList of dpcode_info can be assigned to it.
        /// </summary>
        private IList<dpcode_info> dpCodeInfos;
        private string dbtsCode;
        private string dbtsName;
        private string dbtsRemark;
        private bool isDbtsSelected;
        private ObservableCollection<dbts_info> dbtsInfos;
        private bool isBatchMode;
        private Visibility dbtsVisibility;
        private bool isDbtsEnabled;
        private Visibility dbtsExportVisibility;
        private MatchingModifyNewModel currentNewModifyModel;
        private bool isNewModifyLoaded;
        private ObservableCollection<MatchingModifyNewModel> filteredNewModifyModels;
        private Visibility newModifyVisibility;
        private IList<DzGhsCmname> dzGhsCmnames;
        private bool isExportSelected;
        private ExportDetails currentExportDetail;
        private ObservableCollection<ImportDetails> selectedImportDetails;
        private ObservableCollection<ExportDetails> matchedExportDetails;
        private ObservableCollection<MatchingModifyNewModel> matchedModifyModels;
        private bool isMatchedLoaded;
        private bool isFpMatched;
        private bool isBgdMatched;
        private bool isOpenFlyOutZdpdResult;
        private bool isOpenFlyOutZdpdExportResult;

        /// <summary>
        /// Public counters that start at 0 and can be written from outside the class.
        /// </summary>
        public int ypdCount;
        public int ddpdCount;

        private string exportStatus;
        private string exportMessage;
        private string openExcelPath;
        private Visibility resultPic;
        private Visibility ddpdVisibility;
        private bool isDdpdLoaded;
        private string ddpdRemark;
        private ObservableCollection<ImportDetails> importDetails2;

        /// <summary>
        /// Public and without an initializer, so it starts at Visibility.Visible.
        /// </summary>
        public Visibility _gYSCommandVisibility;

        private string declarationPeriod;
        private string RangeEnd;
        private string exportSearchText;
        private string browseDataImportPathText;

        /// <summary>
        /// IsTaskLoad and IsTaskCannel are public flags that start false.
        /// </summary>
        public bool IsTaskLoad;
        public bool IsTaskCannel;

        private List<string> bgdExportList;

        /// <summary>
        /// Null until a Thread is assigned. A Thread object runs only once: calling Start again on
        /// one that has already been started throws ThreadStateException, so each run needs a new
        /// Thread.
        /// </summary>
        public Thread oThread;
        /// <summary>
        /// 终止任务判断条件
        /// </summary>
        public bool ExportCannelBool = false;
        /// <summary>
        /// Constructed with false, so it starts unsignaled and the first WaitOne blocks until Set
        /// is called. Each Set releases at most one waiting thread, after which the event resets
        /// itself. A Set with no waiter stays pending for the next WaitOne, but several Sets before
        /// a wait count as one.
        /// </summary>
        public AutoResetEvent autoEvent = new AutoResetEvent(false);

        private List<ImportDetails> importDetailList;
        private bool gridTypeImpAll;
        private string excelFilePath;
        /// <summary>
        /// excelHelper and excelImportHelper are independent references. Assigning one leaves the
        /// other as it was.
        /// </summary>
        private ExcelHelper excelHelper;
        private ExcelHelper excelImportHelper;
        private ObservableCollection<CustomsDeclarationForExport> exportDeclarationItems;
        private string exportKeyword;
        private ObservableCollection<Invoice> invoiceItems;
        private string invoiceKeyword;
        private string importKeyword;
        private string matchKeyword;

        /// <summary>
        /// Every static delegate from here to the end of the class is declared without a value, so
        /// each is null until assigned. Invoking one while it is still null throws
        /// NullReferenceException. Because they are static, an assignment made through any instance
        /// is visible to all.
        /// </summary>
        private static Func<BusinessTypeCode, bool> isBusinessTypeSelected;
        private static Func<BusinessTypeCode, bool> isBusinessTypeActive;
        private static Func<CustomsDeclarationForExport, bool> bgdSelectedFilter;
        private static Func<Invoice, bool> fpSelectedFilter;
        /// <summary>
        /// The key type ValueHolder&lt;string&gt; returned here matches the IGrouping key consumed
        /// by groupSumSelector, so the pair fits GroupBy followed by Select. Grouping then depends
        /// on how ValueHolder&lt;string&gt; defines equality and hashing.
        /// </summary>
        private static Func<ImportDetails, ValueHolder<string>> importKeySelector;
        /// <summary>
        /// The summary pairs a sequence of strings with one decimal. importInvoiceNoSelector and
        /// importAmountSelector below return exactly those element types, string and decimal.
        /// </summary>
        private static Func<IGrouping<ValueHolder<string>, ImportDetails>, PairHolder<IEnumerable<string>, decimal>> groupSumSelector;
        private static Func<ImportDetails, ValueHolder<string>> detailKeySelector;
        /// <summary>
        /// detailKeySelector has the same signature as importKeySelector, and its key feeds this
        /// projection. The record holds two string sequences, two decimals and a final string
        /// sequence. importCodeSelector2, importDescriptionSelector, importFirstAmountSelector,
        /// importSecondAmountSelector and importCodeSelector are declared in that same type order.
        /// </summary>
        private static Func<IGrouping<ValueHolder<string>, ImportDetails>, KeyValueRecord<IEnumerable<string>, IEnumerable<string>, decimal, decimal, IEnumerable<string>>> groupProjectionSelector;
        private static Func<ImportDetails, string> importInvoiceNoSelector;
        private static Func<ImportDetails, decimal> importAmountSelector;
        private static Func<ImportDetails, string> importCodeSelector2;
        private static Func<ImportDetails, string> importDescriptionSelector;
        private static Func<ImportDetails, decimal> importFirstAmountSelector;
        private static Func<ImportDetails, decimal> importSecondAmountSelector;
        private static Func<ImportDetails, string> importCodeSelector;
        private static Func<dbts_info, ValueHolder<string>> dbtsGroupKeySelector;
        /// <summary>
        /// Summarizes dbts_info groups into a string sequence and a decimal. ZyfpNoSelector and
        /// AmountSelector2 below return string and decimal, the element types of that summary.
        /// </summary>
        private static Func<IGrouping<ValueHolder<string>, dbts_info>, PairHolder<IEnumerable<string>, decimal>> dbtsGroupSummary;
        private static Func<dbts_info, string> ZyfpNoSelector;
        private static Func<dbts_info, decimal> AmountSelector2;
        /// <summary>
        /// Takes a BusinessTypeCode and returns nothing, so it can act on an element only through
        /// side effects.
        /// </summary>
        private static Action<BusinessTypeCode> ClearSelectionAction;
        private static Func<MatchingModifyModel, bool> isModifyModelSelected;
        private static Func<MatchingModifyModel, bool> isModifyModelChecked;
        private static Func<MatchingModifyModel, KeyValueHolder<string, string>> modifyModelGroupKeySelector;
        /// <summary>
        /// The types chain in one fixed order. Rows are grouped by a KeyValueHolder&lt;string,
        /// string&gt; key, and each group is summarized into a TripleHolder of two decimals and a
        /// model. isModifyGroupValid filters those summaries, and modifyGroupProjection maps each
        /// one to an ItemHolder. The filter cannot run before the summary, because it takes the
        /// TripleHolder.
        /// </summary>
        private static Func<IGrouping<KeyValueHolder<string, string>, MatchingModifyModel>, TripleHolder<decimal, decimal, MatchingModifyModel>> modifyModelGroupSummary;
        private static Func<TripleHolder<decimal, decimal, MatchingModifyModel>, bool> isModifyGroupValid;
        private static Func<TripleHolder<decimal, decimal, MatchingModifyModel>, ItemHolder<MatchingModifyModel>> modifyGroupProjection;
        private static Func<MatchingModifyModel, KeyValueHolder<string, string>> modifyModelKeySelector;
        /// <summary>
        /// The same chain as above, with AmountGroup in place of TripleHolder.
        /// modifyModelKeySelector has the same key type as modifyModelGroupKeySelector.
        /// </summary>
        private static Func<IGrouping<KeyValueHolder<string, string>, MatchingModifyModel>, AmountGroup<decimal, MatchingModifyModel>> modifyModelAmountGroup;
        private static Func<AmountGroup<decimal, MatchingModifyModel>, bool> isModifyAmountGroupValid;
        private static Func<AmountGroup<decimal, MatchingModifyModel>, ItemHolder<MatchingModifyModel>> modifyAmountGroupProjection;
        private static Func<MatchingModifyModel, CompositeKey<string, string, string>> modifyModelTripleKeySelector;
        /// <summary>
        /// A third variant of the chain, keyed by a three-string CompositeKey instead of a pair. It
        /// again summarizes into AmountGroup before the validity test and the projection.
        /// </summary>
        private static Func<IGrouping<CompositeKey<string, string, string>, MatchingModifyModel>, AmountGroup<decimal, MatchingModifyModel>> modifyTripleKeyGroupSummary;
        private static Func<AmountGroup<decimal, MatchingModifyModel>, bool> isModifyTripleGroupValid;
        private static Func<AmountGroup<decimal, MatchingModifyModel>, ItemHolder<MatchingModifyModel>> modifyTripleGroupProjection;
        /// <summary>
        /// A predicate and a DateTime selector over EnterpriseKZEntity. isEnterpriseVerified and
        /// enterpriseStartDateSelector further down have the same two signatures.
        /// </summary>
        private static Func<EnterpriseKZEntity, bool> isEnterpriseActive;
        private static Func<EnterpriseKZEntity, DateTime> enterpriseDateSelector;
        private static Func<MatchingModifyModel, decimal> TotalAmountSelector;
        private static Func<MatchingModifyModel, decimal> SecondaryAmountSelector;
        private static Func<MatchingModifyModel, decimal> ItemAmountSelector;
        private static Func<MatchingModifyModel, decimal> ThirdAmountSelector;
        private static Func<CustomsDeclarationForExport, string> bgdDeclarationTextSelector;
        private static Func<CustomsDeclarationForExport, string> bgdDeclarationNoSelector;
        private static Func<CustomsDeclarationForExport, string> bgdDeclarationAltSelector;
        private static Func<CustomsDeclarationForExport, string> bgdDeclarationCodeSelector;
        private static Func<Invoice, string> fpInvoiceLabelSelector;
        private static Func<Invoice, string> fpInvoiceAltSelector;
        private static Func<CustomsDeclarationForExport, bool> isExportDeclarationSelected;
        private static Func<CustomsDeclarationForExport, bool> isExportDeclarationActive;
        private static Func<Invoice, bool> isInvoiceSelected;
        private static Func<Invoice, bool> isInvoiceActive;
        private static Func<MatchingModifyModel, decimal> cachedLocalAmountSelector;
        private static Func<MatchingModifyModel, decimal> cachedForeignAmountSelector;
        private static Func<MatchingModifyModel, decimal> cachedBalanceSelector;
        private static Func<MatchingModifyModel, bool> cachedHasBusinessTypeFilter;
        private static Action<BusinessTypeCode> cachedSelectIfMatching;
        private static Action<BusinessTypeCode> cachedSelectIfMatchingAlt;
        private static Func<MatchingModifyModel, bool> isModifyModelMatched;
        private static Func<MatchingModifyModel, string> modifyModelNoSelector;
        private static Func<AdjustmentCommodityCode, string> adjustmentCodeSelector;
        /// <summary>
        /// Takes one MatchingModifyModel and one AdjustmentCommodityCode, which is the shape of a
        /// Join result selector. modifyModelNoSelector and adjustmentCodeSelector above are string
        /// selectors on those two types. isAdjustmentPairValid tests each joined row, and
        /// adjustmentPairProjection reduces a row to a summary that carries a string.
        /// </summary>
        private static Func<MatchingModifyModel, AdjustmentCommodityCode, PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode>> modifyAdjustmentPairSelector;
        private static Func<PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode>, bool> isAdjustmentPairValid;
        private static Func<PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode>, CommodityResults.AdjustmentPairSummary<MatchingModifyModel, string>> adjustmentPairProjection;
        private static Func<MatchingModifyModel, string> modifyCodeSelector;
        private static Func<CommodityCode, string> commodityCodeSelector;
        /// <summary>
        /// Takes one MatchingModifyModel with a sequence of CommodityCode, which is the result
        /// shape of GroupJoin. commodityPairProjection returns that sequence, and
        /// commodityPairJoinSelector pairs the group with each element, the two delegates
        /// SelectMany takes. Under GroupJoin an unmatched model gets an empty sequence, and
        /// SelectMany over an empty sequence yields no pair.
        /// </summary>
        private static Func<MatchingModifyModel, IEnumerable<CommodityCode>, GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>>> modifyCommodityPairSelector;
        private static Func<GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>>, IEnumerable<CommodityCode>> commodityPairProjection;
        private static Func<GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>>, CommodityCode, Shared.BgdCommodityPair<MatchingModifyModel, CommodityCode>> commodityPairJoinSelector;
        private static Func<MatchingModifyModel, string> modifyCommodityNameSelector;
        private static Func<JbsCmcode, string> jbsCmcodeSelector;
        /// <summary>
        /// Pairs a MatchingModifyModel with a JbsCmcode into a row that carries a string-to-string
        /// dictionary. modifyCommodityNameSelector and jbsCmcodeSelector are string selectors on
        /// the two sides.
        /// </summary>
        private static Func<MatchingModifyModel, JbsCmcode, ColumnMapRow<MatchingModifyModel, Dictionary<string, string>>> modifyJbsPairSelector;
        private static Func<MatchingModifyModel, string> modifyJbsKeySelector;
        /// <summary>
        /// Groups here are keyed by a plain string. modifyGroupFilterSelector and
        /// modifyGroupResultSelector both wrap an IGrouping in a GroupHolder, while
        /// isModifyGroupSelected tests the unwrapped group.
        /// </summary>
        private static Func<IGrouping<string, MatchingModifyModel>, MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>>> modifyGroupFilterSelector;
        private static Func<MatchingModifyModel, string> modifyGroupKeySelectorB;
        private static Func<IGrouping<string, MatchingModifyModel>, bool> isModifyGroupSelected;
        private static Func<IGrouping<string, MatchingModifyModel>, MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>>> modifyGroupResultSelector;
        private static Func<MatchingModifyModel, string> modifyDateKeySelector;
        private static Func<MatchingModifyModel, ModifyDatePair<string, string>> modifyDatePairSelector;
        private static Func<IGrouping<ModifyDatePair<string, string>, MatchingModifyModel>, InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>> modifyDateGroupSummary;
        private static Func<MatchingModifyModel, CompositeKey<string, string, string>> modifyTripleKeySelectorB;
        private static Func<IGrouping<CompositeKey<string, string, string>, MatchingModifyModel>, ModifyTripleGroupSummary<IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<decimal>, decimal, decimal, decimal, decimal, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>> modifyTripleGroupSummary;
        /// <summary>
        /// Takes the InvoiceRecord produced by modifyDateGroupSummary, so this test can only be
        /// applied after each date group has been projected.
        /// </summary>
        private static Func<InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>, bool> isModifyDateGroupValid;
        private static Action resetModifyAction;
        private static Func<MatchingModifyModel, string> KeyStringSelector;
        /// <summary>
        /// From FirstStringSelector to EleventhStringSelector there are fifteen selectors, and they
        /// line up type for type with InvoiceRecord's fifteen slots. That order is a string, a
        /// DateTime, seven strings, a decimal, two decimals and three strings. Where a slot is a
        /// single decimal rather than a sequence, it holds one value per group.
        /// </summary>
        private static Func<MatchingModifyModel, string> FirstStringSelector;
        private static Func<MatchingModifyModel, DateTime> DateSelector;
        private static Func<MatchingModifyModel, string> SecondStringSelector;
        private static Func<MatchingModifyModel, string> ThirdStringSelector;
        private static Func<MatchingModifyModel, string> FourthStringSelector;
        private static Func<MatchingModifyModel, string> FifthStringSelector;
        private static Func<MatchingModifyModel, string> SixthStringSelector;
        private static Func<MatchingModifyModel, string> SeventhStringSelector;
        private static Func<MatchingModifyModel, string> EighthStringSelector;
        private static Func<MatchingModifyModel, decimal> AmountSelector;
        private static Func<MatchingModifyModel, decimal> FirstDecimalSelector;
        private static Func<MatchingModifyModel, decimal> SecondDecimalSelector;
        private static Func<MatchingModifyModel, string> NinthStringSelector;
        private static Func<MatchingModifyModel, string> TenthStringSelector;
        private static Func<MatchingModifyModel, string> EleventhStringSelector;
        /// <summary>
        /// The twenty selectors from FirstTextSelector to ThirteenthTextSelector line up type for
        /// type with the twenty slots of ModifyTripleGroupSummary. The order is five strings, a
        /// DateTime, four strings, a decimal, a string, a decimal, four decimal totals and three
        /// strings. The four totals map to plain decimal slots, so each group contributes one value
        /// for each of them.
        /// </summary>
        private static Func<MatchingModifyModel, string> FirstTextSelector;
        private static Func<MatchingModifyModel, string> SecondTextSelector;
        private static Func<MatchingModifyModel, string> ThirdTextSelector;
        private static Func<MatchingModifyModel, string> FourthTextSelector;
        private static Func<MatchingModifyModel, string> FifthTextSelector;
        private static Func<MatchingModifyModel, DateTime> DateSelector2;
        private static Func<MatchingModifyModel, string> SixthTextSelector;
        private static Func<MatchingModifyModel, string> SeventhTextSelector;
        private static Func<MatchingModifyModel, string> EighthTextSelector;
        private static Func<MatchingModifyModel, string> NinthTextSelector;
        private static Func<MatchingModifyModel, decimal> FirstAmountSelector;
        private static Func<MatchingModifyModel, string> TenthTextSelector;
        private static Func<MatchingModifyModel, decimal> SecondAmountSelector;
        private static Func<MatchingModifyModel, decimal> FirstAmountTotalSelector;
        private static Func<MatchingModifyModel, decimal> SecondAmountTotalSelector;
        private static Func<MatchingModifyModel, decimal> ThirdAmountTotalSelector;
        private static Func<MatchingModifyModel, decimal> FourthAmountTotalSelector;
        private static Func<MatchingModifyModel, string> EleventhTextSelector;
        private static Func<MatchingModifyModel, string> TwelfthTextSelector;
        private static Func<MatchingModifyModel, string> ThirteenthTextSelector;
        private static Action resetModifyBatchAction;
        /// <summary>
        /// bgdSumSelector, fpSumSelector and modifyOffsetSelector are decimal selectors over
        /// MatchingModifyModel. They return decimal rather than decimal?, so every row yields a
        /// value.
        /// </summary>
        private static Func<MatchingModifyModel, decimal> bgdSumSelector;
        private static Func<MatchingModifyModel, decimal> fpSumSelector;
        private static Func<MatchingModifyModel, decimal> modifyOffsetSelector;
        private static Func<NewMatchingBgdModel, string> bgdKeySelector2;
        private static Func<AdjustmentCommodityCode, string> adjustmentCommodityNameSelector;
        /// <summary>
        /// The same join shape as modifyAdjustmentPairSelector, but with NewMatchingBgdModel on the
        /// outer side. bgdKeySelector2 and adjustmentCommodityNameSelector are the string selectors
        /// on the two sides. hasMatchedAdjustment filters the joined rows, and bgdSummarySelector
        /// reduces each one.
        /// </summary>
        private static Func<NewMatchingBgdModel, AdjustmentCommodityCode, PairModels.AdjustmentJoinRow<NewMatchingBgdModel, AdjustmentCommodityCode>> bgdAdjustmentResultSelector;
        private static Func<PairModels.AdjustmentJoinRow<NewMatchingBgdModel, AdjustmentCommodityCode>, bool> hasMatchedAdjustment;
        private static Func<PairModels.AdjustmentJoinRow<NewMatchingBgdModel, AdjustmentCommodityCode>, CommodityResults.AdjustmentPairSummary<NewMatchingBgdModel, string>> bgdSummarySelector;
        private static Func<NewMatchingBgdModel, string> bgdCommodityKeySelector;
        private static Func<CommodityCode, string> commodityKeySelector;
        /// <summary>
        /// The GroupJoin-and-SelectMany shape used for MatchingModifyModel, repeated for
        /// NewMatchingBgdModel. flattenCommodityGroups supplies the inner sequence, and
        /// commodityGroupSelector forms each pair.
        /// </summary>
        private static Func<NewMatchingBgdModel, IEnumerable<CommodityCode>, GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>>> bgdCommodityGroupSelector;
        private static Func<GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>>, IEnumerable<CommodityCode>> flattenCommodityGroups;
        private static Func<GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>>, CommodityCode, Shared.BgdCommodityPair<NewMatchingBgdModel, CommodityCode>> commodityGroupSelector;
        private static Func<NewMatchingBgdModel, string> bgdTextSelector;
        private static Func<NewMatchingBgdModel, string> bgdDisplaySelector;
        private static Func<NewMatchingFpModel, string> fpTextSelector;
        private static Func<NewMatchingFpModel, string> fpDisplaySelector;
        /// <summary>
        /// Returns a string, so any ordering by it is textual. Under string comparison "10" sorts
        /// before "9", because the characters are compared one at a time and '1' comes before '9'.
        /// fpSortKey has the same behavior.
        /// </summary>
        private static Func<NewMatchingBgdModel, string> bgdSortKeySelector;
        private static Func<MatchingModifyNewModel, bool> isNewModifyActive;
        private static Func<MatchingModifyNewModel, bool> isNewModifyMatched;
        private static Func<MatchingModifyNewModel, bool> isNewModifySelected;
        private static Func<NewMatchingFpModel, string> fpSortKey;
        private static Action<BusinessTypeCode> BusinessTypeHandler;
        private static Func<ImportDetails, decimal> importAmountSelector2;
        private static Func<ImportDetails, decimal> importAmountSelectorSe;
        private static Func<ImportDetails, decimal> importGrossAmountSelector;
        /// <summary>
        /// isWindowClosable, MatchingWindowFilter and isWindowActive are the predicates over WPF
        /// Window objects.
        /// </summary>
        private static Func<Window, bool> isWindowClosable;
        private static Func<NewMatchingFpModel, bool> isNewFpActive;
        private static Action<NewMatchingFpModel> applyNewFpAction;
        private static Func<MatchingModifyNewModel, GroupKey<string>> newModifyKeySelector;
        /// <summary>
        /// Summarizes each key group into two decimals, two ints, the member list and a DateTime.
        /// newModifyAmountSelectorA and newModifyAmountSelectorB, fpCountSelector and
        /// newModifyDateSelector below return decimal, int and DateTime, the element types of those
        /// slots.
        /// </summary>
        private static Func<IGrouping<GroupKey<string>, MatchingModifyNewModel>, GroupSummary<decimal, decimal, int, int, List<MatchingModifyNewModel>, DateTime>> newModifyGroupSummary;
        private static Func<MatchingModifyNewModel, bool> isNewModifyLoaded2;
        private static Func<MatchingModifyNewModel, bool> isNewModifyChecked;
        private static Func<MatchingModifyNewModel, bool> isNewModifyReady;
        private static Func<MatchingModifyNewModel, bool> isNewModifyPending;
        private static Func<MatchingModifyNewModel, bool> isNewModifyPosted;
        /// <summary>
        /// Maps one bool to another, so it can be applied to a flag value on its own.
        /// </summary>
        private static Func<bool, bool> invertFlagSelector;
        private static Func<MatchingModifyNewModel, bool> isNewModifyArchived;
        private static Func<MatchingModifyNewModel, bool> isNewModifyVerified;
        private static Func<MatchingModifyNewModel, bool> isNewModifyFlagged;
        private static Func<EnterpriseKZEntity, bool> isEnterpriseVerified;
        private static Func<EnterpriseKZEntity, DateTime> enterpriseStartDateSelector;
        private static Func<MatchingModifyNewModel, decimal> newModifyAmountSelectorA;
        private static Func<MatchingModifyNewModel, decimal> newModifyAmountSelectorB;
        private static Func<MatchingModifyNewModel, int> fpCountSelector;
        private static Func<MatchingModifyNewModel, bool> blankRowPredicate;
        private static Func<MatchingModifyNewModel, DateTime> newModifyDateSelector;
        private static Func<NewMatchingFpModel, decimal> fpAmountSelector2;
        /// <summary>
        /// Returns decimal? rather than decimal. Enumerable.Sum with a decimal? selector skips null
        /// values, so rows of 2, null and 3 total 5. The non-nullable fp selectors have no such
        /// case.
        /// </summary>
        private static Func<NewMatchingFpModel, decimal?> fpQuantitySelector;
        private static Func<NewMatchingFpModel, decimal?> fpQuantityTotalSelector;
        private static Func<MatchingModifyNewModel, bool> SelectedItemFilter;
        private static Func<MatchingModifyNewModel, bool> UnmatchedFilter;
        private static Func<MatchingModifyNewModel, bool> CountFilter;
        private static Func<MatchingModifyNewModel, bool> PendingFilter;
        private static Func<MatchingModifyNewModel, bool> ActiveFilter;
        private static Func<MatchingModifyNewModel, bool> ReadyFilter;
        private static Func<MatchingModifyNewModel, bool> ValidItemFilter;
        private static Func<MatchingModifyNewModel, bool> MatchedFilter;
        private static Func<NewMatchingFpModel, decimal> fpAmountTotalSelector;
        private static Func<NewMatchingFpModel, bool> fpCodePredicate;
        /// <summary>
        /// The selectors come in primary and secondary pairs for the reverse, descending and
        /// ascending orderings. That shape suits OrderBy followed by ThenBy. The keys are strings,
        /// so ties on the primary key are broken textually by the secondary key.
        /// </summary>
        private static Func<MatchingModifyNewModel, string> cachedReversePrimaryKey;
        private static Func<MatchingModifyNewModel, string> cachedReverseSecondaryKey;
        private static Func<MatchingModifyNewModel, string> cachedDescendingPrimaryKey;
        private static Func<MatchingModifyNewModel, string> cachedDescendingSecondaryKey;
        private static Func<MatchingModifyNewModel, string> cachedAscendingPrimaryKey;
        private static Func<MatchingModifyNewModel, string> cachedAscendingSecondaryKey;
        private static Func<MatchingModifyNewModel, bool> cachedNoFpDocumentsFilter;
        private static Func<NewMatchingFpModel, bool> cachedNewFpCountPredicate;
        private static Func<NewMatchingFpModel, bool> cachedNewFpPresencePredicate;
        private static Func<NewMatchingFpModel, bool> cachedNewFpEmptyPredicate;
        private static Func<MatchingModifyNewModel, IEnumerable<string>> newModifyTagsSelector;
        /// <summary>
        /// The group key is IEnumerable&lt;string&gt;. Without a comparer, grouping calls the key's
        /// Equals. For List&lt;T&gt; and arrays that is reference equality, so two separately built
        /// sequences with equal contents would form separate groups.
        /// </summary>
        private static Func<IGrouping<IEnumerable<string>, MatchingModifyNewModel>, MatchingHelpers.GroupHolder<IGrouping<IEnumerable<string>, MatchingModifyNewModel>>> newModifyTagGroupSummary;
        private static Func<MatchingModifyNewModel, bool> isNewModifyTagged;
        private static Func<MatchingModifyNewModel, bool> isNewModifyUntagged;
        private static Func<NewMatchingFpModel, string> fpNameSelector;
        private static Func<Window, bool> MatchingWindowFilter;
        private static Func<NewMatchingFpModel, bool> isNewFpSelected;
        private static Func<NewMatchingBgdModel, decimal> newBgdAmountSelector;
        private static Func<NewMatchingFpModel, decimal> newFpTaxSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdTaxSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdNetSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdGrossSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdBalanceSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdDiscountSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdRebateSelector;
        /// <summary>
        /// Groups here are keyed by decimal. Decimal equality compares numeric value, so 1.0m and
        /// 1.00m are equal and fall into the same group even though their scales differ.
        /// </summary>
        private static Func<IGrouping<decimal, NewMatchingBgdModel>, decimal> newBgdGroupTotal;
        /// <summary>
        /// The pairs have a decimal key and a string value. keyValueAmountSelector and
        /// keyValueTaxSelector both return decimal, and keyValueNameSelector returns the string
        /// side.
        /// </summary>
        private static Func<KeyValuePair<decimal, string>, decimal> keyValueAmountSelector;
        private static Func<KeyValuePair<decimal, string>, decimal> keyValueTaxSelector;
        private static Func<KeyValuePair<decimal, string>, string> keyValueNameSelector;
        private static Func<NewMatchingFpModel, bool> isNewFpReady;
        private static Func<NewMatchingBgdModel, bool> isNewBgdReady;
        private static Func<NewMatchingBgdModel, bool> isNewBgdApproved;
        private static Func<NewMatchingFpModel, bool> isNewFpPosted;
        private static Func<NewMatchingBgdModel, bool> isNewBgdPending;
        private static Func<NewMatchingFpModel, bool> isNewFpOpen;
        private static Func<NewMatchingBgdModel, bool> isNewBgdOpen;
        private static Func<NewMatchingBgdModel, bool> isNewBgdClosed;
        private static Func<NewMatchingBgdModel, bool> isNewBgdLocked;
        private static Func<NewMatchingFpModel, bool> isNewFpLocked;
        private static Func<NewMatchingBgdModel, bool> isNewBgdDraft;
        private static Func<NewMatchingBgdModel, bool> isNewBgdVerified;
        private static Func<NewMatchingBgdModel, bool> isNewBgdFlagged;
        private static Func<NewMatchingFpModel, bool> isNewFpFlagged;
        private static Func<NewMatchingBgdModel, bool> isNewBgdEligible;
        private static Func<NewMatchingBgdModel, bool> isNewBgdAccepted;
        private static Func<NewMatchingBgdModel, bool> isNewBgdRejected;
        private static Func<NewMatchingBgdModel, bool> isNewBgdCompleted;
        private static Func<NewMatchingFpModel, bool> isNewFpCompleted;
        /// <summary>
        /// The predicates taking KeyValuePair&lt;string,
        /// ObservableCollection&lt;NewMatchingBgdModel&gt;&gt; match the entries produced by
        /// enumerating a dictionary of that type. Dictionary enumeration order is not guaranteed,
        /// so results should not depend on entry order.
        /// </summary>
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupSelected;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupSelected;
        private static Func<NewMatchingFpModel, decimal> newFpGroupAmountSelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupSelected;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupActive;
        private static Func<NewMatchingFpModel, string> newFpGroupKeySelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupActive;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupMatched;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupActive;
        private static Func<NewMatchingFpModel, decimal> newFpGroupTotalSelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupMatched;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupPending;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupMatched;
        private static Func<NewMatchingFpModel, decimal> newFpGroupNetSelector;
        private static Func<NewMatchingFpModel, decimal> newFpGroupGrossSelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupOpen;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupClosed;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupOpen;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupLocked;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupLocked;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupVerified;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupFlagged;
        private static Func<NewMatchingFpModel, decimal> newFpGroupFeeSelector;
        private static Func<InvoiceItem, decimal> invoiceDetailAmountSelector;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupEligible;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> isBgdGroupAccepted;
        private static Func<NewMatchingBgdModel, string> bgdKeySelector;
        private static Func<NewMatchingFpModel, decimal> fpAmountSelector;
        private static Func<NewMatchingBgdModel, string> bgdGroupingKeySelector;
        /// <summary>
        /// Unlike fpAmountSelector and the fd and cj selectors below, which return decimal, this
        /// one returns decimal?, so it can report a missing value as null.
        /// </summary>
        private static Func<NewMatchingFpModel, decimal?> newFpGroupNullableSelector;
        private static Func<NewMatchingFpModel, bool> fpFilter;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, bool> bgdGroupFilter;
        private static Func<NewMatchingFpModel, decimal> fdAmountSelector;
        private static Func<NewMatchingFpModel, decimal> fdQuantitySelector;
        private static Func<NewMatchingFpModel, decimal> cjNoteQuantitySelector;
        private static Func<NewMatchingFpModel, decimal> fdNoteQuantitySelector;
        private static Func<NewMatchingFpModel, decimal> cjQuantitySelector;
        private static Func<NewMatchingFpModel, decimal> fdNoteAmountSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdGroupTotalSelector;
        private static Func<NewMatchingFpModel, decimal> newFpGroupLimitSelector;
        private static Func<NewMatchingFpModel, bool> isNewFpGroupCompleted;
        private static Func<NewMatchingFpModel, string> newFpGroupNameSelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupVerified;
        private static Func<InvoiceItem, decimal> invoiceDetailTotalSelector;
        private static Func<NewMatchingBgdModel, bool> isNewBgdGroupFlagged;
        private static Func<NewMatchingBgdModel, decimal> newBgdGroupLimitSelector;
        /// <summary>
        /// The key combines two strings and a decimal. Two rows share a key only when all three
        /// parts are equal under BgdGroupKey's own equality.
        /// </summary>
        private static Func<NewMatchingBgdModel, BgdGroupKey<string, string, decimal>> newBgdGroupTripleSelector;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>, decimal> bgdGroupTotalSelector;
        /// <summary>
        /// These groups are keyed by a decimal amount rather than a string. isDecimalBgdGroupActive
        /// filters them, and decimalBgdGroupTotalSelector reduces each one to a decimal.
        /// </summary>
        private static Func<KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>>, bool> isDecimalBgdGroupMatched;
        private static Func<KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>>, decimal> decimalBgdGroupTotalSelector;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>, decimal> fpGroupTotalSelector;
        private static Func<KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>>, bool> isDecimalBgdGroupActive;
        private static Func<NewMatchingBgdModel, decimal> newBgdGroupAmountSelector;
        private static Func<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>, decimal> fpGroupAmountSelector;
        private static Func<NewMatchingFpModel, decimal> newFpGroupBaseSelector;
        private static Func<NewMatchingBgdModel, decimal> newBgdGroupBaseSelector;
        private static Func<NewMatchingFpModel, decimal> newFpGroupOffsetSelector;
        private static Func<NewMatchingFpModel, decimal> fpLineTotalSelector;
        private static Func<NewMatchingFpModel, bool> fpCodeFilter;
        private static Func<NewMatchingBgdModel, decimal> bgdValueSelector;
        private static Func<MatchingModifyNewModel, bool> isNewModifyGroupReady;
        private static Func<MatchingModifyNewModel, bool> isNewModifyGroupPending;
        /// <summary>
        /// A parameterless static Action, null until assigned. Like every delegate field above,
        /// invoking it while it is null throws NullReferenceException.
        /// </summary>
        private static Action btnZdpdCompanyAction;
        private static Func<Window, bool> isWindowActive;
    }
}
