using System;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The exemption list's declaration confirmation (SBNoticeCommand -> WinConfirmDeclaration's OKCommand ->
    /// CommitExitByBusiState) writes the review state of the chosen declaration through
    /// DeclarationProgressBizLogic.UpdYcshlshShzt, its values as parameters. Local SQLite database.
    /// </summary>
    [Collection("local database")]
    public class DeclarationStateTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DeclarationStateTests()
        {
            // the tables of 042's shipped schema (FeedbackReadIn.sql)
            local = new LocalDatabase("decstate-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void ConfirmationWritesTheStateOfTheChosenDeclarationOnly()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A''1', '已受理')");
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A2', '已受理')");

            Assert.True(new DeclarationProgressBizLogic().UpdYcshlshShzt("A'1", "1"));

            DataTable rows = db.QueryData("select ycsblsh_ID, shzt from ycsblshInfo order by ycsblsh_ID").Tables[0];
            Assert.Equal("1", rows.Rows[0]["shzt"]);
            Assert.Equal("已受理", rows.Rows[1]["shzt"]);
        }
    }
}
