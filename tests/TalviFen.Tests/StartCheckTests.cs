/*
 * BizLogic.CheckGlobleParam takes the program arguments and reads a semicolon-joined string from
 * the first one. It accepts the string only when the first field equals
 * GlobalSystemParam.CheckMark. On success it copies fields into static GlobalSystemParam values;
 * here the third field goes into TheAreaCode.
 */
using ETRIMP_Common;
using TalviFen;
using Xunit;

namespace TalviFen.Tests
{
    // The start check 016 runs first (BizLogic.CheckGlobleParam).
    [Collection("LocalDatabase")]
    public class StartCheckTests
    {
        private static string StartString(string mark)
        {
            return string.Join(";", new[] { mark, "C001", "SZ01", "91320000TEST", "91320000CREDIT", "P1" });
        }

        [Fact]
        public void WellFormedStartStringIsAcceptedAndMadeGlobal()
        {
            Assert.True(new BizLogic().CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("SZ01", GlobalSystemParam.TheAreaCode);
        }

        [Fact]
        public void WrongMarkOrEmptyArgumentsAreRefused()
        {
            Assert.False(new BizLogic().CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(new BizLogic().CheckGlobleParam(new string[0]));
            // Neither the empty array nor null throws; both return false.
            Assert.False(new BizLogic().CheckGlobleParam(null));
        }
    }
}
