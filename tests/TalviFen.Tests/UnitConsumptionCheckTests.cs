using System.Collections.Generic;
using TalviFen;
using Xunit;

namespace TalviFen.Tests
{
    // The customs unit-consumption number (hgdjc_no) check an imported or entered jlsb_info row goes
    // through (AddUpdJLSBViewModel: "已有相同海关单据"): another row of the same month with the number counts.
    [Collection("LocalDatabase")]
    public class UnitConsumptionCheckTests
    {
        private static void AddRow(LocalDatabase local, string id, string sbYm, string hgdjcNo)
        {
            local.Db.Insert("jlsb_info", new Dictionary<string, object>
            {
                { "jlsb_ID", id }, { "sb_ym", sbYm }, { "sb_no", "1" }, { "hgdjc_no", hgdjcNo }, { "year", "2023" }
            });
        }

        [Fact]
        public void SameNumberInTheMonthOnAnotherRowIsFound()
        {
            using (LocalDatabase local = new LocalDatabase())
            {
                local.Db.ExecuteSql("create table jlsb_info (jlsb_ID text primary key, sb_ym text, sb_no text, hgdjc_no text, year text)");
                AddRow(local, "1", "202303", "C2023001");
                AddRow(local, "2", "202304", "C2023002");
                BizLogic logic = new BizLogic();

                Assert.Equal(1, logic.Check_jlsb_hgdjcno("jlsb_info", "C2023001", "202303", "jlsb_ID", "new-row"));
                Assert.Equal(0, logic.Check_jlsb_hgdjcno("jlsb_info", "C2023001", "202303", "jlsb_ID", "1"));
                Assert.Equal(0, logic.Check_jlsb_hgdjcno("jlsb_info", "C2023002", "202303", "jlsb_ID", "new-row"));
                Assert.Equal(0, logic.Check_jlsb_hgdjcno("jlsb_info", "O'Brien", "202303", "jlsb_ID", "new-row"));
            }
        }
    }
}
