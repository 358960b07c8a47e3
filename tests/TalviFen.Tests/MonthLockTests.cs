using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The month lock the planning allocation screen asks before add/modify (BizLogic.checkSbInfoCount on jlba_info):
    // rows of the month count, "checked only" counts the checked ones, other months do not count.
    [Collection("LocalDatabase")]
    public class MonthLockTests
    {
        [Fact]
        public void CountsRowsOfTheMonthAndCheckedOnes()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                local.Db.ExecuteSql("insert into jlba_info (id, sb_ym, Check_State, check_pc, hgdjc_no) values ('1', '202401', '1', 'A', 'H1')");
                local.Db.ExecuteSql("insert into jlba_info (id, sb_ym, Check_State, check_pc, hgdjc_no) values ('2', '202401', '0', 'B', 'H2')");
                local.Db.ExecuteSql("insert into jlba_info (id, sb_ym, Check_State, check_pc, hgdjc_no) values ('3', '202402', '1', 'A', 'H3')");
                BizLogic biz = new BizLogic();

                Assert.Equal(2, biz.checkSbInfoCount("jlba_info", "202401", false));
                Assert.Equal(1, biz.checkSbInfoCount("jlba_info", "202401", true));
                Assert.Equal(0, biz.checkSbInfoCount("jlba_info", "202403", false));
                Assert.Equal(1, biz.checkSbInfoCount("jlba_info", "202401", false, "B"));
                Assert.True(biz.IsExitHgdlc_no("jlba_info", "H2"));
                Assert.False(biz.IsExitHgdlc_no("jlba_info", "H9"));
            }
        }
    }
}
