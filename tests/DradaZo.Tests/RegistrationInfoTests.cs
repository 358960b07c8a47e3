using System;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The registration record the registration screen reads and saves (034 UserCtrlNewRegisterVM .2:
    /// LoadEnterpriseRegistInfo, the copy of the mode database) through IntelligentReportDataCheckLogic,
    /// on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class RegistrationInfoTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public RegistrationInfoTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "dradazo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "dradazo-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SavedCodesAndTheQuestionsSettingsAreReadBack()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table Registration (QuestionContent text, DeclareMode text, NameOrForeign text, AreaCode text, CustomsCode text, RegistCode text, AgentCode text, " +
                "ShowRegistVerificationCode text, ShowExportVerificationCode text, ShowRegistHisDataVerificationCode text, ShowExportHisDataVerificationCode text)");
            db.ExecuteSql("insert into Registration (QuestionContent, DeclareMode, NameOrForeign, ShowRegistVerificationCode) values ('D:\\his''1', '01', '3', 'R-7')");

            IntelligentReportDataCheckLogic logic = new IntelligentReportDataCheckLogic();
            Assert.True(logic.SaveRegistInfo("3301", "3301960001", "R'1", "A1"));

            Assert.Equal("01", logic.GetDeclareMode("D:\\his'1"));
            Assert.Equal("3", logic.GetNameOrForeign("D:\\his'1"));
            Assert.Equal(string.Empty, logic.GetDeclareMode("other"));
            DataSet info = logic.GetRegistInfo("D:\\his'1");
            Assert.Equal("R-7", info.Tables[0].Rows[0]["ShowRegistVerificationCode"].ToString());
            DataRow saved = db.QueryData("select AreaCode, CustomsCode, RegistCode, AgentCode from Registration").Tables[0].Rows[0];
            Assert.Equal("3301960001", saved["CustomsCode"].ToString());
            Assert.Equal("R'1", saved["RegistCode"].ToString());
        }
    }
}
