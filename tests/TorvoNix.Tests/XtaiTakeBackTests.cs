using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using EvmeBex;
using TorvoNix;
using Xunit;

namespace TorvoNix.Tests
{
    /// <summary>
    /// The take-back job of the XTAi pull dialog (XTAiDataConfirmViewModel): for a detail row the
    /// platform confirmed, its delete and the resets of its declaration, commodity rows and agency
    /// certificate run as one batch.
    /// </summary>
    public class XtaiTakeBackTests : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "TorvoNixXtai_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DataBizLogic biz;

        public XtaiTakeBackTests()
        {
            biz = new DataBizLogic(new DataOperate("Data Source=" + dbFile));
            Assert.True(biz.ExcuteSql(new List<string>
            {
                "create table hwcksb_info (hwcksb_ID varchar(50) primary key, sb_ym varchar(6), bgd_no varchar(30), dlzm_no varchar(30))",
                "create table bgd_info (bgd_no varchar(30), declare_no varchar(30), declare_state varchar(20), declare_flag varchar(2))",
                "create table cmdy_info (cmdy_ID varchar(50) primary key, sb_ym varchar(6), bgd_no varchar(30), dlzm_no varchar(30), sb_flag varchar(2))",
                "create table dlzm (dlzm_no varchar(30), sb_flag varchar(2))",
                "insert into hwcksb_info values ('H1','202403','B''1','D1')",
                "insert into bgd_info values ('B''1','B''1','已经报送海关','Y')",
                "insert into cmdy_info values ('C1','202403','B''1','','1')",
                "insert into cmdy_info values ('C2','202404','B''1','','1')",
                "insert into cmdy_info values ('C3','202403','','D1','1')",
                "insert into dlzm values ('D1','1')"
            }) > 0);
        }

        public void Dispose()
        {
            if (File.Exists(dbFile)) File.Delete(dbFile);
        }

        [Fact]
        public void ConfirmedRowIsDeletedAndItsDeclarationAndCommoditiesAreFreed()
        {
            List<string> sqlList = new List<string>
            {
                biz.DeleteListFromTableEntityName("hwcksb_info", "H1"),
                biz.SetBgd_sbztBybgdListStr("B'1", false),
                biz.SetBgd_flagBybgdListStr("B'1"),
                biz.SetCmdy_flagBybgdListStr("B'1", "202403"),
                biz.SetDlzmFlagByDlzmListStr("D1"),
                biz.SetCmdy_flagdlzmListStr("D1", "202403")
            };
            Assert.True(biz.ExcuteSql(sqlList) > 0);

            Assert.Equal(0, biz.SelectFromTableName("hwcksb_info", "hwcksb_ID", "H1").Rows.Count);
            DataRow bgd = biz.SelectFromTableName("bgd_info", "bgd_no", "B'1").Rows[0];
            Assert.Equal("报关单录入中", bgd["declare_state"].ToString());
            Assert.Equal("N", bgd["declare_flag"].ToString());
            Assert.Equal("0", biz.SelectFromTableName("cmdy_info", "cmdy_ID", "C1").Rows[0]["sb_flag"].ToString());
            // the declaration's commodities of another month stay declared
            Assert.Equal("1", biz.SelectFromTableName("cmdy_info", "cmdy_ID", "C2").Rows[0]["sb_flag"].ToString());
            Assert.Equal("0", biz.SelectFromTableName("cmdy_info", "cmdy_ID", "C3").Rows[0]["sb_flag"].ToString());
            Assert.Equal("0", biz.SelectFromTableName("dlzm", "dlzm_no", "D1").Rows[0]["sb_flag"].ToString());
        }
    }
}
