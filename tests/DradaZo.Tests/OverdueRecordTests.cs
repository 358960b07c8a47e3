using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// OverDueLogic.Get_Wuxx_pz (the overdue-record look-up of the overdue entry screen) on a
    /// temporary local SQLite database, set up as FeatureSwitchTests does.
    /// </summary>
    [Collection("LocalDatabase")]
    public class OverdueRecordTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public OverdueRecordTests()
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
            db.ExecuteSql("create table tb_wuxx (id integer, isactive integer, wxbz integer, sb_ym text, sb_pc text, ldlp_no text, bgd_no text, dlzm_no text, wtzm_no text, zyfp_no text)");
            AddRecord(db, 7, 0, "L001", "");
            AddRecord(db, 8, 1, "L001", "B001");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private static void AddRecord(DataOperate db, int id, int wxbz, string ldlp, string bgd)
        {
            db.Insert("tb_wuxx", new Dictionary<string, object>
            {
                { "id", id }, { "isactive", 1 }, { "wxbz", wxbz }, { "sb_ym", "202301" }, { "sb_pc", "1" },
                { "ldlp_no", ldlp }, { "bgd_no", bgd }, { "dlzm_no", "" }, { "wtzm_no", "" }, { "zyfp_no", "" }
            });
        }

        [Fact]
        public void OpenRecordIsFoundAndBlankNumbersMatchAny()
        {
            int id = new OverDueLogic().Get_Wuxx_pz("202301", "1", "L001", "B777", "D1", "W1", "Z1", "id", "7");

            Assert.Equal(7, id);
        }

        [Fact]
        public void EnteredOrOtherRecordIsNotFound()
        {
            OverDueLogic logic = new OverDueLogic();

            Assert.Equal(0, logic.Get_Wuxx_pz("202301", "1", "L001", "B001", "", "", "", "id", "8"));
            Assert.Equal(0, logic.Get_Wuxx_pz("202301", "1", "L002", "", "", "", "", "id", "7"));
            Assert.Equal(0, logic.Get_Wuxx_pz("202302", "1", "L001", "", "", "", "", "id", "7"));
        }
    }
}
