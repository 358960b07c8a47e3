using System;
using ETRIMP.Tests;
using JalraVelBizLogic;
using Xunit;

namespace JalraVelBizLogic.Tests
{
    // The refund-rate screen's count and code-table version (TaxRefundRateLogic over COMMODITYCODE)
    // on a local SQLite database holding the shipped TaxRefundRate.sql's table. The paged query itself
    // (DataOperate.QueryAndPagingGroupBy) builds its SQL from hidden strings and cannot run here.
    [Collection("GlobalSystemParam")]
    public class RefundRateQueryTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("key-one");

        public RefundRateQueryTests()
        {
            local.CreateTables("TaxRefundRate.sql");
            local.Db.ExecuteSql("insert into COMMODITYCODE (SlwkCode, SlwkTitle, SlwkRefundChgeInfo, VERSION) values ('0101', '马', '退税率', '2023.1'), ('0102', '牛', '退税率', '2023.2'), ('0201', '牛肉', '不退税', '2023.2')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void VersionIsTheHighestStored()
        {
            Assert.Equal("2023.2", new TaxRefundRateLogic().QueryCmcodeVersion());
        }
    }
}
