using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DetailEntities.WM;
using EvmeBex;
using TorvoNix;
using Xunit;

namespace TorvoNix.Tests
{
    /// <summary>
    /// A detail row of the detail-collection program (lsjh_info, 落实减免税) added, changed and
    /// deleted the way its screens do: the add/modify dialog's Submit (InsertData / UpdateData on the
    /// key column) and the delete command's batch of delete statements.
    /// </summary>
    public class DetailRowTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixDetail_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public DetailRowTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            // The table has the columns of the program's entity.
            string columns = string.Join(", ", typeof(lsjh_info).GetProperties()
                .Where(p => p.CanWrite && (p.PropertyType == typeof(string) || p.PropertyType == typeof(decimal)))
                .Select(p => p.Name + (p.PropertyType == typeof(decimal) ? " decimal(18,2)" : " varchar(100)") + (p.Name == "lsjh_ID" ? " primary key" : "")));
            Assert.Equal(1, biz.ExcuteSql(new List<string> { "create table lsjh_info (" + columns + ")" }));
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        [Fact]
        public void DetailRowIsAddedChangedAndDeleted()
        {
            Dictionary<string, object> row = new Dictionary<string, object> { { "sb_ym", "202401" }, { "fp_no", "00012345" }, { "amt", 100.5m }, { "sb_flag", "0" } };
            row.Add("lsjh_ID", "L1");
            Assert.Equal(1, biz.InsertData(row, "lsjh_info"));
            biz.InsertData(new Dictionary<string, object> { { "lsjh_ID", "L2" }, { "sb_ym", "202401" }, { "fp_no", "00012346" } }, "lsjh_info");

            Dictionary<string, object> changed = new Dictionary<string, object> { { "sb_ym", "202402" }, { "amt", 7m } };
            changed["lsjh_ID"] = "L1";
            Assert.True(biz.UpdateData(changed, "lsjh_info", "lsjh_ID"));
            DataTable table = biz.SelectFromTableName("lsjh_info", "lsjh_ID", "L1");
            Assert.Equal("202402", table.Rows[0]["sb_ym"].ToString());
            Assert.Equal(7m, Convert.ToDecimal(table.Rows[0]["amt"]));

            Assert.True(biz.DeleteDataListEntityName(new List<string> { biz.DeleteListFromTableEntityName("lsjh_info", "L1") }) > 0);
            Assert.Equal(0, biz.Get_tab_count("lsjh_info", "lsjh_ID='L1'"));
            Assert.Equal(1, biz.Get_tab_count("lsjh_info", "lsjh_ID='L2'"));
        }

        [Fact]
        public void KeyWithAQuoteDeletesOnlyThatRow()
        {
            biz.InsertData(new Dictionary<string, object> { { "lsjh_ID", "O'1" }, { "sb_ym", "202401" } }, "lsjh_info");
            biz.InsertData(new Dictionary<string, object> { { "lsjh_ID", "O" }, { "sb_ym", "202401" } }, "lsjh_info");

            biz.DeleteDataListEntityName(new List<string> { biz.DeleteListFromTableEntityName("lsjh_info", "O'1") });

            DataTable left = biz.QueryTable("select lsjh_ID from lsjh_info").Tables[0];
            Assert.Equal(new[] { "O" }, left.Rows.Cast<DataRow>().Select(r => r["lsjh_ID"].ToString()).ToArray());
        }
    }
}
