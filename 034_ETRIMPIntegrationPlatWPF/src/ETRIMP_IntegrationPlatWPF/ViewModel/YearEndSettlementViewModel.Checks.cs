// The year-end page's check items and their run, which no built piece installs: the bill-count step of
// piece .DeclareBillCount (CheckDeclareBillCount) and the check steps of piece .CountAndRefundChecks (the closure CheckSteps: agency-certificate counts, tax-refund amounts, write-off
// account set, written-off) are placed in CheckModels in the layouts the steps index, over last
// year; the page's runner (M .CheckProgress: CheckingCommand -> CheckAssemblyThread; a step that leaves Lu7wjvKtuK set stops
// the run) runs them. Written from the steps' uses: the closure's fields and the detail/adding closures the steps create.
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ResourceDic.Helper;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel
    {
        /// <summary>the service logic the check steps call (.CountAndRefundChecks)</summary>
        private DradaZo.YearEndSettlement.YearEndSettleMiddleLogic xpvwVaSZUY { get { return middleLogic; } }

        /// <summary>外贸出运: the queries' isWm, as the download page decides it (foreign-trade types)</summary>
        private bool qhjwXyCpVh
        {
            get
            {
                CommonEnum.EnterpriseExportType type = GlobalSystemParam.TheEnterpriseExportType;
                return type == CommonEnum.EnterpriseExportType.ForeignTrade
                    || type == CommonEnum.EnterpriseExportType.ForeignTradeAutotrophy
                    || type == CommonEnum.EnterpriseExportType.ForeignTradeAgency;
            }
        }

        private string lu7wjvKtuK;
        /// <summary>the last failed query's code and message (.CountAndRefundChecks); a set value stops the run</summary>
        public string Lu7wjvKtuK
        {
            get { return lu7wjvKtuK; }
            set { lu7wjvKtuK = value; RaisePropertyChanged("Lu7wjvKtuK"); }
        }

        /// <summary>the bill-count step's (.DeclareBillCount) names for the same logic, message and foreign-trade flag (its queries take it as isWm)</summary>
        private DradaZo.YearEndSettlement.YearEndSettleMiddleLogic xmlYear { get { return middleLogic; } }
        private string ErrorHintMessage { get { return Lu7wjvKtuK; } set { Lu7wjvKtuK = value; } }
        private bool isAgentRefund { get { return qhjwXyCpVh; } }

        /// <summary>the checked period (last year), as the bill-count step's detail records it</summary>
        private string startDate;
        private string endDate;

        /// <summary>the guide bills the guide-bill detail window shows (no query of this program lists them: empty)</summary>
        private System.Collections.IEnumerable YXwc;

        /// <summary>银商指南: the guide-bill row's detail window</summary>
        private void YszmBgdSubModel_OnViewDetail(object arg1, CheckYearEndSettlementModelBase arg2)
        {
            YZMWindow window = new YZMWindow();
            window.DataContext = new YzmWindowViewModel() { YWxwc = YXwc, PageTitle = "银商指南" };
            window.ShowDialog();
        }

        /// <summary>Places the check steps of .DeclareBillCount and .CountAndRefundChecks in CheckModels, each expander with the rows its step fills.</summary>
        private void InstallCheckItems()
        {
            CheckSteps steps = new CheckSteps();
            steps.page = this;
            steps.periodStart = startDate = new DateTime(DateTime.Now.Year - 1, 1, 1).ToString("yyyy-MM-dd");
            steps.periodEnd = endDate = new DateTime(DateTime.Now.Year - 1, 12, 31).ToString("yyyy-MM-dd");

            IsEnabled = true;
            CheckYearEndSettlementExpanderModel bills = NewExpander("报关单申报检查", (m, ms) => CheckDeclareBillCount(startDate, endDate, m, ms));
            bills.Children.Add(new CheckYearEndSettlementSubModel());
            bills.Children.Add(NewHeader(3));
            bills.Children.Add(NewHeader(3));

            CheckYearEndSettlementExpanderModel counts = NewExpander("代理证明申报检查", steps.CheckDeclarationCounts);
            counts.Children.Add(new CheckYearEndSettlementSubModel());
            counts.Children.Add(NewHeader(2));
            counts.Children.Add(NewHeader(1));

            CheckYearEndSettlementExpanderModel amounts = NewExpander("退税金额统计", steps.CheckTaxRefundAmounts);
            for (int i = 0; i < (qhjwXyCpVh ? 6 : 4); i++)
            {
                amounts.Children.Add(new CheckYearEndSettlementSubModel());
            }

            NewExpander("历史核销结果账套检查", steps.CheckNeedsWriteOff);
            NewExpander("历史核销检查", steps.CheckIsWrittenOff);
        }

        private CheckYearEndSettlementExpanderModel NewExpander(string title, Func<CheckYearEndSettlementModelBase, System.Collections.Generic.IEnumerable<CheckYearEndSettlementModelBase>, ItemState> check)
        {
            CheckYearEndSettlementExpanderModel expander = new CheckYearEndSettlementExpanderModel();
            expander.Title = title;
            expander.Children = new ObservableCollection<CheckYearEndSettlementModelBase>();
            expander.CheckMethod = check;
            CheckModels.Add(expander);
            return expander;
        }

        private static CheckYearEndSettlementHeaderModel NewHeader(int rows)
        {
            CheckYearEndSettlementHeaderModel header = new CheckYearEndSettlementHeaderModel();
            header.Children = new ObservableCollection<CheckYearEndSettlementModelBase>();
            for (int i = 0; i < rows; i++)
            {
                header.Children.Add(new CheckYearEndSettlementSubModel());
            }
            return header;
        }

        /// <summary>Shows a check row's finding (the detail the step attaches to it).</summary>
        private static void ShowRowDetail(CheckYearEndSettlementModelBase row)
        {
            ETRIMP_MessageBoxWPF.Show(null, row.Title);
        }

        private sealed partial class CheckSteps
        {
            /// <summary>the page whose logic, parameters and message the steps use</summary>
            public YearEndSettlementViewModel page;
            /// <summary>the period's start date (yyyy-MM-dd; its first four characters are the year)</summary>
            public string periodStart;
            /// <summary>the period's end date</summary>
            public string periodEnd;
        }

        /// <summary>the detail of the undeclared agency-certificate rows (CheckDeclarationCounts)</summary>
        private sealed class DeclarationCountDetails
        {
            public CheckSteps steps;
            public CheckYearEndSettlementSubModel refundItem;
            public CheckYearEndSettlementSubModel noRebateItem;

            public void ShowRefundItemDetail(object sender, CheckYearEndSettlementModelBase model) { ShowRowDetail(refundItem); }

            public void ShowNoRebateItemDetail(object sender, CheckYearEndSettlementModelBase model) { ShowRowDetail(noRebateItem); }
        }

        /// <summary>the write-off check's item (CheckNeedsWriteOff)</summary>
        private sealed class WriteOffOwner
        {
            public CheckYearEndSettlementModelBase item;
        }

        /// <summary>the written-off check's item (CheckIsWrittenOff)</summary>
        private sealed class WrittenOffOwner
        {
            public CheckYearEndSettlementModelBase item;
        }

        /// <summary>adds the write-off finding's rows to its item on the UI thread</summary>
        private sealed class WriteOffPending
        {
            public WriteOffOwner owner;
            public CheckSteps steps;
            public CheckYearEndSettlementSubModel resultItem;
            public CheckYearEndSettlementSubModel detailItem;

            public void ShowResultItemDetail(object sender, CheckYearEndSettlementModelBase model) { ShowRowDetail(resultItem); }

            public void AddRowsToOwner() { AddRows(owner.item, resultItem, detailItem); }
        }

        /// <summary>adds the written-off finding's rows to its item on the UI thread</summary>
        private sealed class WrittenOffPending
        {
            public WrittenOffOwner owner;
            public CheckSteps steps;
            public CheckYearEndSettlementSubModel resultItem;
            public CheckYearEndSettlementSubModel detailItem;

            public void ShowResultItemDetail(object sender, CheckYearEndSettlementModelBase model) { ShowRowDetail(resultItem); }

            public void AddRowsToOwner() { AddRows(owner.item, resultItem, detailItem); }
        }

        /// <summary>a finding's rows replace the item's earlier ones (a second run does not add them twice)</summary>
        private static void AddRows(CheckYearEndSettlementModelBase item, params CheckYearEndSettlementModelBase[] rows)
        {
            CheckYearEndSettlementHeaderModel header = (CheckYearEndSettlementHeaderModel)item;
            header.Children.Clear();
            foreach (CheckYearEndSettlementModelBase row in rows)
            {
                header.Children.Add(row);
            }
        }
    }
}
