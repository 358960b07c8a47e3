/*
 * Uses the same SetProperty wiring as the amount checks, with a row type holding only the fields
 * under test. Run returns the messages that one check produced. The prefix check needs no
 * database. The reported-record check reads jlb_feet_confirm, so that test builds the local
 * database first.
 */
using System.Collections.ObjectModel;
using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // Record-filing (录转备案) field checks of CheckBizLogic: the certificate number's prefix and the
    // declaration number of a filing that already has a reported record.
    [Collection("LocalDatabase")]
    public class FilingFieldCheckTests
    {
        public class Jlba
        {
            public string jlba_sb_hgdjc_no { get; set; }
            public string jlba_sb_sb_ym { get; set; }
        }

        private static ObservableCollection<string> Run(Jlba row, System.Action<CheckBizLogic> check)
        {
            ObservableCollection<string> messages = new ObservableCollection<string>();
            CheckBizLogic logic = new CheckBizLogic();
            logic.SetProperty(row, new ObservableCollection<string>(), messages, new object(), "jlb_feet_confirm", "id", "1", "jlb_feet_confirm", null);
            check(logic);
            return messages;
        }

        [Fact]
        public void CertificateNumberMustStartWithItsPrefix()
        {
            // A number starting with 使 passes, and one starting with X gets the prefix message. An
            // empty number gets the empty-or-duplicate message instead of the prefix message.
            Assert.Empty(Run(new Jlba { jlba_sb_hgdjc_no = "使0001" }, c => c.jlba_sb_hgdjc_no_fv()));
            Assert.Equal(new[] { "单据头前缀与所在表不匹配" }, Run(new Jlba { jlba_sb_hgdjc_no = "X0001" }, c => c.jlba_sb_hgdjc_no_fv()));
            Assert.Equal(new[] { "合格证号不能为空或数据库不存在相同的数据" }, Run(new Jlba { jlba_sb_hgdjc_no = "" }, c => c.jlba_sb_hgdjc_no_fv()));
        }

        [Fact]
        public void AFilingWithAReportedRecordIsRefused()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                // With only an unreported row (sb_flag 0) present, the check passes. Once a row
                // with sb_flag 1 exists, the check refuses, even though that row's sb_ym differs
                // from the checked one.
                local.Db.ExecuteSql("insert into jlb_feet_confirm (id, sb_ym, sb_flag) values ('1', '202401', '0')");
                Assert.Empty(Run(new Jlba { jlba_sb_sb_ym = "202402" }, c => c.jlba_sb_sb_ym_fv()));

                local.Db.ExecuteSql("insert into jlb_feet_confirm (id, sb_ym, sb_flag) values ('2', '202312', '1')");
                Assert.Equal(new[] { "【录转备案】已经存在已上报记录" }, Run(new Jlba { jlba_sb_sb_ym = "202402" }, c => c.jlba_sb_sb_ym_fv()));
            }
        }
    }
}
