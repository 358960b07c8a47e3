using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DradaZo.YearEndSettlement;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// Year-end settlement detail query (YearEndSettleMiddleLogic.WuxxInforQuery -> MxDataBackstageLogic.WuxxInforQueryWM):
    /// the declaration detail rows of both detail tables inside the time window (foreign-trade rows by calEndTime, first),
    /// on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class YearEndDetailQueryTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public YearEndDetailQueryTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "dradazo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "dradazo-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RowsInsideTheWindowComeFromBothDetailTables()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table bs_BillDeclareBGDMx (bgdwlzlbh text, Spare28 text, SEOXULNBH text)");
            db.ExecuteSql("create table bs_BillDeclareBGDMxWM (bgdwlzlbh text, calEndTime text, SEOXULNBH text)");
            db.ExecuteSql("insert into bs_BillDeclareBGDMx values ('B1','2023-06-01 10:00:00','A'),('B2','2024-02-01 10:00:00','late')");
            db.ExecuteSql("insert into bs_BillDeclareBGDMxWM values ('B3','2023-03-01 10:00:00','C')");

            InterfaceResultEntity result = new MxDataBackstageLogic().WuxxInforQueryWM("2023-01-01", "2023-12-31", "");

            Assert.Equal(((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString(), result.Code);
            Assert.Equal(new[] { "C", "A" }, ((List<WuxxInforQueryResultEntity>)result.Data).Select(r => r.SEOXULNBH).ToArray());
        }
    }
}
