using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DetailEntities.WM;
using EvmeBex;
using TorvoNix;
using Xunit;

namespace TorvoNix.Tests
{
    /// <summary>
    /// The save job of the WM offset dialog (OffsetWinModificationViewModel, cjsb_info): its check
    /// that the list number is not held by another row, and its insert of a new row.
    /// </summary>
    public class OffsetDialogSaveTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixCjsb_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public OffsetDialogSaveTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            Assert.Equal(1, biz.ExcuteSql(new List<string> { "create table cjsb_info (cjsb_ID varchar(50) primary key, sb_ym varchar(6), sb_pc varchar(10), sb_no varchar(10), y_ldlp_no varchar(50), sb_type varchar(2), sb_flag varchar(2), flag varchar(10), note varchar(200))" }));
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        [Fact]
        public void NewOffsetRowIsSavedAndItsListNumberIsTakenForOthers()
        {
            cjsb_info row = new cjsb_info { cjsb_ID = "C1", sb_ym = "202403", sb_pc = "001", sb_no = "1", y_ldlp_no = "LD'01", sb_type = "B", sb_flag = "0" };
            Assert.False(biz.SelectCjsbLdlpno("LD'01", ""));

            Assert.Equal(1, biz.InsertIntoCjsbData(row));

            DataTable saved = biz.SelectFromTableName("cjsb_info", "cjsb_ID", "C1");
            Assert.Equal("202403", saved.Rows[0]["sb_ym"].ToString());
            Assert.Equal(string.Empty, saved.Rows[0]["note"].ToString());
            // a new row (no key yet) or another row may not take the number; the row itself may keep it
            Assert.True(biz.SelectCjsbLdlpno("LD'01", ""));
            Assert.True(biz.SelectCjsbLdlpno("LD'01", "C2"));
            Assert.False(biz.SelectCjsbLdlpno("LD'01", "C1"));
            Assert.False(biz.SelectCjsbLdlpno("LD'02", ""));
        }
    }
}
