using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The foreign-trade service's agency record dialog (034 AddUpdDBTSViewModel: constructor reads the
    /// columns of wtdb_info, Submit inserts a new record by its key, or updates it by wtdb_ID) through
    /// WZFBizLogic, on a temporary local SQLite database. (Reading a record back for editing goes through
    /// QueryEntityByColum, whose SELECT text is hidden.)
    /// </summary>
    [Collection("LocalDatabase")]
    public class AgencyRecordSaveTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("dradazo-test");

        public AgencyRecordSaveTests()
        {
            local.CreateTables("IntegrationPlat.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void AgencyRecordIsAddedThenModifiedByItsKey()
        {
            WZFBizLogic logic = new WZFBizLogic();
            List<string> columns = logic.GetTableColNames("wtdb_info");
            logic.InsertData(new Dictionary<string, object> { { "wtdb_ID", "k1" }, { "sb_ym", "202401" }, { "lc_type", "1" }, { "wt_nsrdj_no", "91A" } }, "wtdb_info");
            bool updated = logic.UpdateData(new Dictionary<string, object> { { "wtdb_ID", "k1" }, { "sb_ym", "202402" }, { "lc_type", "2" }, { "wt_nsrdj_no", "91A" } }, "wtdb_info", "wtdb_ID");

            var rows = new DataOperate().QueryTable("select sb_ym, lc_type from wtdb_info where wtdb_ID = 'k1'").Tables[0].Rows;

            Assert.Contains("wt_nsrdj_no", columns);
            Assert.True(updated);
            Assert.Equal(1, rows.Count);
            Assert.Equal("202402", rows[0]["sb_ym"]);
            Assert.Equal("2", rows[0]["lc_type"]);
        }
    }
}
