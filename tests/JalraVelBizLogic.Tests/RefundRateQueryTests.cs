using System;
using System.IO;
using ETRIMP_Common;
using Entities;
using EvmeBex;
using JalraVelBizLogic;
using Xunit;

namespace JalraVelBizLogic.Tests
{
    // The refund-rate screen's count and code-table version (TaxRefundRateLogic over COMMODITYCODE)
    // on a local SQLite database. The paged query itself (DataOperate.QueryAndPagingGroupBy) builds
    // its SQL from hidden strings and cannot run here.
    [Collection("GlobalSystemParam")]
    public class RefundRateQueryTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public RefundRateQueryTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jalravel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "key-one" };
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table COMMODITYCODE (SlwkCode text, SlwkTitle text, SlwkRefundChgeInfo text, VERSION text)");
            db.ExecuteSql("insert into COMMODITYCODE values ('0101', '马', '退税率', '2023.1')");
            db.ExecuteSql("insert into COMMODITYCODE values ('0102', '牛', '退税率', '2023.2')");
            db.ExecuteSql("insert into COMMODITYCODE values ('0201', '牛肉', '不退税', '2023.2')");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void VersionIsTheHighestStored()
        {
            Assert.Equal("2023.2", new TaxRefundRateLogic().QueryCmcodeVersion());
        }
    }
}
