/*
 * Checks that both year-end entry points refuse the years 19 and 1999 with the FailCode result and
 * the same message.
 */
using DradaZo.YearEndSettlement;
using ETRIMP_Common;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>Year-end settlement detail query (MxDataBackstageLogic.JljgQueryCount): the year it is asked for.</summary>
    public class YearEndSettlementTests
    {
        [Theory]
        [InlineData("19")]
        [InlineData("1999")]
        public void QueryRefusesAYearBefore2000OrShort(string year)
        {
            // A two-digit year and a year before 2000 both take the refusal path and return no
            // result object.
            Entities.InterfaceResultEntity result = new MxDataBackstageLogic().JljgQueryCount(year);

            Assert.Equal(((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString(), result.ResultCode);
            Assert.Equal("查询年份不正确", result.ResultMsg);
            Assert.Null(result.ResultObj);
        }
    }
}

namespace DradaZo.Tests
{
    /// <summary>The year-end page's question "already verified for this year?" (YearEndSettleMiddleLogic.IsHXBySbym).</summary>
    public class YearEndMiddleLogicTests
    {
        [Fact]
        public void VerificationQueryPassesTheYearRefusalOn()
        {
            // IsHXBySbym is expected to run the year through the same check and pass its refusal
            // on unchanged.
            Entities.InterfaceResultEntity result = new YearEndSettleMiddleLogic().IsHXBySbym("1999");

            Assert.Equal(((int)CommonEnum.InterfaceResultCodeEnum.FailCode).ToString(), result.ResultCode);
            Assert.Equal("查询年份不正确", result.ResultMsg);
        }
    }
}
