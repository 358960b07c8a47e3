using System;
using ETRIMP_Common;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The declaration download (DeclarationProgressBizLogic.DownLoad_YSB, outside the single window): a service answer
    /// whose head code is not "000" is raised as the caller's error with the service's own message, and no feedback
    /// path is set. The service is the platform's stand-in, which refuses.
    /// </summary>
    [Collection("local database")]
    public class DeclarationDownloadTests
    {
        [Fact]
        public void ARefusedDownloadRaisesTheServicesMessage()
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.报关;
            SysInformation.ycFKPath = null;

            Exception refused = Assert.ThrowsAny<Exception>(() =>
                new DeclarationProgressBizLogic().DownLoad_YSB("guid-1", "reply.xml", CommonEnum.YcsbYwlxEnum._1.ToString(), "1"));

            Assert.Contains("stand-in", refused.Message);
            Assert.Null(SysInformation.ycFKPath);
        }
    }
}
