/*
 * Checks the start check in GlobalSettingLogic. A ';'-joined argument string whose first field
 * matches GlobalSystemParam.CheckMark is accepted, and its fields are copied into
 * GlobalSystemParam. A wrong mark, an empty array or null is refused.
 */
using ETRIMP_Common;
using JalraVelBizLogic;
using Xunit;

namespace JalraVelBizLogic.Tests
{
    // The start check 039 runs first (GlobalSettingLogic.CheckGlobleParam).
    [Collection("GlobalSystemParam")]
    public class StartCheckTests
    {
        private static string StartString(string mark)
        {
            // Twenty fields in a fixed order, with the mark first. The fourth field is the one the
            // first test reads back as TaxpayerRegistrationNo.
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        [Fact]
        public void WellFormedStartStringIsAcceptedAndMadeGlobal()
        {
            // Acceptance also writes into the static GlobalSystemParam. The Collection attribute
            // keeps this class from running alongside other classes that share that state.
            Assert.True(new GlobalSettingLogic().CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("91330000TEST", GlobalSystemParam.TaxpayerRegistrationNo);
        }

        [Fact]
        public void WrongMarkMissingOrEmptyArgumentsAreRefused()
        {
            // Refusal is a false return, not an exception, for a bad mark, for no arguments, and
            // for a null array.
            Assert.False(new GlobalSettingLogic().CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(new GlobalSettingLogic().CheckGlobleParam(new string[0]));
            Assert.False(new GlobalSettingLogic().CheckGlobleParam(null));
        }
    }
}
