using System;
using System.IO;
using System.Text;
using DradaZo;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The overdue page's declaration (OverdueViewModel.8 DeclarationThread: 011 DeclarationDataLogic.OtherDeclare for
    /// the page's type HXSB with the batch's period and batch) on a temporary SQLite database. Its package is read by
    /// the online declaration database's procedures (yh01_QT_P_CHECK_YHSB ...), which the local database lacks, so the
    /// generation fails before the upload to the e-tax platform, and no row is marked declared.
    /// </summary>
    [Collection("platform files")]
    public class OverdueDeclarationTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly CommonEnum.DeclarationWays ways = GlobalSystemParam.DeclarationWays;
        private readonly CommonEnum.DeclareSystemType version = GlobalSystemParam.CurrentSBVersionType;

        public OverdueDeclarationTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034o-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-overdue" };
        }

        public void Dispose()
        {
            GlobalSystemParam.DeclarationWays = ways;
            GlobalSystemParam.CurrentSBVersionType = version;
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Batch_declaration_reports_the_failed_generation_in_the_pages_declaration_folder()
        {
            GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.SingleWindow;
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.SingleWindow;
            string folder = Path.Combine(dir, "sb") + Path.DirectorySeparatorChar;

            object[] result = new DeclarationDataLogic().OtherDeclare(CommonEnum.SbType.HXSB, "202403", "01", folder, false, string.Empty, true, string.Empty);

            Assert.True((bool)result[0]);
            Assert.Equal(string.Empty, ((StringBuilder)result[1]).ToString());
            Assert.StartsWith(folder, (string)result[3]);
            Assert.False((bool)result[4]);
        }
    }
}
