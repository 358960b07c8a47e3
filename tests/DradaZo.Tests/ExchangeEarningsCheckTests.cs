using System;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The risk-control exchange-earnings dialog's amount check (034 ModifyOrAddExchangeEarningsVM.CheckAllValue): the
    /// amounts already received on the contract, summed by RiskControlBizLogic.GetSumShAmt from t_risk_ljxmttzd on a
    /// temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class ExchangeEarningsCheckTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ExchangeEarningsCheckTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void ContractWithoutReceiptsHasNothingReceivedYet()
        {
            Assert.Equal(0m, new RiskControlBizLogic().GetSumShAmt("ht1", ""));
        }
    }
}
