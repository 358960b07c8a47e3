using Entities.WM.WZFEntities;
using Xunit;

namespace Entities.Tests
{
    public class ColumnNameTests
    {
        [Fact]
        public void RenamedRowReportsItsKeyColumnUnderTheColumnName()
        {
            // khxx_info's key is found by [Property("Key")] and now carries the column name the SQL uses.
            var row = new khxx_info { khxx_ID = "K-9", nsrdj_no = "3301" };

            Assert.Equal("khxx_ID", row.GetPrimaryKeyName());
            Assert.Equal("K-9", row.GetPrimaryKeyValue());
        }

        [Fact]
        public void PlatformUncollectedRowHasAKey()
        {
            var row = new Entities.PlatFormEntities.SC.bnsh2_info { bnsh_ID = "B-1", sb_ym = "202601" };

            Assert.Equal("bnsh_ID", row.GetPrimaryKeyName());
            Assert.Equal("B-1", row.GetPrimaryKeyValue());
        }
    }
}
