using System;
using System.Collections.Generic;
using ETRIMP.Tests;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The write step of 006's data check (DataCheckVM.BgdInfoCheck/.ETaxBgdInfo): for the declarations the declaration-exists
    /// service reports, the check builds CustomsDeclarationDownloadDiSanFang's XXJC_FLAG update and runs the
    /// batch through ExecuteNonQueryDataList, on a temporary encrypted local database holding the shipped
    /// schema (MiroMex.sql). A reported declaration is marked; the others keep their flag.
    /// </summary>
    public class InformationDetectionTests : IDisposable
    {
        private readonly LocalDatabase local;

        public InformationDetectionTests()
        {
            local = new LocalDatabase("bgdxxjc-key");
            local.CreateTables("MiroMex.sql");
            local.Db.Insert("B_DR_MAIN", new Dictionary<string, object> { { "BGD_NO", "530120240000000001" }, { "XXJC_FLAG", 0 } });
            local.Db.Insert("B_DR_MAIN", new Dictionary<string, object> { { "BGD_NO", "530120240000000002" }, { "XXJC_FLAG", 0 } });
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void AReportedDeclarationIsMarkedAndTheOtherIsNot()
        {
            CustomsDeclarationDownloadDiSanFang download = new CustomsDeclarationDownloadDiSanFang();

            download.ExecuteNonQueryDataList(new List<string> { download.GetUpdateXXJCSql("530120240000000001", "1") });

            Assert.Equal("1", Convert.ToString(local.Db.GetDataScalar("B_DR_MAIN", "XXJC_FLAG", " where BGD_NO = '530120240000000001'")));
            Assert.Equal("0", Convert.ToString(local.Db.GetDataScalar("B_DR_MAIN", "XXJC_FLAG", " where BGD_NO = '530120240000000002'")));
        }
    }
}
