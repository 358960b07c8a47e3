using System.Linq;
using JalraVelBizLogic;
using Xunit;

namespace JalraVelBizLogic.Tests
{
    // The refund-rate screen's grid and export columns: the view model reads the EntityAttribute.xml that 040
    // ships beside the program through GetEntityProperty, takes the columns stored under "SETTING" and keeps
    // the group D_SLWK2.
    [Collection("GlobalSystemParam")]
    public class GridColumnsTests
    {
        [Fact]
        public void TheShippedFileGivesTheRateGridItsColumns()
        {
            TaxRefundRateLogic logic = new TaxRefundRateLogic();
            var columns = logic.GetEntityColums(logic.GetEntityProperty(), "SETTING");
            var grid = columns.Values.Where(c => c["COL_GROUP"] == "D_SLWK2").ToDictionary(c => c["COL_NAME"], c => c["COL_TITLE"]);
            Assert.Equal("商品编码", grid["cmcode"]);
            Assert.Equal("退税率", grid["cmtsl"]);
        }
    }
}
