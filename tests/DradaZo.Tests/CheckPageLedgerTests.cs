using System;
using System.Linq;
using Entities.MatchingDocuments;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// What 034's check pages read through IntelligentReportDataCheckLogic, on a temporary local SQLite database made
    /// from the shipped DradaZo.sql: the self-run page's ledger ball (LedgerCheck -> QueryLedger) and the agency page's
    /// ball 4 (PurchaseInvoiceCheck -> QueryPurchaseInvoiceListg4: purchase invoices whose declaration lacks its number).
    /// </summary>
    [Collection("LocalDatabase")]
    public class CheckPageLedgerTests : IDisposable
    {
        private readonly LocalDatabase local;

        public CheckPageLedgerTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheSelfRunLedgerStepReadsTheLedgerNumbers()
        {
            new DataOperate().ExecuteSql("insert into etrimp_tssbmxb_lp (ledger_ID, sbym, sbpc, Num, DeclarationNo) values ('L1', '202403', '01', 'N-1', 'D-1')");

            Ledger row = new IntelligentReportDataCheckLogic().QueryLedger<Ledger>().Single();
            Assert.Equal("N-1", row.Num);
            Assert.Equal("D-1", row.DeclarationNo);
        }

        [Fact]
        public void TheAgencyInvoiceBallCountsOnlyInvoicesWhoseDeclarationLacksItsNumber()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into t_invoice_for_suppliers (invoiceID) values ('I1'),('I2')");
            db.ExecuteSql("insert into t_invoice (invoiceID, invoiceCode1, invoiceNumber, purchaseOrderNo, tssb_ID) values ('I1','C1','0001','P1','T1'),('I2','C2','0002','P1','T2')");
            db.ExecuteSql("insert into t_purchaseOrder (purchaseOrderNo, purchaseId, tradingCurrency) values ('P1','9001','USD')");
            db.ExecuteSql("insert into t_tssb_info (tssb_ID, tssb_No) values ('T1','S-1'),('T2','')");

            Assert.Single(new IntelligentReportDataCheckLogic().QueryPurchaseInvoiceListg4<Ledger>());
        }
    }
}
