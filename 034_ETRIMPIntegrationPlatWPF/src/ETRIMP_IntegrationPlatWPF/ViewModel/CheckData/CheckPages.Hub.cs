// The three check pages as the hub names them (IntegrationPlatViewModel.QuickDeclarationAndPorts/.Commands/.RapidDeclareAndPrint/.StaticHelpers): the
// search by a module path, the preview close, the slide-in margin and the selected overview row.
// Their main pieces (.cs, with the shared instances) are built; when more pieces come in, delete the repeats here.
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        // The page's report-table check logic (.CapacityReportCheck, .ZeroTaxRateCheck, .CheckSerialNumber, .JumpCommandsAndFiles call it); 011 IntelligentReportDataCheckLogic
        // holds its ExcuteSql / NSSBVAT_UP.
        private DradaZo.IntelligentReportDataCheckLogic reportCheckLogic { get { return ReportDataCheckLogic; } }

        private void WriteErrorLog(System.Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        private string GetCurrentClassAndMethod([System.Runtime.CompilerServices.CallerMemberName] string method = "")
        {
            return GetType().FullName + "." + method;
        }

        // Backing fields of piece .PageProperties's page properties: Captions, ListShowHZ, CurrentListShowHZ, ListHzVisibility,
        // DeclareOverviewVisibility, TheThickness.
        private string captions;
        private System.Collections.ObjectModel.ObservableCollection<DeclareOverviewModel> listShowHZ = new System.Collections.ObjectModel.ObservableCollection<DeclareOverviewModel>();
        private DeclareOverviewModel currentListShowHZ;
        private Visibility listHzVisibility = Visibility.Collapsed;
        private Visibility declareOverviewVisibility;
        private Thickness theThickness;

        private bool isPreviewOpen;
        public bool IsPreviewOpen
        {
            get { return isPreviewOpen; }
            set { isPreviewOpen = value; RaisePropertyChanged("IsPreviewOpen"); }
        }

        public void ClosePreview()
        {
            IsPreviewOpen = false;
        }

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }

    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }

    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        public void SearchModuleByPath(string path)
        {
            Search(path);
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    // Helpers the produce page's pieces call and none declares (written from their uses).
    public partial class ProduceAutotrophyViewModel
    {
        /// <summary>The page's data-check logic (pieces .ExchangeRates/.DeclarationToHwck query parameters, commodity codes and adjustments through it).</summary>
        private DradaZo.IntelligentReportDataCheckLogic dataCheckLogic { get { return ReportDataCheckLogic; } }

        /// <summary>退税商品库 rows for the declarations' date range (.DeclarationToHwck).</summary>
        private System.Collections.Generic.IList<Entities.CommodityCode> commodityCodes;

        /// <summary>商品码调整 rows for the declaration period (.DeclarationToHwck).</summary>
        private System.Collections.Generic.IList<Entities.MatchingDocuments.AdjustmentCommodityCode> adjustmentCommodityCodes;

        /// <summary>The sort order of the serial-number renumbering (.CheckSerialNumber): by invoice number or by export date.</summary>
        private SortBy serialNumberSortBy;

        /// <summary>A serial-number finding that reports a repeated number (.CheckSerialNumber counts them).</summary>
        private static bool IsSerialNumberRepeated(SerialNumberToRepeatEntity entity)
        {
            return entity.NameOfInformationTable == InfoErrorStatus.序号重复.ToString();
        }

        /// <summary>A serial-number finding that reports an empty number.</summary>
        private static bool IsSerialNumberEmpty(SerialNumberToRepeatEntity entity)
        {
            return entity.NameOfInformationTable == InfoErrorStatus.序号为空.ToString();
        }

        /// <summary>The check logic the export-invoice check (.ExportInvoiceCheck) reads HWCKSB/CKBGD/CKKJDL through.</summary>
        private DradaZo.IntelligentReportDataCheckLogic _baseTool { get { return ReportDataCheckLogic; } }


        /// <summary>Whether the export-invoice check writes the invoices' issue dates into HWCKSB (off unless set).</summary>
        public bool UpdateKpDate { get; set; }

        private bool NeedUpdateKpDate()
        {
            return UpdateKpDate;
        }

        private int _winCauseDescriptionCount;
        /// <summary>Outward invoices still lacking their cause description (the count the check shows).</summary>
        public int WinCauseDescriptionCount
        {
            get { return _winCauseDescriptionCount; }
            set { _winCauseDescriptionCount = value; RaisePropertyChanged("WinCauseDescriptionCount"); }
        }

        /// <summary>The period's export-invoice lines in HWCKSB (the total the export-invoice check shows).</summary>
        private int TotalInvoiceCount
        {
            get
            {
                System.Data.DataSet ds = new EvmeBex.DataOperate().SqlQuery(
                    "SELECT COUNT(*) FROM HWCKSB WHERE KJDATE = ?", new[] { DateOfIssue ?? string.Empty });
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
                return System.Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            }
        }

        /// <summary>One line of a ball's result list (caption, text, colour).</summary>
        private BallInformationDataBase NewBallInformation(string caption, string content, BallColorEnum color, object command)
        {
            return new BallInformationDataBase(caption, content, color, command);
        }

        /// <summary>The text as a decimal; empty or unreadable text counts 0.</summary>
        private static decimal ConvertDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : 0m;
        }

        /// <summary>Quantity from total and unit price (total / price); 0 when there is no price.</summary>
        private static decimal GetAmoud(decimal totalPrice, decimal price)
        {
            return price == 0m ? 0m : totalPrice / price;
        }

        /// <summary>Quantity from total and unit price; without a price the gross weight stands for it.</summary>
        private static decimal GetAmoudPrice(decimal totalPrice, decimal price, decimal grossWeight)
        {
            return price == 0m ? grossWeight : totalPrice / price;
        }
    }
}
