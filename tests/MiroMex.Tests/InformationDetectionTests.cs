using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The write step of 006's declaration information check (InformationDetectionVM): for each
    /// declaration the declaration-exists service reports, the check builds CustomsDeclarationDownloadDiSanFang's
    /// XXJC_FLAG update and runs the batch through ExecuteNonQueryDataList, on a temporary encrypted
    /// local database. A reported declaration is marked; the others keep their flag.
    /// </summary>
    public class InformationDetectionTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public InformationDetectionTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "bgdxxjc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "bgdxxjc-key" };
            db = new DataOperate();
            db.ExecuteSql("create table B_DR_MAIN (BGD_NO text, XXJC_FLAG integer)");
            db.Insert("B_DR_MAIN", new Dictionary<string, object> { { "BGD_NO", "530120240000000001" }, { "XXJC_FLAG", 0 } });
            db.Insert("B_DR_MAIN", new Dictionary<string, object> { { "BGD_NO", "530120240000000002" }, { "XXJC_FLAG", 0 } });
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AReportedDeclarationIsMarkedAndTheOtherIsNot()
        {
            CustomsDeclarationDownloadDiSanFang download = new CustomsDeclarationDownloadDiSanFang();

            download.ExecuteNonQueryDataList(new List<string> { download.GetUpdateXXJCSql("530120240000000001", "1") });

            Assert.Equal("1", Convert.ToString(db.GetDataScalar("B_DR_MAIN", "XXJC_FLAG", " where BGD_NO = '530120240000000001'")));
            Assert.Equal("0", Convert.ToString(db.GetDataScalar("B_DR_MAIN", "XXJC_FLAG", " where BGD_NO = '530120240000000002'")));
        }
    }
}
