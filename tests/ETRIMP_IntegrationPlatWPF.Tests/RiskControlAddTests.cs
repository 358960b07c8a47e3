using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The risk-control customer page's add to the forwarding companies' black list (货代公司黑名单, tag 14): the dialog's
    /// view model ModifyOrAddForwarderCompanyBlacklistVM as the page opens it (Init on an empty key, the page's change
    /// handler on ChangedDatasChanged), its fields as the dialog binds them, and its submit, on a temporary SQLite
    /// database. The save command runs the field check first, whose per-field check object (AddUpdBaseVM.bmf) nothing
    /// creates, and the changed-rows list (ChangedDatas) the submit reports through is set by nothing either; the test
    /// sets that list and calls the submit.
    /// </summary>
    [Collection("platform files")]
    public class RiskControlAddTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly string fieldSettings;
        private readonly bool madeFieldSettings;

        public RiskControlAddTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034r-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            // the dialog reads its field settings from BaseDirectory + "config\\attributesforbiu.xml" (the file DradaZo
            // ships); the test run's BaseDirectory has no trailing separator, as the marker above shows
            fieldSettings = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            if (!File.Exists(fieldSettings))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "config");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "attributesforbiu.xml"), fieldSettings);
                madeFieldSettings = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-rcadd" };
            new DataOperate().ExecuteSql("create table hdgs_hmd (hmd_id text, nsrdj_no text, hd_mc text, sq_date text)");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            if (madeFieldSettings) Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "config", true);
            Directory.Delete(dir, true);
        }

        /// <summary>The dialog's view model, with its save's submit step callable.</summary>
        private class BlacklistDialog : ModifyOrAddForwarderCompanyBlacklistVM
        {
            public void SubmitEntry()
            {
                Submit();
            }
        }

        [Fact]
        public void Add_saves_the_entered_company_into_the_black_list_and_hands_it_to_the_page()
        {
            BlacklistDialog vm = new BlacklistDialog();
            vm.Init();
            vm.ChangedDatas = new List<ParentClass>();
            ParentClass handed = null;
            vm.ChangedDatasChanged += (sender, e) => handed = vm.ChangedDatas[0];
            vm.DataEntity.nsrdj_no = "91330000X";
            vm.DataEntity.hd_mc = "Forwarder Co";

            vm.SubmitEntry();

            DataTable rows = new DataOperate().SqlQuery("select hmd_id, hd_mc, sq_date from hdgs_hmd where nsrdj_no = ?", new[] { "91330000X" }).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(vm.KeyValue, rows.Rows[0]["hmd_id"]);
            Assert.Equal("Forwarder Co", rows.Rows[0]["hd_mc"]);
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), rows.Rows[0]["sq_date"]);
            Assert.Equal(vm.KeyValue, ((hdgs_hmd)handed).hmd_id);
        }
    }
}
