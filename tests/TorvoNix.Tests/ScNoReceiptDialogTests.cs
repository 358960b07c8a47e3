using System;
using System.Collections.Generic;
using System.IO;
using EvmeBex;
using TorvoNix;
using Xunit;
using bnsh_info = DetailEntities.SC.bnsh_info;

namespace TorvoNix.Tests
{
    /// <summary>
    /// The SC no-receipt dialog (AddUpdSCBnshInfoViewModel, bnsh_info) through its data calls: the
    /// currency list of its constructor (SelectFromTableName with no column: every row), the
    /// declared-month check of CheckAllValue (Get_tab_count with a bare condition), the insert of
    /// Submit, and the read-back of Initial when the row is opened again.
    /// </summary>
    public class ScNoReceiptDialogTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixBnsh_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public ScNoReceiptDialogTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            Assert.True(biz.ExcuteSql(new List<string>
            {
                "create table bnsh_info (bnsh_ID varchar(50) primary key, sb_ym varchar(6), bgd_no varchar(30), bicode varchar(3), jxs_date datetime, yb_amt decimal(18,2), sb_flag varchar(20))",
                "create table declare_info (sb_ym varchar(6))",
                "create table currency_type (bicode_ID varchar(50), bicode varchar(3), biname varchar(20))",
                "insert into currency_type values ('1','USD','美元')",
                "insert into currency_type values ('2','EUR','欧元')",
                "insert into declare_info values ('202402')"
            }) > 0);
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        [Fact]
        public void RowOfAnOpenMonthIsSavedAndReadBackWhenOpenedAgain()
        {
            // the constructor's currency list
            IList<Entities.CurrencyType> currencies = biz.DataTableToList<Entities.CurrencyType>(biz.SelectFromTableName("currency_type", "", ""));
            Assert.Equal(2, currencies.Count);
            Assert.Contains(currencies, c => c.bicode == "EUR");

            // CheckAllValue: a month already declared refuses the entry, an open one does not
            Assert.Equal(1, biz.Get_tab_count("declare_info", "sb_ym='202402'"));
            Assert.Equal(0, biz.Get_tab_count("declare_info", "sb_ym='202403'"));

            // Submit (a new row): the columns of the table with the entity's values, the new key added
            List<string> columns = biz.GetTableColNames("bnsh_info");
            Assert.Contains("jxs_date", columns);
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "sb_ym", "202403" }, { "bgd_no", "5301'01" }, { "bicode", "USD" },
                { "jxs_date", new DateTime(2024, 3, 15) }, { "yb_amt", 120.5m }, { "sb_flag", "编辑修改" }
            };
            values.Add("bnsh_ID", "B1");
            Assert.True(biz.InsertData(values, "bnsh_info") > 0);

            // Initial with the key: the row comes back as the dialog's entity
            bnsh_info row = biz.QueryEntityByColum<bnsh_info>("bnsh_info", "bnsh_ID", "B1")[0];
            Assert.Equal("5301'01", row.bgd_no);
            Assert.Equal(new DateTime(2024, 3, 15), row.jxs_date.Date);
            Assert.Equal(120.5m, row.yb_amt);
        }
    }
}
