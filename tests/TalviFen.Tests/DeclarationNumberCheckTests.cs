using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The declaration form's same-number check (016 AddUpdJLSBViewModel.CheckAllValue ->
    // BizLogic.Check_jlsb_hgdjcno on jlsb_info, keyed by jlsb_ID) runs as a valid count instead of failing every save.
    [Collection("LocalDatabase")]
    public class DeclarationNumberCheckTests
    {
        [Fact]
        public void DeclarationNumberCheckCounts()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                local.Db.ExecuteSql("insert into jlsb_info (jlsb_ID, sb_ym, hgdjc_no) values ('1', '202401', '3000001')");
                BizLogic biz = new BizLogic();

                Assert.Equal(0, biz.Check_jlsb_hgdjcno("jlsb_info", "3000001", "202401", "jlsb_ID", "2"));
                Assert.Equal(1, biz.Check_jlsb_hgdjcno("jlsb_info", "3000001", "202401", "jlsb_ID", "1"));
            }
        }
    }
}
