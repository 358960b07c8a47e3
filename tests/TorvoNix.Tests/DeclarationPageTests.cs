using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DetailEntities.SC;
using EvmeBex;
using TorvoNix;
using Xunit;

namespace TorvoNix.Tests
{
    /// <summary>
    /// The detail-collection screen over SQLite: rows added and changed (InsertData / UpdateData),
    /// read back a page at a time as QueryExecute_SC reads them (QueryAndPagingGroupBy), their
    /// serials renumbered as SCNOSort does and deleted as DeleteData does.
    /// </summary>
    public class DeclarationPageTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixPage_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public DeclarationPageTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            biz.ExcuteSql(new List<string> { "create table cysm_info (cysm_ID varchar(36) primary key, bgd_no varchar(20), sb_ym varchar(6), sb_no varchar(10), sb_flag varchar(1), cy_amt decimal(18,2))" });
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        private void Add(string id, string bgdNo, string sbYm)
        {
            Assert.Equal(1, biz.InsertData(new Dictionary<string, object> { { "cysm_ID", id }, { "bgd_no", bgdNo }, { "sb_ym", sbYm }, { "cy_amt", 1m } }, "cysm_info"));
        }

        [Fact]
        public void RowsArePagedRenumberedAndDeleted()
        {
            Add("C", "B3", "202401");
            Add("A", "B1", "202401");
            Add("B", "B2", "202401");
            Add("D", "B4", "202402");
            Assert.True(biz.UpdateData(new Dictionary<string, object> { { "cysm_ID", "B" }, { "cy_amt", 9.5m } }, "cysm_info", "cysm_ID"));
            string period = new Entities.ColumnTemp { ColumnDate = "202401" }.ToFilterString();

            int count;
            IList<cysm_info> page2 = biz.QueryAndPagingGroupBy<cysm_info>("cysm_info", period, "bgd_no", 2, 2, out count, "cysm_ID");
            Assert.Equal(3, count);
            Assert.Equal("C", page2.Single().cysm_ID);
            IList<cysm_info> page1 = biz.QueryAndPagingGroupBy<cysm_info>("cysm_info", period, "bgd_no", 2, 1, out count, "cysm_ID");
            Assert.Equal(new[] { "A", "B" }, page1.Select(r => r.cysm_ID));
            Assert.Equal(9.5m, page1[1].cy_amt);

            // renumbered in bgd_no order, as SCNOSort does
            DataTable rows = biz.GetTableInfoByAnyWhere("cysm_info", period, "bgd_no").Tables[0];
            string serial = "0";
            List<string> updates = new List<string>();
            foreach (DataRow row in rows.Rows)
            {
                serial = biz.GetNextSerialNo(serial);
                updates.Add(biz.GetSqlStatementForDeclaration("cysm_info", serial, "cysm_ID", row["cysm_ID"].ToString()));
            }
            biz.ExcuteSql(updates);
            Assert.Equal("3", biz.SelectFromTableName("cysm_info", "cysm_ID", "C").Rows[0]["sb_no"].ToString());
            Assert.Equal(string.Empty, biz.SelectFromTableName("cysm_info", "cysm_ID", "D").Rows[0]["sb_no"].ToString());

            // deleted as DeleteData runs the gathered statements; a quote in a key deletes nothing else
            biz.DeleteDataListEntityName(new List<string> { biz.GetValue("cysm_info", "cysm_ID", "A"), biz.GetValue("cysm_info", "cysm_ID", "x' or '1'='1") });
            Assert.Equal(3, biz.Get_tab_count("cysm_info", string.Empty));
            Assert.Empty(biz.SelectFromTableName("cysm_info", "cysm_ID", "A").Rows.Cast<DataRow>());
        }
    }
}
