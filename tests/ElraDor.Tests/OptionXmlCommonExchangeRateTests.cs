using System.IO;
using ElraDor.Model;
using ETRIMP_Common;
using Xunit;
using static ETRIMP_Common.CommonEnum;

namespace ElraDor.Tests
{
    // The option files live in the application directory, so the tests run one after another.
    [Collection("option files")]
    public class OptionXmlCommonExchangeRateTests
    {
        [Fact]
        public void ExchangeRate_IsCreatedAsCbc_AndTheChoiceIsReadBack()
        {
            File.Delete(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
            var option = new OptionXmlCommon();

            option.CreatExchangeRate();
            GlobalSystemParam.CurrentExchangeRateType = ExchangeRateType.DEF;
            option.GetExchangeRate();
            Assert.Equal(ExchangeRateType.CBC, GlobalSystemParam.CurrentExchangeRateType);

            option.SetExchangeRate("CBC2");
            option.GetExchangeRate();
            Assert.Equal(ExchangeRateType.CBC2, GlobalSystemParam.CurrentExchangeRateType);

            // An unknown choice leaves the saved one as it was.
            option.SetExchangeRate("USD");
            option.GetExchangeRate();
            Assert.Equal(ExchangeRateType.CBC2, GlobalSystemParam.CurrentExchangeRateType);
        }
    }
}
