using System;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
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
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public DeclarationStateTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "decstate-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "decstate-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ConfirmationWritesTheStateOfTheChosenDeclarationOnly()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table ycsblshInfo (ycsblsh_ID text, shzt text)");
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A''1', '已受理')");
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A2', '已受理')");

            Assert.True(new DeclarationProgressBizLogic().UpdYcshlshShzt("A'1", "1"));

            DataTable rows = db.QueryData("select ycsblsh_ID, shzt from ycsblshInfo order by ycsblsh_ID").Tables[0];
            Assert.Equal("1", rows.Rows[0]["shzt"]);
            Assert.Equal("已受理", rows.Rows[1]["shzt"]);
        }
    }
}
