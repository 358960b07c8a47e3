/*
 * Declares the state of a partial view model that derives from CheckDataBase, with one static
 * shared instance. It holds helper logic objects, error and export counters, report-status flags,
 * zero-declaration and zero-tax-rate data, task handles, collections of overview and detail
 * models, layout values, and a timer with a count. No methods are declared here, so these fields
 * set no order of calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_BusinessLogic;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using Entities.MatchingDocuments;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 生产自养数据校核
    /// </summary>
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Built once during type initialization; code that uses this field shares one object, so
        /// the helpers, counters and flags below are shared too.
        /// </summary>
        public static readonly ProduceAutotrophyViewModel instance = new ProduceAutotrophyViewModel();

        /// <summary>
        /// The readonly helpers here and on the next line are created once per view model and can't
        /// be replaced after construction.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic ReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        private readonly DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();

        /// <summary>
        /// Not readonly, so this helper can be swapped for another PlatformProcessing instance
        /// later.
        /// </summary>
        private PlatformProcessing platformProcessingLogic = new PlatformProcessing();

        private string ReportDataCheckJsonPath;

        public BallColorEnum _ballColorEnum;

        /// <summary>
        /// Both counters start at zero.
        /// </summary>
        private int _exporttotalCount = 0;

        private int _errortotalCount = 0;

        private string _ballInformation;

        private SortBy _sortBy;

        /// <summary>
        /// This and the report-status flags below start as false.
        /// </summary>
        public bool IsQqxxbq = false;

        //报关单
        public bool IsBgdNotSb = false;
        //电链账册
        public bool IsDlzmNotSb = false;
        //未上报
        public bool IsNoReport = false;

        /// <summary>
        /// Begins as an empty builder, so text can be appended without a null check.
        /// </summary>
        private StringBuilder log = new StringBuilder("");
        #region 零申报
        /// <summary>
        /// 是否存在零申报
        /// </summary>
        public bool isZeroDeclaration = false;

        /// <summary>
        /// 零申报对应申报月
        /// </summary>
        public string ZeroDeclarationSbYm;
        #endregion

        public ObservableCollection<Entities.InvoiceEntities.OutwardInvoice> WinCauseDescriptionList;
        /// <summary>
        /// These task fields stay null until a task is assigned, so code that awaits or inspects
        /// them must handle null.
        /// </summary>
        private Task summaryOutwardInformationCostUseTask;
        private Task declareOverviewTask;

        private Task declareOverviewDetailsExportTask;
        private Task declareOverviewDetailsUnitCostTask;
        private Task declareOverviewDetailsPreventSplitingselectTask;
        private Task declareOverviewDetailsPreventSplitingToSeletTask;
        private Task declareOverviewDetailsPreventConstTask;

        /// <summary>
        /// Created empty, so adding to this collection or to the detail collection works before any
        /// data loads.
        /// </summary>
        private ObservableCollection<DeclareOverviewModel> _declareOverview = new ObservableCollection<DeclareOverviewModel>();
        private DeclareOverviewModel _declareOverviewTotal = new DeclareOverviewModel();

        private Visibility _createDt;

        private Visibility _zcid;

        private ObservableCollection<DetailsModel> _declareOverviewDetails = new ObservableCollection<DetailsModel>();

        private Visibility _myGrid;

        private Visibility _ribao;

        private Thickness _thickness;
        /// <summary>
        /// Unlike the detail collection, this list stays null until assigned.
        /// </summary>
        private List<DetailsModel> _oldDeclareOverviewDetails;


        /// <summary>
        /// 组件料号
        /// </summary>
        public List<Model.SerialNumberToRepeatEntity> infoCollections;
        #region 更新零税率数据

        public bool isHaveZeroTaxRate = false;

        private readonly ZeroTaxRateDataCheck zeroTaxRateDataCheck = new ZeroTaxRateDataCheck();

        /// <summary>
        /// 存储报关单上有错误的行序号
        /// </summary>
        public List<BgdErrorShowEntity> bgdErrorCollections;
        #endregion
        #region 获取核销数据
        private System.Timers.Timer getHXRecord;
        /// <summary>
        /// Defaults to zero; nothing in this file changes it.
        /// </summary>
        private int tscount;
        #endregion
        #region 料件商品编号超编码长度标识
        //料件超出编码长度标题
        private IList<CommodityCode> entitiesls;
        //出口超出编码长度标题
        private IList<AdjustmentCommodityCode> exentitiesls;
        #endregion
    }
}
