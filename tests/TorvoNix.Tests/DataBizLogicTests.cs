using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using EvmeBex;
using TorvoNix;
using Xunit;

namespace TorvoNix.Tests
{
    public class DataBizLogicTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixTests_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public DataBizLogicTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            biz.ExcuteSql(new List<string> { "create table cksh_info (cksh_ID varchar(36) primary key, bgd_no varchar(20), sb_ym varchar(6), ckje decimal(18,2))" });
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        [Fact]
        public void InsertedRowIsUpdatedAndSelectedByColumn()
        {
            Dictionary<string, object> row = new Dictionary<string, object> { { "cksh_ID", "A1" }, { "bgd_no", "530120240001" }, { "sb_ym", "202401" }, { "ckje", 100.5m } };
            Assert.Equal(1, biz.InsertData(row, "cksh_info"));
            biz.InsertData(new Dictionary<string, object> { { "cksh_ID", "A2" }, { "bgd_no", "530120240002" }, { "sb_ym", "202402" }, { "ckje", 7m } }, "cksh_info");

            Assert.True(biz.UpdateData(new Dictionary<string, object> { { "cksh_ID", "A1" }, { "sb_ym", "202403" } }, "cksh_info", "cksh_ID"));

            DataTable table = biz.SelectFromTableName("cksh_info", "bgd_no", "530120240001");
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("202403", table.Rows[0]["sb_ym"].ToString());
            Assert.Equal(1, biz.Get_tab_count("cksh_info", "sb_ym='202402'"));
        }

        [Fact]
        public void GroupTableKeepsOneRowPerNumber()
        {
            biz.InsertData(new Dictionary<string, object> { { "cksh_ID", "B1" }, { "bgd_no", "N1" }, { "sb_ym", "202401" } }, "cksh_info");
            biz.InsertData(new Dictionary<string, object> { { "cksh_ID", "B2" }, { "bgd_no", "N1" }, { "sb_ym", "202401" } }, "cksh_info");
            biz.InsertData(new Dictionary<string, object> { { "cksh_ID", "B3" }, { "bgd_no", "N2" }, { "sb_ym", "202402" } }, "cksh_info");

            DataTable groups = biz.SelectGroupTableByNoList("cksh_info", new List<string> { "N1", "N2" }, "bgd_no", new[] { "bgd_no", "sb_ym" });

            Assert.Equal(2, groups.Rows.Count);
        }
    }
}
