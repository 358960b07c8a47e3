using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // Print options (PrintingOptionsVM.LoadSbym -> BizLogic.GetMaxSb_ym): the declaration month offered by default
    // is the latest month of the monthly summary; with no rows it is empty.
    [Collection("LocalDatabase")]
    public class PrintOptionsTests
    {
        [Fact]
        public void DefaultMonthIsTheLatestSummaryMonth()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                BizLogic logic = new BizLogic();
                Assert.Equal("", logic.GetMaxSb_ym());

                local.Db.ExecuteSql("insert into ys_tj_im_ckbgd_js_mx_hz_jk (sb_ym) values ('202311')");
                local.Db.ExecuteSql("insert into ys_tj_im_ckbgd_js_mx_hz_jk (sb_ym) values ('202402')");
                local.Db.ExecuteSql("insert into ys_tj_im_ckbgd_js_mx_hz_jk (sb_ym) values ('202312')");
                Assert.Equal("202402", logic.GetMaxSb_ym());
            }
        }
    }
}
