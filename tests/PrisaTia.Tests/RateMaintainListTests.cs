using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using Entities.ExchangeRateEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace PrisaTia.Tests
{
    // 032's rate maintenance list (RateViewModel.QueryRateMaintainFuntion): with no export date the
    // condition is "1=1" and a line end, and 033 reads the rate table into HlCodeEntity rows, on a
    // temporary local SQLite database reached as the program reaches it (DataConfig.xml).
    public class RateMaintainListTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RateMaintainListTests()
        {
            local = new LocalDatabase("prisatia-test");
            local.CreateTables("ExchangeRateMaintain.sql");
            DataOperate db = local.Db;
            db.Insert("REXRMO_TR_HL_CODE", new Dictionary<string, object> { { "hlcode_ID", "1" }, { "bicode", "USD" }, { "biname", "美元" }, { "sb_ym", "202401" }, { "hl", 7.1m } });
            db.Insert("REXRMO_TR_HL_CODE", new Dictionary<string, object> { { "hlcode_ID", "2" }, { "bicode", "JPY" }, { "biname", "日元" }, { "sb_ym", "202401" }, { "hl", 0.05m } });
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void MaintainListReadsEveryStoredRate()
        {
            var sbWhere = new System.Text.StringBuilder();
            sbWhere.AppendLine("1=1");

            List<HlCodeEntity> rows = new ExchangeRateDataLogic().QueryHlCodeInfo<HlCodeEntity>("hlcode", sbWhere.ToString());

            Assert.Equal(2, rows.Count);
            HlCodeEntity usd = rows.Find(r => r.bicode == "USD");
            Assert.Equal("202401", usd.sb_ym);
            Assert.Equal(7.1m, usd.hl);
            Assert.Equal("日元", rows.Find(r => r.bicode == "JPY").biname);
        }
    }
}
