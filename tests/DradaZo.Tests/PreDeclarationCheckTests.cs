using System;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The pre-declaration check of the production screen (ProduceAutotrophyViewModel ->
    /// IntelligentReportDataCheckLogic.SelectSCBadzDataRows): settlement stock rows of the month marked bonded (保税)
    /// are counted as faults, on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class PreDeclarationCheckTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public PreDeclarationCheckTests()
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
        public void OnlyTheBondedRowOfTheMonthIsCounted()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table djcc_cpkcbbb_jsb (sbny text, jcxx text)");
            db.ExecuteSql("insert into djcc_cpkcbbb_jsb values ('202403','一般贸易成品'),('202403','保税成品'),('202402','保税成品')");

            IntelligentReportDataCheckLogic check = new IntelligentReportDataCheckLogic();
            Assert.Equal(1, check.SelectSCBadzDataRows("202403"));
            Assert.Equal(0, check.SelectSCBadzDataRows("2024'04"));
        }
    }
}
