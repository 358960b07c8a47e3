/*
 * Checks the start check in DeclarationProgressBizLogic. A six-field ';'-joined string that starts
 * with GlobalSystemParam.CheckMark is accepted and copied into GlobalSystemParam. A wrong mark, an
 * empty array or null returns false.
 */
using ETRIMP_Common;
using OnlineDeclarationAppAppBizLogic;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    // The start check 014 runs first (DeclarationProgressBizLogic.CheckGlobleParam).
    public class StartCheckTests
    {
        private static string StartString(string mark)
        {
            // The mark comes first. The second field is read back as TheAreaCode and the fourth as
            // TaxpayerRegistrationNo.
            return string.Join(";", new[] { mark, "C001", "GZ01", "91330000TEST", "91330000CREDIT", "P1" });
        }

        [Fact]
        public void WellFormedStartStringIsAcceptedAndMadeGlobal()
        {
            Assert.True(new DeclarationProgressBizLogic().CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("GZ01", GlobalSystemParam.TheAreaCode);
            // These values land in static GlobalSystemParam, where later code in the same process
            // reads them.
            Assert.Equal("91330000TEST", GlobalSystemParam.TaxpayerRegistrationNo);
        }

        [Fact]
        public void WrongMarkOrEmptyArgumentsAreRefused()
        {
            Assert.False(new DeclarationProgressBizLogic().CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(new DeclarationProgressBizLogic().CheckGlobleParam(new string[0]));
            // A null argument array is refused with false, not with an exception.
            Assert.False(new DeclarationProgressBizLogic().CheckGlobleParam(null));
        }
    }
}
