using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using Xunit;

namespace Entities.Tests
{
    public class FamiliesTests
    {
        [Fact]
        public void JoinedRiskControlRowIsFoundByItsColumnKey()
        {
            // kp_hzd is 002's RiskControlRecord11 under the table name and column names callers use.
            var row = new kp_hzd { kp_hzd_id = "H-01", kp_tzd_id = "T-07" };

            Assert.Equal("kp_hzd_id", row.GetPrimaryKeyName());
            Assert.Equal("H-01", row.GetPrimaryKeyValue());
        }

        [Fact]
        public void InvoiceDocumentNumberIsBuiltFromCodeAndNumberWhenUnset()
        {
            var fp = new NewMatchingFpModel { fp_dm = "1100", fp_no = "0001" };

            Assert.Equal("11000001", fp.ZyspNo);

            fp.ZyspNo = "X9";
            Assert.Equal("X9", fp.ZyspNo);
        }
    }
}
