using System;
using DradaZo.YearEndSettlement;
using Entities;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Year-end settlement: the page's last check step (YearEndSettlementViewModel.CountAndRefundChecks, CheckIsWrittenOff)
    /// asks the year-end logic whether last year's history has been written off, with the first four
    /// characters of the period's start date (IsHXBySbym(year)). The step itself cannot run here: it
    /// counts findings on IntegrationPlatViewModel, whose WPF fields Mono cannot load, so the test
    /// asks the logic as the step does, over a small local database.
    /// </summary>
    [Collection("platform files")]
    public class YearEndSettlementTests : IDisposable
    {
        private readonly LocalDatabase local;

        public YearEndSettlementTests()
        {
            local = new LocalDatabase("jt034-yearend");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Written_off_check_of_last_year_answers_not_yet_over_the_local_tables()
        {
            local.CreateTables("IntegrationPlat.sql");
            string year = new DateTime(DateTime.Now.Year - 1, 1, 1).ToString("yyyy-MM-dd").Substring(0, 4);

            InterfaceResultEntity result = new YearEndSettleMiddleLogic().IsHXBySbym(year);

            Assert.Equal("1", result.code);
            Assert.Equal("未进行历史核销连连对", result.body);
        }
    }
}
