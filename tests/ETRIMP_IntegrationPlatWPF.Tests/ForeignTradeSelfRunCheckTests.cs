using System;
using System.Runtime.Serialization;
using System.Threading;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The self-run foreign trade check page (ForeignTradeAutotrophyViewModel): its ledger step (.StartChecking LedgerCheck)
    /// over an empty ledger, and its purchase-invoice count step (.PurchaseInvoiceCheck PurchaseInvoiceCheck_Part2) when a count
    /// query fails. On a temporary local SQLite database.
    /// </summary>
    [Collection("platform files")]
    public class ForeignTradeSelfRunCheckTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly IntegrationPlatViewModel hubInstance = IntegrationPlatViewModel.instance;
        private readonly CancellationTokenSource token = CheckDataBase.CancellationToken;
        private readonly ForeignTradeAutotrophyViewModel page = ForeignTradeAutotrophyViewModel.instance;

        public ForeignTradeSelfRunCheckTests()
        {
            local = new LocalDatabase("jt034-g6");
            IntegrationPlatViewModel.instance = (IntegrationPlatViewModel)FormatterServices.GetUninitializedObject(typeof(IntegrationPlatViewModel));
            CheckDataBase.CancellationToken = new CancellationTokenSource();
            page.DateOfIssue = "202403";
            page.Batch = "01";
        }

        public void Dispose()
        {
            IntegrationPlatViewModel.instance = hubInstance;
            CheckDataBase.CancellationToken = token;
            local.Dispose();
        }

        [Fact]
        public void Ledger_step_over_an_empty_ledger_finishes_green()
        {
            local.CreateTables("IntegrationPlat.sql", "DradaZo.sql");
            page.BallEntity1.BallColor = BallColorEnum.Gray.ToString();
            // as the page's run (GetDataAsync) prepares it
            page.infoCollections = new System.Collections.Generic.List<SerialNumberToRepeatEntity>();

            page.LedgerCheck(new CancellationTokenSource());

            Assert.Equal(BallColorEnum.Green.ToString(), page.BallEntity1.BallColor);
        }

        [Fact]
        public void Purchase_invoice_count_step_turns_red_when_its_query_fails()
        {
            // no tables: the invoice count query fails
            page.BallEntity4.BallColor = BallColorEnum.Gray.ToString();

            page.PurchaseInvoiceCheck_Part2();

            Assert.Equal(BallColorEnum.Red.ToString(), page.BallEntity4.BallColor);
        }
    }
}
