using System;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The automatic declaration download (034 AutoMaticDownloadBgd): its start date is the stored export
    /// declarations' date (IntelligentBussinessInformationCheckScore.GetCkbgdData, table bgd_ck), on a temporary
    /// local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class AutomaticDownloadTests : IDisposable
    {
        private readonly LocalDatabase local;

        public AutomaticDownloadTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void WithoutExportDeclarationsNoStartDateIsFound()
        {
            Assert.Equal(DateTime.MinValue, new IntelligentBussinessInformationCheckScore().GetCkbgdData());
        }
    }
}
