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
    /// The exemption list's cancel (FlowCancelCommand -> CancelDeclaration -> its task) writes the review
    /// state of the chosen declaration through DeclarationProgressBizLogic.UpdYcshlshShzt. Local SQLite database.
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
        public void CancelWritesTheStateOfTheChosenDeclarationOnly()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table ycsblshInfo (ycsblsh_ID text, shzt text)");
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A1', '已受理')");
            db.ExecuteSql("insert into ycsblshInfo (ycsblsh_ID, shzt) values ('A2', '已受理')");

            Assert.True(new DeclarationProgressBizLogic().UpdYcshlshShzt("A1", "注销暂存"));

            DataTable rows = db.QueryData("select ycsblsh_ID, shzt from ycsblshInfo order by ycsblsh_ID").Tables[0];
            Assert.Equal("注销暂存", rows.Rows[0]["shzt"]);
            Assert.Equal("已受理", rows.Rows[1]["shzt"]);
        }
    }
}
