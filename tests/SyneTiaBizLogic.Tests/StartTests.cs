using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using Xunit;

// Both test classes point the process-wide local database settings (GlobalSystemParam, DataDirectory) at their own file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The program's start (SyneTia.App's constructor, which Program.Main runs after the start check) on a temporary
    /// local SQLite database. The shell's view model (CertificationCollectingViewModel) is not created here: both its
    /// constructors make ElraDor's ListBoxItemClickWPF controls, whose markup Mono cannot load, and its first load
    /// (LoadData) runs only through the WPF dispatcher and, in this build, queries nothing (its entity names are
    /// compared with hidden strings).
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("start-key");
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            local.Dispose();
        }

        [Fact]
        public void AppStartsPastTheRefusedEnterpriseTypeQueryAndLoadsTheFiledCommodityCodes()
        {
            local.CreateTables("CertificationCollecting.sql");
            local.Db.ExecuteSql("insert into T_ETRIMP_COMMODITYCODE_INFO (ZJBM_Code, BOOK_TYPE, LRK_BZW, VALID_FLAG) values ('7208', '新备案H2010版', '0', '0'), ('7209', '新备案H2010版', '0', '0'),"
                + " ('7210', '新备案H2010版', '1', '0'), ('7211', '其他', '0', '0')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
            GlobalSystemParam.CollectionCmcodeInfo = null;

            // the enterprise-type query ("ceshi2") is refused by SQLite: the start goes on at the version type it had
            new SyneTia.App();

            Assert.Equal(CommonEnum.DeclareSystemType.ForeignTrade, GlobalSystemParam.CurrentSBVersionType);
            // the commodity codes load on a worker; the property waits until they are there
            Task<System.Collections.Generic.List<CommodityCode>> codes = Task.Run(() => GlobalSystemParam.CollectionCmcodeInfo);
            Assert.True(codes.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(2, codes.Result.Count);
        }
    }
}
