using System;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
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
        private readonly LocalDatabase local;

        public CaPasswordTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("CustomsDeclaration.sql");
            local.Db.ExecuteSql("insert into QuartzSettings (SettingID, FgLawPassword, KjPaxPassword) values (167, 'other', 'other')");
            local.Db.ExecuteSql("insert into QuartzSettings (SettingID, FgLawPassword, KjPaxPassword) values (168, 'pw168', 'kj168')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void PasswordOfSetting168IsRead()
        {
            Assert.Equal("pw168", new IntelligentBussinessInformationCheckScore().GetCaPassword());
        }
    }
}
