using System;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The doubtful-point screen's print (014 DoubtfulPointInfoViewModel.15 Print) reads through
    /// DeclarationProgressBizLogic on a local SQLite database: the doubt codes, the label-confirm rows (QKSM
    /// shown only when there are some) and the BGDNO.
    /// </summary>
    [Collection("local database")]
    public class DoubtfulPointPrintDataTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public DoubtfulPointPrintDataTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "ydprint-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "ydprint-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PrintReadsCodesLabelsAndDeclarationNumber()
        {
            var db = new EvmeBex.DataOperate();
            db.ExecuteSql("create table t_tycode (dic_id text, code text, name text, v text, D text)");
            db.ExecuteSql("insert into t_tycode values ('PUBLIC_DM097', '01', 'a', '', 'Y'), ('PUBLIC_DM054', '02', 'b', '', 'Y'), ('PUBLIC_DM054', '03', 'c', '', 'N'), ('WM_DM138', '09', 'd', '', 'Y')");
            db.ExecuteSql("create table xxqr_jcfk (yhid text)");
            db.ExecuteSql("create table shyd_fk (报关单号 text)");
            db.ExecuteSql("insert into shyd_fk values (''), ('B123')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;

            var logic = new DeclarationProgressBizLogic();
            Assert.Equal(new[] { "01", "02" }, logic.GetYdcodeShydfk().Select(c => c.ydcode).OrderBy(c => c).ToArray());
            Assert.Equal("B123", logic.GetBgdno());
            Assert.False(logic.IsCodeinput());
            db.ExecuteSql("insert into xxqr_jcfk values ('u1')");
            Assert.True(logic.IsCodeinput());
        }
    }
}
