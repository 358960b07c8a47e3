/*
 * Runs CheckGlobleParam on a wrong token and on missing arguments.
 */
using ETRIMP_Common;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>The start-token check of the programs started from the platform (SysLogic.CheckGlobleParam).</summary>
    public class StartTokenTests
    {
        [Fact]
        public void WrongTokenIsRefusedButTheStartValuesAreKept()
        {
            // A single semicolon-separated argument. Its second field, C001, is expected in
            // SysInfoCpcode even though the token is refused.
            bool accepted = new SysLogic().CheckGlobleParam(new[] { "not-the-start-token;C001;440300;T001;S001;P" });

            Assert.False(accepted);
            Assert.Equal("C001", GlobalSystemParam.SysInfoCpcode);
        }

        [Fact]
        public void MissingArgumentsAreRefused()
        {
            // Both null and an empty array are refused.
            Assert.False(new SysLogic().CheckGlobleParam(null));
            Assert.False(new SysLogic().CheckGlobleParam(new string[0]));
        }
    }
}
