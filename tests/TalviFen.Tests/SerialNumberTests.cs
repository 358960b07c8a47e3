/*
 * Calculation_sbno returns the next serial number. Trailing digits go up by one and keep their
 * width, so 0009 gives 0010. A letter prefix stays as it is, so A09 gives A10.
 */
using TalviFen;
using Xunit;

namespace TalviFen.Tests
{
    // The next customs document serial number after a generated one (BizLogic.Calculation_sbno).
    [Collection("LocalDatabase")]
    public class SerialNumberTests
    {
        [Fact]
        public void DigitsCountUpKeepingTheirWidth()
        {
            BizLogic logic = new BizLogic();

            Assert.Equal("0010", logic.Calculation_sbno("0009"));
            Assert.Equal("124", logic.Calculation_sbno("123"));
        }

        [Fact]
        public void LetterPrefixIsKeptWhileTheRestCountsUp()
        {
            BizLogic logic = new BizLogic();

            Assert.Equal("A10", logic.Calculation_sbno("A09"));
            // With no digits at all, a lone letter moves to the next letter: A gives B.
            Assert.Equal("B", logic.Calculation_sbno("A"));
        }
    }
}
