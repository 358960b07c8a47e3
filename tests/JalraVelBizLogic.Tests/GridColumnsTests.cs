using System;
using System.IO;
using JalraVelBizLogic;
using Xunit;

namespace JalraVelBizLogic.Tests
{
    // The refund-rate screen's grid and export columns: the view model reads EntityAttribute.xml
    // through GetEntityProperty and takes the columns stored under "SETTING", then keeps its group.
    [Collection("GlobalSystemParam")]
    public class GridColumnsTests : IDisposable
    {
        // The same path expression as the logic's (under Mono the backslash stays in the file name).
        private readonly string file = AppDomain.CurrentDomain.BaseDirectory + @"\EntityAttribute.xml";

        public GridColumnsTests()
        {
            File.WriteAllText(file, "<ROOT><SETTING Version=\"1\">"
                + "<COL EColumns=\"SlwkCode\" COL_GROUP=\"D_SLWK2\" COL_NAME=\"SlwkCode\" COL_TITLE=\"编码\"><ZH>编码</ZH></COL>"
                + "<COL EColumns=\"Other\" COL_GROUP=\"X\" COL_NAME=\"Other\" COL_TITLE=\"其他\"/>"
                + "</SETTING></ROOT>");
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void ColumnsStoredUnderSettingAreFoundWithTheirGroup()
        {
            TaxRefundRateLogic logic = new TaxRefundRateLogic();
            var columns = logic.GetEntityColums(logic.GetEntityProperty(), "SETTING");
            Assert.Equal(2, columns.Count);
            Assert.Equal("D_SLWK2", columns["SlwkCode"]["COL_GROUP"]);
            Assert.Equal("编码", columns["SlwkCode"]["ZH"]);
        }
    }
}
