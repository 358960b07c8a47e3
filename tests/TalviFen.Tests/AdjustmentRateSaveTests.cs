/*
 * Saves two month rates in one batch and reads them back for a day in the first month.
 * ImportToDemandProject only returns a statement, and UserDefineExecute runs the whole list and
 * reports success. SelectHlCodeData returns only the rates of the month its date falls in, so the
 * second month's rate is not loaded.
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
    // The adjustment's rate save (AdjustCollectBgdDataViemModel.InsertHLData: one statement per checked month rate,
    // run together) and the trial step that reads the month's rates back (AdjustTwoViewModel).
    [Collection("LocalDatabase")]
    public class AdjustmentRateSaveTests
    {
        [Fact]
        public void SavedMonthRatesAreFoundByTheTrialStep()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                BizLogic logic = new BizLogic();

                bool saved = logic.UserDefineExecute(new List<string>
                {
                    logic.ImportToDemandProject("EUR", "欧元", "202305", 112.5m),
                    logic.ImportToDemandProject("JPY", "日元", "202306", 5m),
                });
                // Loading by a day in the first month returns just the euro row. GetHlFromHlCode
                // therefore finds 112.5 for the euro and 0 for the currency whose rate belongs to
                // the other month.
                ObservableCollection<HlCodeEntity> rates = new ObservableCollection<HlCodeEntity>(logic.SelectHlCodeData<HlCodeEntity>(new DateTime(2023, 5, 20)));

                Assert.True(saved);
                Assert.Single(rates);
                Assert.Equal(112.5m, logic.GetHlFromHlCode("2023-05-20", "欧元", rates));
                Assert.Equal(0m, logic.GetHlFromHlCode("2023-05-20", "日元", rates));
            }
        }
    }
}
