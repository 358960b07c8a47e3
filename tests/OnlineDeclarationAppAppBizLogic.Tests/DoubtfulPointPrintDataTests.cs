using System;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The doubtful-point screen's print (014 DoubtfulPointInfoViewModel.ScreenHandlers Print) reads through
    /// DeclarationProgressBizLogic on a local SQLite database: the doubt codes, the label-confirm rows (QKSM
    /// shown only when there are some) and the BGDNO.
    /// </summary>
    [Collection("local database")]
    public class DoubtfulPointPrintDataTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DoubtfulPointPrintDataTests()
        {
            // the tables of 042's shipped schema (FeedbackReadIn.sql)
            local = new LocalDatabase("ydprint-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void PrintReadsCodesLabelsAndDeclarationNumber()
        {
            var db = new EvmeBex.DataOperate();
            db.ExecuteSql("insert into t_tycode values ('PUBLIC_DM097', '01', 'a', '', 'Y'), ('PUBLIC_DM054', '02', 'b', '', 'Y'), ('PUBLIC_DM054', '03', 'c', '', 'N'), ('WM_DM138', '09', 'd', '', 'Y')");
            db.ExecuteSql("insert into shyd_fk (报关单号) values (''), ('B123')");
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
