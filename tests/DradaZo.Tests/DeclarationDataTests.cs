/*
 * Each test gets a fresh temporary SQLite database from LocalDatabase, fills tables through
 * DataOperate, calls one method of DeclarationDataLogic or IntelligentReportDataCheckLogic and
 * reads the outcome back. The tests rely on a new DataOperate and these logic objects reaching
 * that same database. Create builds DeclarationDataLogic without running its constructor and sets
 * only its data access. The enterprise export type is global state: the constructor saves it and
 * Dispose restores it, because one test switches it. The xUnit collection keeps these tests from
 * running in parallel with other tests in the same collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// DeclarationDataLogic.BuildDataCreates: the declaration's total items (amount, quantity, invoiced quantity) of one
    /// month and batch, read from the period summary table of the enterprise's export type, on a temporary local SQLite
    /// database set up as FeatureSwitchTests does.
    /// </summary>
    [Collection("LocalDatabase")]
    public class DeclarationDataTests : IDisposable
    {
        private readonly LocalDatabase local;
        /// <summary>
        /// The export type in force before the test, put back in Dispose so that a switch made here
        /// does not leak into later tests.
        /// </summary>
        private readonly CommonEnum.EnterpriseExportType exportType;

        public DeclarationDataTests()
        {
            local = new LocalDatabase("dradazo-test");
            // The tests insert into tables that these scripts create, and an insert into a table
            // missing from both would fail.
            local.CreateTables("DradaZo.sql", "BusinessLogic.sql");
            exportType = GlobalSystemParam.TheEnterpriseExportType;
        }

        public void Dispose()
        {
            GlobalSystemParam.TheEnterpriseExportType = exportType;
            local.Dispose();
        }

        /// <summary>
        /// The declaration logic over <paramref name="db"/>. Its constructor also creates the PDF signing helper
        /// (ElraDor DeclareSignaturePDF, holding a WPF viewer control that Mono cannot load), so the object is made
        /// without it and given the data access its constructor would set.
        /// </summary>
        private static DeclarationDataLogic Create(DataOperate db)
        {
            // GetUninitializedObject runs no constructor, so every field holds its default value;
            // only methods that need nothing beyond dataOperate can be called on the result.
            var logic = (DeclarationDataLogic)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DeclarationDataLogic));
            // The private field is found by its name: if it were renamed, GetField would return
            // null and SetValue would throw NullReferenceException.
            typeof(DeclarationDataLogic).GetField("dataOperate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(logic, db);
            return logic;
        }

        /// <summary>
        /// Fills both summary tables with two batches of March 2024 whose numbers differ (30/28
        /// against 9/9), so reading the wrong batch changes every expected total.
        /// </summary>
        private static DataOperate SummaryTables()
        {
            DataOperate db = new DataOperate();
            foreach (string table in new[] { "YHSB_HZW_ZL", "YHSB_HZW_DBTS" })
            {
                db.Insert(table, new Dictionary<string, object> { { "sb_ym", "202403" }, { "sb_pc", "1" }, { "sl_total", "30" }, { "kpsl_total", "28" } });
                db.Insert(table, new Dictionary<string, object> { { "sb_ym", "202403" }, { "sb_pc", "2" }, { "sl_total", "9" }, { "kpsl_total", "9" } });
            }
            // Only the ZL table gets an amount: batch 1 reads 1500.50 and batch 2 reads 9.00, and
            // the DBTS rows get none.
            db.ExecuteSql("update YHSB_HZW_ZL set je_total = case sb_pc when '1' then '1500.50' else '9.00' end");
            return db;
        }

        /// <summary>
        /// Asserts that the item names come in the order amount, quantity, invoiced quantity, then
        /// returns their numbers in that order, so callers compare totals by position.
        /// </summary>
        private static decimal[] Values(List<DataCreate> items)
        {
            Assert.Equal(new[] { "je_total", "sl_total", "kpsl_total" }, items.Select(i => i.Name).ToArray());
            return items.Select(i => i.Num).ToArray();
        }

        [Fact]
        public void TotalsComeFromTheBatchOfTheMonth()
        {
            DeclarationDataLogic logic = Create(SummaryTables());

            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.M32li;
            // M32li reads YHSB_HZW_ZL: batch 1 of 202403 gives je_total 1500.50, sl_total 30 and
            // kpsl_total 28, not batch 2's 9.00, 9 and 9.
            Assert.Equal(new[] { 1500.50m, 30m, 28m }, Values(logic.BuildDataCreates("202403", "1")));

            // the DBTS summary has no amount of its own: the amount item carries the quantity
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.DBTS;
            // Batch 1 of YHSB_HZW_DBTS: sl_total 30 fills both the amount and the quantity items,
            // and kpsl_total 28 fills the last.
            Assert.Equal(new[] { 30m, 30m, 28m }, Values(logic.BuildDataCreates("202403", "1")));

            // a month without a summary row (or a quoted month) declares zeros
            Assert.Equal(new[] { 0m, 0m, 0m }, Values(logic.BuildDataCreates("2024'03", "1")));
        }
    
        [Fact]
        public void CaPasswordIsStoredAsTyped()
        {
            DataOperate db = new DataOperate();
            db.Insert("BusinessApp_CaServerCrypt", new Dictionary<string, object> { { "crypt_ca_pwd", "old" }, { "IsDisable", 0 }, { "IsDefault", 1 } });

            // The apostrophe in the password shows that the value reaches the column unchanged;
            // the call is expected to report 1 for the single row.
            Assert.Equal(1, new IntelligentReportDataCheckLogic().UpdateCaPwd("12'34"));
            Assert.Equal("12'34", db.ExecuteScalar("select crypt_ca_pwd from BusinessApp_CaServerCrypt").ToString());
        }

        [Fact]
        public void QrCodeIsSavedMarkedAtTheKeyRowsPosition()
        {
            DataOperate db = new DataOperate();
            // The key row's value ends in 3, and the expected result puts '#' after the first
            // three characters, so ABCDEF becomes ABC#DEF.
            db.ExecuteSql("insert into keyList (keyMc, keyTypeFlag, keyValue) values ('erCode', '01', 'erCode3')");
            db.ExecuteSql("insert into bgdSysInfo (MsgOut) values ('old')");

            Create(db).UpdSysinfEwmcode("ABCDEF");

            Assert.Equal("ABC#DEF", db.ExecuteScalar("select MsgOut from bgdSysInfo").ToString());
        }

        [Fact]
        public void MonthsDeclareFlagsAreCleared()
        {
            DataOperate db = new DataOperate();
            // sbsj begins with yyyyMM: row 0004 falls in March 2024 and row 0005 in April, and
            // both start flagged 1.
            db.ExecuteSql("insert into sb_hz (ywlcid, sbsj, sbflag) values ('0004', '20240315', '1'), ('0005', '20240420', '1')");

            Create(db).Upd_hz_sbflag("202403");

            Assert.Equal("0", db.ExecuteScalar("select sbflag from sb_hz where ywlcid='0004'").ToString());
            Assert.Equal("1", db.ExecuteScalar("select sbflag from sb_hz where ywlcid='0005'").ToString());
        }

        [Fact]
        public void ContinuityCheckNamesTheMonthsWithoutAReturn()
        {
            DataOperate db = new DataOperate();
            // W010101MASTER lacks month 202302 among the '32' rows, and none of the other codes
            // misses that month in both tables; the check reports exactly one gap, 202302, so
            // these other rows add none.
            db.ExecuteSql("insert into W010101MASTER values ('32','202301'), ('32','202303'), ('29','202302')");
            db.ExecuteSql("insert into EDRCSJSSBMASTER values ('29','202301'), ('29','202302'), ('29','202303')");

            System.Data.DataTable gaps = new IntelligentReportDataCheckLogic().SelectSbContinuousCheck("202303");

            Assert.Equal(1, gaps.Rows.Count);
            Assert.Equal("城镇土地使用税（年）", gaps.Rows[0]["CSMC"]);
            Assert.Equal("1", gaps.Rows[0]["FS"]);
            Assert.Equal("202302", gaps.Rows[0]["JDSM"]);
        }
        [Fact]
        public void PeriodCheckNamesTheFirstMissingMonthOfTheLastThree()
        {
            DataOperate db = new DataOperate();
            // For check month 202305 the last three months are 202302, 202303 and 202304. 202303
            // has no archive row and is the one reported, while 202212 and 202301 lie outside that
            // span.
            db.ExecuteSql("insert into RPDATACUSTOMERARCHIVES values ('202212'), ('202301'), ('202302'), ('202304')");
            var result = new System.Data.DataTable();
            // chk_sb_ym adds its findings to the table passed by ref, so the test gives that table
            // these five columns first.
            foreach (string column in new[] { "tab", "sb_ym", "key", "msg", "menu" }) result.Columns.Add(column);

            new IntelligentReportDataCheckLogic().chk_sb_ym(ref result, "RPDATACUSTOMERARCHIVES", "archive", "menu", "202305");

            Assert.Equal(1, result.Rows.Count);
            Assert.Equal("202303", result.Rows[0]["sb_ym"]);
        }

        [Fact]
        public void PeriodCheckRunsFromDecemberIntoJanuary()
        {
            DataOperate db = new DataOperate();
            // Check month 202402 looks back over 202311, 202312 and 202401, crossing the year; all
            // three months exist, so nothing is reported.
            db.ExecuteSql("insert into RPDATACUSTOMERARCHIVES values ('202311'), ('202312'), ('202401')");
            var result = new System.Data.DataTable();
            foreach (string column in new[] { "tab", "sb_ym", "key", "msg", "menu" }) result.Columns.Add(column);

            new IntelligentReportDataCheckLogic().chk_sb_ym(ref result, "RPDATACUSTOMERARCHIVES", "archive", "menu", "202402");

            Assert.Equal(0, result.Rows.Count);
        }

        [Fact]
        public void DeclaredBatchIsCountedAndItsContractsCancelled()
        {
            DataOperate db = new DataOperate();
            // Batch 1 of 202403 has two rows that differ only in djzt, and the count is 1, so djzt
            // decides which one counts; the batch 2 row is outside the query.
            db.ExecuteSql("insert into tblCJTSSBSH (sb_ym, cpgsbpc, jkzt, djzt) values ('202403','1','1','1'), ('202403','1','1','0'), ('202403','2','1','1')");
            // There is one contract row per batch, both with stzt '1': the cancel must set only
            // batch 1's row to '0' and report 1.
            db.ExecuteSql("insert into tblHTSJWH (sb_ym, cpgsbpc, stzt) values ('202403','1','1'), ('202403','2','1')");
            IntelligentReportDataCheckLogic logic = new IntelligentReportDataCheckLogic();

            Assert.Equal(1, logic.QueryTssbYshListCount("202403", "1"));
            Assert.Equal(1, logic.CancelBgdSbzt("202403", "1"));
            Assert.Equal("0", db.ExecuteScalar("select stzt from tblHTSJWH where cpgsbpc='1'").ToString());
            Assert.Equal("1", db.ExecuteScalar("select stzt from tblHTSJWH where cpgsbpc='2'").ToString());
        }
}
}
