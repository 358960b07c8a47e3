using System.Data;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The adjustment's ledger mark (BizLogic.MarkLedgerAdjusted, which 016 AdjustmentViewModel's UpdateJltzFlag hands
    // the matched declaration numbers): exactly the ledger rows of those numbers get flag '1', a number with a quote
    // included, as it is passed as a parameter.
    [Collection("LocalDatabase")]
    public class LedgerMarkTests
    {
        [Fact]
        public void OnlyTheMatchedDeclarationsAreMarked()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.Db.ExecuteSql("create table jltz_info (bgd_no text, flag text)");
                foreach (string no in new[] { "530120240001", "53012024'0002", "530120240003" })
                    local.Db.ExecuteSql("insert into jltz_info values ('" + no.Replace("'", "''") + "', '0')");

                int marked = new BizLogic().MarkLedgerAdjusted(new[] { "530120240001", "53012024'0002" });

                Assert.Equal(2, marked);
                DataTable rows = local.Db.ExcuteData("select bgd_no, flag from jltz_info order by rowid").Tables[0];
                Assert.Equal("1", rows.Rows[0]["flag"].ToString());
                Assert.Equal("53012024'0002", rows.Rows[1]["bgd_no"].ToString());
                Assert.Equal("1", rows.Rows[1]["flag"].ToString());
                Assert.Equal("0", rows.Rows[2]["flag"].ToString());
            }
        }
    }
}
