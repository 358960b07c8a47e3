using System;
using System.Collections.ObjectModel;
using System.IO;
using DetailEntities.SC;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The save check of 010's detail entry screens (AddUpdHtysInfo, AddUpdGjysSb, AddUpdYfsjSb ...):
    /// DetailCollectionBizLogic.CheckScShFlag refuses a record whose declaration month (sb_ym) is
    /// marked approved (slsqzt 13) in yw_slsqzt, on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class LockedMonthTests : IDisposable
    {
        private sealed class MonthError
        {
            public bool sb_ym { get; set; }
        }

        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public LockedMonthTests()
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
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table yw_slsqzt (slsqzt text, bak text)");
            db.ExecuteSql("insert into yw_slsqzt (slsqzt, bak) values ('13', '202403')");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RecordOfAnApprovedMonthIsRefused()
        {
            var errors = new ObservableCollection<string>();
            var errorEntity = new MonthError();

            new DetailCollectionBizLogic().CheckScShFlag(new htys_info { sb_ym = "202403" }, errors, errorEntity);

            Assert.Equal(new[] { "报关单已两化审核通过，不可修改！" }, errors);
            Assert.True(errorEntity.sb_ym);
        }

        [Fact]
        public void RecordOfAnotherMonthPasses()
        {
            var errors = new ObservableCollection<string>();
            var errorEntity = new MonthError();

            new DetailCollectionBizLogic().CheckScShFlag(new htys_info { sb_ym = "202404" }, errors, errorEntity);

            Assert.Empty(errors);
            Assert.False(errorEntity.sb_ym);
        }
    }
}
