/*
 * Covers MatchingDocumentBizLogic's start-up work on a fresh local database per test, loaded from
 * MatchingDocuments.sql in the constructor. CheckGlobleParam parses the semicolon-joined start
 * string into static GlobalSystemParam values. CreateYearTables derives this year's tables from
 * the script's tables and must run before anything reads a year table. Ledger lookups and
 * QuerySysInfo then read those tables through a new logic instance each time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using ZalraRel;
using Xunit;

namespace ZalraRel.Tests
{
    /// <summary>
    /// MatchingDocumentBizLogic's start check, the start's year tables, and its ledger lookup on a temporary encrypted
    /// local database holding the tables of the shipped MatchingDocuments.sql.
    /// </summary>
    public class MatchingDocumentBizLogicTests : IDisposable
    {
        /// <summary>
        /// The current year is the suffix CreateYearTables gives its tables.
        /// </summary>
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly LocalDatabase local = new LocalDatabase("ledger-key");
        private readonly DataOperate db;

        public MatchingDocumentBizLogicTests()
        {
            db = local.Db;
            local.CreateTables("MatchingDocuments.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// The mark comes first, and the second field is the company value the check stores in
        /// SysInfoCpcode.
        /// </summary>
        private static string StartString(string mark)
        {
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        private string Columns(string table)
        {
            return string.Join(",", db.SqlQuery("select name from pragma_table_xinfo(?)", new[] { table }).Tables[0].Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void StartCheckAcceptsTheMarkedStringAndRefusesOthers()
        {
            var logic = new MatchingDocumentBizLogic();
            // One instance serves all four calls, so an earlier acceptance must not make the later
            // bad arguments pass.
            Assert.True(logic.CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("Test Co", GlobalSystemParam.SysInfoCpcode);
            Assert.False(logic.CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(logic.CheckGlobleParam(new string[0]));
            Assert.False(logic.CheckGlobleParam(null));
        }

        [Fact]
        public void StartCreatesThisYearsTablesWithTheColumnsOfTheirShippedForms()
        {
            // As the program's start (035 Program.Main), twice: a table already there is kept.
            new MatchingDocumentBizLogic().CreateYearTables();
            // The second call must neither fail nor change a table that already exists.
            new MatchingDocumentBizLogic().CreateYearTables();

            foreach (string table in new[] { "Import_info_Y", "Export_info_Y", "dbts_info_Y", "Ledger_Y", "INVOICE_Y" })
            {
                // Requiring a non-empty column list keeps two missing tables from comparing equal
                // as empty strings.
                Assert.NotEqual("", Columns(table));
                Assert.Equal(Columns(table), Columns(table + Year));
            }
        }

        [Fact]
        public void LedgerRowsOfOneDeclarationAreFoundInThisYearsLedger()
        {
            new MatchingDocumentBizLogic().CreateYearTables();
            string table = "Ledger_Y" + Year;
            // B'1, with its apostrophe, must match exactly, and B2's row shows that rows of other
            // declarations are left out. amt comes back as the decimal 10.5.
            db.Insert(table, new Dictionary<string, object> { { "ledger_ID", "L1" }, { "yw_no", "Y1" }, { "bgd_no", "B'1" }, { "qnt", 2m }, { "amt", 10.5m } });
            db.Insert(table, new Dictionary<string, object> { { "ledger_ID", "L2" }, { "yw_no", "Y2" }, { "bgd_no", "B2" }, { "qnt", 1m }, { "amt", 3m } });

            IList<Ledger> rows = new MatchingDocumentBizLogic().GetLedgerDataInBgd("B'1");
            Assert.Single(rows);
            Assert.Equal("L1", rows[0].ledger_ID);
            Assert.Equal(10.5m, rows[0].amt);
        }

        /// <summary>The manual matching's confirm (035 RefreshMatchingState) first reads the company record and its parameters
        /// through QuerySysInfo, on the tables MatchingDocuments.sql ships.</summary>
        [Fact]
        public void ManualMatchingConfirmReadsTheCompanyRecordAndItsParameters()
        {
            // Seeds one company record and one parameter row. QuerySysInfo returns a single row in
            // which hhc_start_date's value appears as a column of that name. xg_out_ledger_no has
            // no parameter row, yet it is still a column, holding DBNull.
            db.Insert("testbook", new Dictionary<string, object> { { "ID", "1" }, { "NSRSBH", "91330000TEST" }, { "NSRMC", "Test Co" } });
            db.Insert("system_paramvalue", new Dictionary<string, object> { { "paramEngName", "hhc_start_date" }, { "paramvalue", "2024-01-01" } });

            DataRow row = Assert.Single(new MatchingDocumentBizLogic().QuerySysInfo().Tables[0].Rows.Cast<DataRow>());
            Assert.Equal("91330000TEST", row["NSRSBH"]);
            Assert.Equal("Test Co", row["NSRMC"]);
            Assert.Equal("2024-01-01", row["hhc_start_date"]);
            Assert.Equal(DBNull.Value, row["xg_out_ledger_no"]);
        }
    }
}
