/*
 * Fills both declaration detail tables of a fresh local database and queries the year 2023 through
 * MxDataBackstageLogic. It then checks the result code and, in order, the SEOXULNBH values of the
 * returned rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DradaZo.YearEndSettlement;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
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
        private readonly LocalDatabase local;

        public YearEndDetailQueryTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void RowsInsideTheWindowComeFromBothDetailTables()
        {
            DataOperate db = new DataOperate();
            // Spare28 holds this table's time: B1 (2023-06-01) lies inside the window, while B2
            // (2024-02-01) falls after its end and must be left out.
            db.ExecuteSql("insert into bs_BillDeclareBGDMx (bgdwlzlbh, Spare28, SEOXULNBH) values ('B1','2023-06-01 10:00:00','A'),('B2','2024-02-01 10:00:00','late')");
            db.ExecuteSql("insert into bs_BillDeclareBGDMxWM (bgdwlzlbh, calEndTime, SEOXULNBH) values ('B3','2023-03-01 10:00:00','C')");

            InterfaceResultEntity result = new MxDataBackstageLogic().WuxxInforQueryWM("2023-01-01", "2023-12-31", "");

            Assert.Equal(((int)CommonEnum.InterfaceResultCodeEnum.Success).ToString(), result.Code);
            // C comes before A because the WM row leads, and B2's 'late' is absent.
            Assert.Equal(new[] { "C", "A" }, ((List<WuxxInforQueryResultEntity>)result.Data).Select(r => r.SEOXULNBH).ToArray());
        }
    }
}
