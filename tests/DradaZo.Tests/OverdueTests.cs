/*
 * Inserts tb_wuxx rows straight into a fresh local database and checks two OverDueLogic queries
 * over them. One lists the months still to review, and the other looks up a record by its month,
 * batch and numbers.
 */
using System;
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
    /// The overdue screen's month list (OverdueViewModel -> OverDueLogic.GetFphtsjGroupBySbym): one entry per month of
    /// active records still to review (status 0 new or 3 returned), on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class OverdueTests : IDisposable
    {
        private readonly LocalDatabase local;

        public OverdueTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void MonthsListOnlyActiveRecordsToReview()
        {
            DataOperate db = new DataOperate();
            // Rows 1 and 2 share 202401, which comes out once, and row 3 adds 202402; row 4 has
            // status 1 and row 5 has isactive 0, so neither of their months appears.
            db.ExecuteSql("insert into tb_wuxx (id, sb_ym, isactive, status) values (1,'202401',1,0),(2,'202401',1,3),(3,'202402',1,3),(4,'202403',1,1),(5,'202404',0,0)");

            // Sorted before comparing, so the test does not rely on the order in which the query
            // returns months.
            Assert.Equal(new[] { "202401", "202402" }, new OverDueLogic().GetFphtsjGroupBySbym().Select(e => e.sb_ym).OrderBy(m => m).ToArray());
        }

        [Fact]
        public void AddDialogFindsTheRecordWithTheSameNumbers()
        {
            new DataOperate().ExecuteSql("insert into tb_wuxx (id, sb_ym, sb_pc, isactive, wxbz, ldlp_no, bgd_no) values (7,'202401','01',1,0,'FY-001','BG-001')");

            Assert.Equal(7, new OverDueLogic().Get_Wuxx_pz("202401", "01", "FY-001", "BG-001", null, null, null, "id", "7"));
        }
    }
}
