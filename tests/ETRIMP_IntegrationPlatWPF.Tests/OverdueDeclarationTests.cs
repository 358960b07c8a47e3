using System;
using System.IO;
using System.Text;
using DradaZo;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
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
        private readonly LocalDatabase local;
        private readonly CommonEnum.DeclarationWays ways = GlobalSystemParam.DeclarationWays;
        private readonly CommonEnum.DeclareSystemType version = GlobalSystemParam.CurrentSBVersionType;

        public OverdueDeclarationTests()
        {
            local = new LocalDatabase("jt034-overdue");
        }

        public void Dispose()
        {
            GlobalSystemParam.DeclarationWays = ways;
            GlobalSystemParam.CurrentSBVersionType = version;
            local.Dispose();
        }

        [Fact]
        public void Batch_declaration_reports_the_failed_generation_in_the_pages_declaration_folder()
        {
            GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.SingleWindow;
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.SingleWindow;
            string folder = Path.Combine(local.Dir, "sb") + Path.DirectorySeparatorChar;

            object[] result = new DeclarationDataLogic().OtherDeclare(CommonEnum.SbType.HXSB, "202403", "01", folder, false, string.Empty, true, string.Empty);

            Assert.True((bool)result[0]);
            Assert.Equal(string.Empty, ((StringBuilder)result[1]).ToString());
            Assert.StartsWith(folder, (string)result[3]);
            Assert.False((bool)result[4]);
        }
    }
}
