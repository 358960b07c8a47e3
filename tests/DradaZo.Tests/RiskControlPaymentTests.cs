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
    /// The risk-control payment page's overhead entry (034 ModifyOrAddOverheadVM.Submit / InitData): a new
    /// fee is inserted through RiskControlBizLogic.InsertData and edited through UpdateData by its key, on a
    /// temporary local SQLite database. (Reading it back by QueryEntityByColum needs hidden strings.)
    /// </summary>
    [Collection("LocalDatabase")]
    public class RiskControlPaymentTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RiskControlPaymentTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void OverheadIsSavedEditedAndReadBack()
        {
            RiskControlBizLogic logic = new RiskControlBizLogic();
            logic.InsertData(new Dictionary<string, object> { { "zzf_id", "k1" }, { "fylx", "运费" }, { "fynr", "first" }, { "amt", 12.5m } }, "zzf");
            bool updated = logic.UpdateData(new Dictionary<string, object> { { "zzf_id", "k1" }, { "fylx", "运费" }, { "fynr", "second" }, { "amt", 20m } }, "zzf", "zzf_id");

            var rows = new DataOperate().QueryTable("select fynr, amt from zzf where zzf_id = 'k1'").Tables[0].Rows;

            Assert.True(updated);
            Assert.Equal(1, rows.Count);
            Assert.Equal("second", rows[0]["fynr"]);
            Assert.Equal(20m, Convert.ToDecimal(rows[0]["amt"]));
        }
    }
}
