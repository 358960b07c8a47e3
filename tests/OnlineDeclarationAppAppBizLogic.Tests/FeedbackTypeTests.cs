using DDIT.OnlineDeclare;
using OnlineDeclarationAppAppBizLogic;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    // The 单证反馈 sub-type code chosen on the screen -> the e-tax feedback type sent with FK_UP.
    public class FeedbackTypeTests
    {
        [Fact]
        public void CodesMapToFeedbackTypesAndUnknownFallsBackToDefault()
        {
            YZQFeedbackLogic logic = new YZQFeedbackLogic();
            Assert.Equal(ETaxYcsbDzType.POBXDC, logic.GetType("2"));
            Assert.Equal(ETaxYcsbDzType.WZFTSFK, logic.GetType("8"));
            Assert.Equal(ETaxYcsbDzType.PTYHTX, logic.GetType("9"));
            Assert.Equal(ETaxYcsbDzType.PTYHTX, logic.GetType(null));
        }
    }
}
