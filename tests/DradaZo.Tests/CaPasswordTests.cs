using System;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The year-end download's CA password (034 OutsideDataDownloadViewModel: OneBtnDownload / DownloadBgd*):
    /// IntelligentBussinessInformationCheckScore.GetCaPassword reads the certificate password of setting 168
    /// from QuartzSettings, on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class CaPasswordTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public CaPasswordTests()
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
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table QuartzSettings (SettingID integer, FgLawPassword text, KjPaxPassword text)");
            db.ExecuteSql("insert into QuartzSettings values (167, 'other', 'other')");
            db.ExecuteSql("insert into QuartzSettings values (168, 'pw168', 'kj168')");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PasswordOfSetting168IsRead()
        {
            Assert.Equal("pw168", new IntelligentBussinessInformationCheckScore().GetCaPassword());
        }
    }
}
