/*
 * Sets the bound to 5 and stores four rate rows, then calls SummarizeRateRows for month 202403,
 * batch 01. The result is expected to hold four items: two numbers, a table of rows above the
 * bound and a table of rows below it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The foreign-exchange-cost check (汇核验, ball 7 of the self-run check page: ForeignTradeAutotrophyViewModel.QuantityAndExchangeChecks ->
    /// IntelligentReportDataCheckLogic.SummarizeRateRows): the batch's rows above and below the configured bound
    /// (WM_SJCJ_HHCBJC_EL), on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class ForeignExchangeCostCheckTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ForeignExchangeCostCheckTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void RowsAboveAndBelowTheBoundOfTheBatchAreSplit()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into WM_SJGX_CONFIG values ('WM_SJCJ_HHCBJC_EL','5')");
            // By the sixth value, P1 (2) is below 5 and P3 (9) is above. P2 (5) sits on the bound
            // and lands in neither table. P4 belongs to 202402 and is ignored.
            db.ExecuteSql("insert into WM_SJGX_SLGL_SKKP_TJJC_HH values ('202403','01','P1','1.1','B1',2,null),('202403','01','P2','5.0','B2',5,0.5),('202403','01','P3','9.9','B3',9,0.9),('202402','01','P4','7','B4',7,0.7)");

            IList<object> result = new IntelligentReportDataCheckLogic().SummarizeRateRows("202403", "01");

            Assert.Equal(4, result.Count);
            // The two leading numbers are 9 and 2, the values of P3 and P1.
            Assert.Equal(9d, result[0]);
            Assert.Equal(2d, result[1]);
            DataTable above = (DataTable)result[2];
            DataTable below = (DataTable)result[3];
            Assert.Equal(1, above.Rows.Count);
            Assert.Equal("B3", above.Rows[0]["HGBGDHM"].ToString());
            Assert.Equal(1, below.Rows.Count);
            Assert.Equal("P1", below.Rows[0]["pch"].ToString());
            // A month with no rows gives an empty list, not four empty items.
            Assert.Empty(new IntelligentReportDataCheckLogic().SummarizeRateRows("202404", "01"));
        }
    }
}
