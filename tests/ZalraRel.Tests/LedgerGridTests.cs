/*
 * Exercises MatchingDocumentBizLogic's grid calls on a fresh local database per test. The
 * constructor loads MatchingDocuments.sql and then calls CreateYearTables, which adds copies of
 * the script's tables named with the current year. The tests insert into those year tables
 * directly. Each call uses a new MatchingDocumentBizLogic, which reaches the same database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entities.MatchingDocuments;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace ZalraRel.Tests
{
    /// <summary>
    /// The 036 calls behind the ledger grid's delete, the template download and the detail search's
    /// filtered query (MachineAccountViewModel, DownloadTemplateViewModel, DetailsSearchViewModel), on a
    /// temporary local database holding the tables of the shipped MatchingDocuments.sql and this year's tables
    /// the start creates from them.
    /// </summary>
    public class LedgerGridTests : IDisposable
    {
        /// <summary>
        /// This is the year suffix the tests build table names with; it matches the names
        /// CreateYearTables gives.
        /// </summary>
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly LocalDatabase local = new LocalDatabase("grid-key");
        private readonly DataOperate db;

        public LedgerGridTests()
        {
            db = local.Db;
            local.CreateTables("MatchingDocuments.sql");
            // This must run after CreateTables, because the year tables take their columns from
            // the script's tables.
            new MatchingDocumentBizLogic().CreateYearTables();
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void LedgerDeleteRemovesOnlyTheSelectedRows()
        {
            // Three ledger rows are inserted, so removing L1 and L3 leaves one known survivor.
            db.ExecuteSql("insert into mac_info (ID) values ('L1'), ('L2'), ('L3')");

            // As DeleteSelectedData: one statement per selected ledger_ID, run together.
            var logic = new MatchingDocumentBizLogic();
            // DeleteMachineDataSql only returns a statement for one ID. DeleteMachineDataSqlList
            // runs the whole list.
            logic.DeleteMachineDataSqlList(new List<string> { logic.DeleteMachineDataSql("L1"), logic.DeleteMachineDataSql("L3") });

            DataTable left = db.Query("select ID from mac_info").Tables[0];
            Assert.Single(left.Rows);
            Assert.Equal("L2", left.Rows[0]["ID"]);
        }

        [Fact]
        public void TemplateDownloadTakesTheImportedDeclarationsOnlyWhenThereAreSeveral()
        {
            // Only rows with sjly 1 count. With one such row the query returns nothing; with two
            // it returns both, and B2, whose sjly is 0, is left out.
            db.ExecuteSql("insert into Export_info_Y" + Year + " (bgd_no, sjly) values ('B1','1'), ('B2','0')");
            var logic = new MatchingDocumentBizLogic();
            Assert.Equal(0, logic.GetTempBgdNo().Rows.Count);

            db.ExecuteSql("insert into Export_info_Y" + Year + " (bgd_no, sjly) values ('B3','1')");
            Assert.Equal(2, logic.GetTempBgdNo().Rows.Count);
        }

        [Fact]
        public void DetailSearchWithAConditionQueriesEachSideOnItsOwnTable()
        {
            // Each side gets one month the other side lacks. The condition is a SQL fragment
            // applied to each side's own year table, so each month condition finds exactly one row
            // on its own side.
            db.ExecuteSql("insert into Import_info_Y" + Year + " (ldlp_no, sb_ym, sb_pc, sb_no, bgd_no) values ('7','202401','01','0001','I1'), ('7','202402','01','0002','I2')");
            db.ExecuteSql("insert into Export_info_Y" + Year + " (ldlp_no, sb_ym, sb_pc, sb_no, bgd_no) values ('7','202401','01','0001','E1'), ('7','202403','01','0003','E3')");

            var logic = new MatchingDocumentBizLogic();
            IList<ExportDetails> import = logic.GetImportData<ExportDetails>("sb_ym = '202402'");
            IList<ExportDetails> export = logic.GetExportData<ExportDetails>("sb_ym = '202403'");

            Assert.Single(import);
            Assert.Equal("I2", import[0].bgd_no);
            Assert.Single(export);
            Assert.Equal("E3", export[0].bgd_no);
        }

        [Fact]
        public void DetailSearchCountsTheRowsOfEachSidesTable()
        {
            // QueryDataAmount takes a table name and returns its row count, 2 here.
            db.ExecuteSql("insert into ZX_INTERFACEPORTITEM_1V (ID) values ('1'), ('2')");

            // As DetailsSearchViewModel.GetTssbDataCurrentCount.
            Assert.Equal(2, new MatchingDocumentBizLogic().QueryDataAmount("ZX_INTERFACEPORTITEM_1V"));
        }
    }
}
