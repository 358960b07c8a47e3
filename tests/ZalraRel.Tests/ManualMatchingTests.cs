using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

// Both test classes point the process-wide local database settings (GlobalSystemParam, DataDirectory) at their own file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalraRel.Tests
{
    /// <summary>
    /// A manual match of one customs declaration with one invoice: the insert/flag statements the matching
    /// screen's submit writes, run together, on a temporary local database holding the tables of the shipped
    /// MatchingDocuments.sql and this year's tables the start creates from them. (The undo's statements name a
    /// server database, QF_FORM_JG.dbo, and do not run on the local database.)
    /// </summary>
    public class ManualMatchingTests : IDisposable
    {
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly LocalDatabase local = new LocalDatabase("match-key");
        private readonly DataOperate db;

        public ManualMatchingTests()
        {
            db = local.Db;
            local.CreateTables("MatchingDocuments.sql");
            new MatchingDocumentBizLogic().CreateYearTables();
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private static ImportDetails Invoice(string batch)
        {
            return new ImportDetails { tsjh_ID = "J-" + batch, ldlp_no = "7", sz = "01", sb_ym = "202401", sb_pc = batch, sb_no = "0001", fpcode_ID = "F1", fp_dm = "3300", zyfp_no = "3300-0001",
                fp_flag = "1", ghfns_no = "91330000SUP", kpdate = new DateTime(2024, 1, 5), cmcode = "7208", cmname = "Steel coil", cmunit = "kg", qnt = 10m, amt = 1000m, sl = 0.13m, se = 130m, tsl = 0.13m, ts_amt = 130m, note = "O'Neil" };
        }

        private static ExportDetails Declaration(string batch)
        {
            return new ExportDetails { tssb_ID = "S-" + batch, ldlp_no = "7", sb_ym = "202401", sb_pc = batch, sb_no = "0001", hgdjc_no = "3300-0001", bgd_no = "530120240000001", lj_date = new DateTime(2024, 1, 20),
                usd_amt = 200m, usd_hl = 7.1m, rmb_amt = 1420m, hxd_no = "H1", cmcode = "7208", cmname = "Steel coil", qnt = 10m };
        }

        [Fact]
        public void ManualMatchOfOneDeclarationWithOneInvoiceIsWritten()
        {
            var logic = new MatchingDocumentBizLogic();
            var other = Invoice("02");
            Assert.True(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(other), logic.InsertTssb(Declaration("02")) }));

            // The statements the matching screen's submit writes: invoice row, invoice flag, declaration row, declaration flag.
            var invoice = Invoice("01");
            var declaration = Declaration("01");
            Assert.True(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(invoice), logic.UpdateFpPpflag(invoice.fpcode_ID), logic.InsertTssb(declaration), logic.UpdateCkbgdPpflag(declaration.hgdjc_no) }));

            IList<ImportDetails> imported = logic.GetImportData<ImportDetails>("7", "202401", "01");
            Assert.Single(imported);
            Assert.Equal("O'Neil", imported[0].note);
            Assert.Equal(1000m, imported[0].amt);
            Assert.Equal("0", imported[0].fp_flag);
            Assert.Equal("", imported[0].zyfp_no);
            IList<ExportDetails> exported = logic.GetExportData<ExportDetails>("ldlp_no='7' and sb_ym='202401' and sb_pc='01'");
            Assert.Single(exported);
            Assert.Equal("530120240000001", exported[0].bgd_no);
            Assert.Equal("", exported[0].hxd_no);
            Assert.Single(logic.GetImportData<ImportDetails>("7", "202401", "02"));
        }

        [Fact]
        public void NewEditionSubmitWritesThePairIntoTheTablesTheScreenRenamesItsRowsTo()
        {
            // The new-edition submit (ManuallyConfigureTheFormViewModel.NewEditionCommands) renames ExportDetails/ImportDetails
            // in the statements it builds and hands them on; here they run on the local database.
            var logic = new MatchingDocumentBizLogic();
            var invoice = Invoice("01");
            var declaration = Declaration("01");

            Assert.True(logic.ExcuteSQLSearch(new List<string> {
                logic.InsertExportDetails(declaration).Replace("ExportDetails", "ExportDetailsTarget"),
                logic.InsertImportDetails(invoice).Replace("ImportDetails", "ImportDetailsTarget") }));

            ImportDetails imported = logic.QueryDataList<ImportDetails>("select * from ImportDetailsTarget").Single();
            Assert.Equal("O'Neil", imported.note);
            Assert.Equal(1000m, imported.amt);
            Assert.Equal("3300-0001", imported.zyfp_no);
            Assert.Equal(new DateTime(2024, 1, 5), imported.kpdate);
            ExportDetails exported = logic.QueryDataList<ExportDetails>("select * from ExportDetailsTarget").Single();
            Assert.Equal("530120240000001", exported.bgd_no);
            Assert.Equal(1420m, exported.rmb_amt);
            Assert.Equal("H1", exported.hxd_no);
            Assert.Empty(logic.GetImportData<ImportDetails>("7", "202401", "01"));
        }

        [Fact]
        public void BatchModeSubmitsTaxRowFitsThisYearsTableAndItsAmountIsReadBack()
        {
            // The batch-mode submit (ManuallyConfigureTheFormViewModel.LoadAndClearStatus) writes each row without a column list; the
            // balance reads the amount back (GetYzjsAmt_WZF).
            var logic = new MatchingDocumentBizLogic();
            var row = new DetailEntities.WM.dbts_info { dbts_ID = "D1", sb_ym = "202401", sb_pc = "01", sb_no = "0001", lj_date = new DateTime(2024, 1, 20), kpdate = "2024-01-05", zyfp_no = "3300-0001", qnt = 10m, usd_amt = 200m, amt = 1000m };

            Assert.True(logic.ExcuteSQLSearch(new List<string> { logic.InsertDbts(row) }));
            Assert.Equal(200m, logic.GetYzjsAmt_WZF("3300-0001"));
        }

        [Fact]
        public void AFailingStatementLeavesTheWholeMatchUnwritten()
        {
            var logic = new MatchingDocumentBizLogic();
            db.ExecuteSql("drop table Export_info_Y" + Year);
            var invoice = Invoice("01");

            Assert.False(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(invoice), logic.UpdateFpPpflag(invoice.fpcode_ID), logic.InsertTssb(Declaration("01")) }));
            Assert.Empty(logic.GetImportData<ImportDetails>("7", "202401", "01"));
        }
    }
}
