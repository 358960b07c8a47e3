/*
 * Runs ModifyData three times on a fresh jlsb_info table, then reads all rows back in key order.
 * The columns map gives each editable column its key and SQL type, and the type decides how the
 * value is written: text as given, DATETIME parsed into a date. The selected entities carry only
 * jlsb_ID, because that key is all the update uses to find rows.
 */
using System.Collections.Generic;
using System.Data;
using Entities;
using Entities.SC.PIMVerificationEntities;
using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // Batch modify (BatchModifyViewModel -> BizLogic.ModifyData): the chosen column of the selected rows only
    // is set, in the table named after the entity, keyed by its primary key; a date is saved as yyyy-MM-dd (read back as the date),
    // an empty date as NULL.
    [Collection("LocalDatabase")]
    public class BatchModifyTests
    {
        [Fact]
        public void SelectedRowsAreModified()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                // All three rows start with the same sb_no pattern and date, so any row the update
                // misses still shows its seeded value.
                local.Db.ExecuteSql("insert into jlsb_info (jlsb_ID, sb_no, hxst_date) values ('1', 'A', '2020-01-01')");
                local.Db.ExecuteSql("insert into jlsb_info (jlsb_ID, sb_no, hxst_date) values ('2', 'B', '2020-01-01')");
                local.Db.ExecuteSql("insert into jlsb_info (jlsb_ID, sb_no, hxst_date) values ('3', 'C', '2020-01-01')");
                Dictionary<string, Dictionary<string, string>> columns = new Dictionary<string, Dictionary<string, string>>
                {
                    { "sb_no", new Dictionary<string, string> { { "Key", "sb_no" }, { "Type", "VARCHAR(20)" } } },
                    { "hxst_date", new Dictionary<string, string> { { "Key", "hxst_date" }, { "Type", "DATETIME" } } }
                };
                // Rows 1 and 3 are selected and row 2 is left out, so row 2 shows what an
                // unselected row keeps.
                List<ParentClass> selected = new List<ParentClass> { new jlsb_info { jlsb_ID = "1" }, new jlsb_info { jlsb_ID = "3" } };
                BizLogic logic = new BizLogic();
                string error;

                // The apostrophe in O'K must reach the column intact. The slash-written date must
                // come back as a DateTime of the same day. A blank value for the date column
                // clears it to NULL, and only on row 2, the single row selected for that call.
                Assert.True(logic.ModifyData(columns, selected, "sb_no", "O'K", out error));
                Assert.True(logic.ModifyData(columns, selected, "hxst_date", "2023/3/5", out error));
                Assert.True(logic.ModifyData(columns, new List<ParentClass> { new jlsb_info { jlsb_ID = "2" } }, "hxst_date", " ", out error));

                DataTable rows = ((DataSet)local.Db.OnceQueryAllData("select jlsb_ID, sb_no, hxst_date from jlsb_info order by jlsb_ID")).Tables[0];
                Assert.Equal("O'K", rows.Rows[0]["sb_no"]);
                Assert.Equal("B", rows.Rows[1]["sb_no"]);
                Assert.Equal("O'K", rows.Rows[2]["sb_no"]);
                Assert.Equal(new System.DateTime(2023, 3, 5), rows.Rows[0]["hxst_date"]);
                Assert.Equal(System.DBNull.Value, rows.Rows[1]["hxst_date"]);
                Assert.Equal(new System.DateTime(2023, 3, 5), rows.Rows[2]["hxst_date"]);
            }
        }
    }
}
