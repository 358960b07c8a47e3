/*
 * Builds its own sb_tab with the columns Upd_sbWithhx touches, seeds two returns, and passes in a
 * table of verified figures for the same SB_NO values. For S1, the verified KCZSLHX of 12 differs
 * from KCZSL 10, so it is written with KCZSLHXFlag 1. BBJE 4 is written with its flag left at 0,
 * and BQYBFE becomes 7. S2's verified KCZSLHX equals its KCZSL, so its KCZSLHX stays empty.
 */
using System.Data;
using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The verification write-back (BizLogic.Upd_sbWithhx): a return whose verified figures differ from its own gets
    // them with the difference flags set; a return that agrees is left as it is and not counted.
    [Collection("LocalDatabase")]
    public class VerificationUpdateTests
    {
        [Fact]
        public void OnlyReturnsThatDifferAreWrittenAndFlagged()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                // The table is created by hand rather than from a script, so only these columns
                // exist.
                local.Db.ExecuteSql("create table sb_tab (SB_NO text, SB_YM text, KCZSL text, KCZSLHX text, KCZSLHXFlag text, BBJE text, BBJEFlag text, QNKCE text, BQYBFE text, DQJEJS text, DNQNJKCE text, DNJKCE text)");
                local.Db.ExecuteSql("insert into sb_tab values ('S1', '202401', '10', '', '0', '', '0', '1', '', '7', '', '7')");
                local.Db.ExecuteSql("insert into sb_tab values ('S2', '202401', '5', '', '0', '', '0', '1', '', '3', '', '3')");

                DataTable dt = new DataTable();
                foreach (string c in new[] { "SB_NO", "SB_YM", "KCZSL", "KCZSLHX", "DNJKCE", "DQJEJS", "BBJE" })
                    dt.Columns.Add(c);
                dt.Rows.Add("S1", "202401", "10", "12", "7", "7", "4");
                dt.Rows.Add("S2", "202401", "5", "5", "3", "3", "9");

                // The second argument is 3, and the table name says where to write. For these two
                // returns the count is 4, which pins the result for this exact input.
                int count = new BizLogic().Upd_sbWithhx(dt, 3, "sb_tab");

                Assert.Equal(4, count);
                DataTable rows = local.Db.ExcuteData("select SB_NO, KCZSLHX, KCZSLHXFlag, BBJE, BBJEFlag, BQYBFE from sb_tab order by SB_NO").Tables[0];
                Assert.Equal("12", rows.Rows[0]["KCZSLHX"].ToString());
                Assert.Equal("1", rows.Rows[0]["KCZSLHXFlag"].ToString());
                Assert.Equal("4", rows.Rows[0]["BBJE"].ToString());
                Assert.Equal("0", rows.Rows[0]["BBJEFlag"].ToString());
                Assert.Equal("7", rows.Rows[0]["BQYBFE"].ToString());
                Assert.Equal("", rows.Rows[1]["KCZSLHX"].ToString());
                Assert.Equal("0", rows.Rows[1]["KCZSLHXFlag"].ToString());
            }
        }
    }
}
