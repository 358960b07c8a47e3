using System;
using ETRIMP_Common;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The declaration download (DeclarationProgressBizLogic.DownLoad_YSB, outside the single window): a service answer
    /// whose head code is not "000" is raised as the caller's error, and no feedback path is set. The service is the platform's stand-in, which refuses.
    /// </summary>
    [Collection("local database")]
    public class DeclarationDownloadTests
    {
        [Fact]
        public void ARefusedDownloadRaisesAnErrorAndSetsNoFeedbackPath()
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.报关;
            SysInformation.ycFKPath = null;

            Assert.ThrowsAny<Exception>(() =>
                new DeclarationProgressBizLogic().DownLoad_YSB("guid-1", "reply.xml", CommonEnum.YcsbYwlxEnum._1.ToString(), "1"));

            Assert.Null(SysInformation.ycFKPath);
        }
    }
}
