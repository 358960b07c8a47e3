/*
 * Covers two steps of the trial calculation on a fresh local database. SelectHlCodeData loads the
 * rates of the month a date falls in, and GetHlFromHlCode and GetAmt then look a currency up in
 * that loaded collection. QueryAccountBook counts the ledger rows that have one column value. Each
 * test builds and disposes its own database in a using block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Entities.ExchangeRateEntities;
using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The trial calculation's amount step (AdjustTwoViewModel): the month's rates read from data_HL_code,
    // then amounts converted by currency (rates per 100 US dollars; US dollar itself is 100).
    [Collection("LocalDatabase")]
    public class TrialCalculationTests
    {
        [Fact]
        public void MonthRatesAreReadAndAmountsConverted()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                // The first month gets two rates and the next month gets one euro rate, so loading
                // by a day in the first month must return exactly two.
                local.Db.Insert("data_HL_code", new Dictionary<string, object> { { "hlcode_ID", "1" }, { "hlmc", "欧元" }, { "year_month", "202303" }, { "hl", 110 } });
                local.Db.Insert("data_HL_code", new Dictionary<string, object> { { "hlcode_ID", "2" }, { "hlmc", "人民币" }, { "year_month", "202303" }, { "hl", 700 } });
                local.Db.Insert("data_HL_code", new Dictionary<string, object> { { "hlcode_ID", "3" }, { "hlmc", "欧元" }, { "year_month", "202304" }, { "hl", 120 } });
                BizLogic logic = new BizLogic();

                ObservableCollection<HlCodeEntity> rates = new ObservableCollection<HlCodeEntity>(logic.SelectHlCodeData<HlCodeEntity>(new DateTime(2023, 3, 15)));

                Assert.Equal(2, rates.Count);
                // The US dollar needs no row and returns 100. A currency with no loaded row
                // returns 0.
                Assert.Equal(110m, logic.GetHlFromHlCode("2023-03-15", "欧元", rates));
                Assert.Equal(100m, logic.GetHlFromHlCode("2023-03-15", "美元", rates));
                Assert.Equal(0m, logic.GetHlFromHlCode("2023-03-15", "日元", rates));
                // Worked values: 1000 × 110 / 700 = 157.142…, which rounds to 157.14 for the 人民币金额
                // result, and 1000 × 110 / 100 = 1100 for 美元金额. A date in a month that was not
                // loaded finds no rate and gives 0.
                Assert.Equal(157.14m, logic.GetAmt("2023-03-15", "欧元", rates, "人民币金额", 1000m));
                Assert.Equal(1100m, logic.GetAmt("2023-03-15", "欧元", rates, "美元金额", 1000m));
                Assert.Equal(0m, logic.GetAmt("2023-04-15", "欧元", rates, "人民币金额", 1000m));
            }
        }

        // The trial calculation's gate (016 PIMVerificationViewModel.CommandMethods TryCalculateMethod): the chosen month's ledger
        // rows (jltz_info, shipped in Verification.sql) block it.
        [Fact]
        public void TheGateCountsTheMonthsLedgerRows()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                local.Db.Insert("jltz_info", new Dictionary<string, object> { { "VerificationId", "1" }, { "sb_ym", "202303" } });

                // The first argument is a column name and the second its value. The boolean and
                // the three empty strings are not varied here.
                Assert.Equal(1, new BizLogic().QueryAccountBook("SB_YM", "202303", true, "", "", ""));
                Assert.Equal(0, new BizLogic().QueryAccountBook("SB_YM", "202304", true, "", "", ""));
            }
        }
    }
}
