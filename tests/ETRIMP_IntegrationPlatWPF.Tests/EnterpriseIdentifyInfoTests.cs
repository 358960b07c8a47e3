using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The enterprise identification page: its view model reads the filing record from the
    /// local EnterpriceRDXX table (temporary SQLite database) when it is created.
    /// </summary>
    [Collection("platform files")]
    public class EnterpriseIdentifyInfoTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public EnterpriseIdentifyInfoTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-test" };
            new DataOperate().ExecuteSql("create table EnterpriceRDXX (nsrdj_no text, sq_date text, ysmj text, ysfw text, wzfqy text)");
            new DataOperate().ExecuteSql("create table EnterpriceRDBG (rdbg_ID text, sq_date datetime, field_mean text, field_old text, field_new text, fszl text, note text, sh_flag text)");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Filing_record_is_read_with_its_codes_and_dates()
        {
            new DataOperate().Insert("EnterpriceRDXX", new Dictionary<string, object>
            {
                { "nsrdj_no", "310000000000000" }, { "sq_date", "2024-03-05 10:20:30" },
                { "ysmj", "是" }, { "ysfw", "部分封闭现场" }, { "wzfqy", "否" }
            });

            EIIdentifyInfoViewModel vm = new EIIdentifyInfoViewModel();

            Assert.Equal("310000000000000", vm.EnterpriseRDXXInfo.nsrdj_no);
            Assert.Equal("2024-03-05", vm.EnterpriseRDXXInfo.sq_date);
            Assert.Equal("Y", vm.EnterpriseRDXXInfo.ysmj);
            Assert.Equal("P", vm.EnterpriseRDXXInfo.ysfw);
        }
    
        private static void AddChange(string id, string date, string field, string fszl, string shFlag)
        {
            new DataOperate().Insert("EnterpriceRDBG", new Dictionary<string, object>
            {
                { "rdbg_ID", id }, { "sq_date", date }, { "field_mean", field }, { "field_old", "old" },
                { "field_new", "new" }, { "fszl", fszl }, { "note", "n" + id }, { "sh_flag", shFlag }
            });
        }

        [Fact]
        public void Filing_changes_are_grouped_by_month()
        {
            AddChange("1", "2024-03-05 00:00:00", "nsrmc", "A", "0");
            AddChange("2", "2024-03-20 00:00:00", "dz", "B", "1");
            AddChange("3", "2024-04-02 00:00:00", "fr", "C", "0");

            EIFilingChangeViewModel vm = new EIFilingChangeViewModel();

            Assert.Equal(2, vm.EIFilingChangeCollection.Count);
            Assert.Equal("A,B", vm.EIFilingChangeCollection[0].Fsj);
            Assert.Equal("1", vm.EIFilingChangeCollection[0].ShFlag);
            Assert.Equal(2, vm.EIFilingChangeCollection[0].ContentOfChangeCollection.Count);
            Assert.Same(vm.EIFilingChangeCollection[0], vm.CurrentEIFilingChange);
        }
    }
}
