using System;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The overdue screen's month list (OverdueViewModel -> OverDueLogic.GetFphtsjGroupBySbym): one entry per month of
    /// active records still to review (status 0 new or 3 returned), on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class OverdueTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public OverdueTests()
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
        public void MonthsListOnlyActiveRecordsToReview()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table tb_wuxx (id integer, sb_ym text, isactive int, status int)");
            db.ExecuteSql("insert into tb_wuxx values (1,'202401',1,0),(2,'202401',1,3),(3,'202402',1,3),(4,'202403',1,1),(5,'202404',0,0)");

            Assert.Equal(new[] { "202401", "202402" }, new OverDueLogic().GetFphtsjGroupBySbym().Select(e => e.sb_ym).OrderBy(m => m).ToArray());
        }
    }
}
