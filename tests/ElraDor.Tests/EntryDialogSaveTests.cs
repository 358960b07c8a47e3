using System;
using System.Data;
using System.IO;
using ElraDor.Model;
using Entities;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ElraDor.Tests
{
    /// <summary>
    /// The entry dialogs' Save (AddUpdBaseVM.SaveCommand) through the platform's risk-control dialog for the forwarding
    /// companies' black list (034 ModifyOrAddForwarderCompanyBlacklistVM) as the customer page opens it (Init, the page's
    /// handler on ChangedDatasChanged): the save runs the dialog's check (the field check through AddUpdBaseVM.bmf, then
    /// its own duplicate rule), stores the row and hands the saved record to the page through the changed-rows list.
    /// The synchronous save (IsSubmitSync) is taken: the other one ends on WPF's dispatcher, which Mono lacks.
    /// On a temporary encrypted local SQLite database holding the shipped ForwarderBlacklist.sql's table.
    /// </summary>
    [Collection("option files")]
    public class EntryDialogSaveTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string fieldSettings;
        private readonly bool madeFieldSettings;

        public EntryDialogSaveTests()
        {
            local = new LocalDatabase("elrador-dialog");
            // The dialog reads BaseDirectory + "config\\attributesforbiu.xml" (DradaZo ships it); the test host's
            // BaseDirectory has no trailing separator (a program's has), so the copy is put where the reader looks.
            fieldSettings = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            if (!File.Exists(fieldSettings))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "config");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "attributesforbiu.xml"), fieldSettings);
                madeFieldSettings = true;
            }
            var db = local.Db;
            local.CreateTables("ForwarderBlacklist.sql");
            db.ExecuteSql("insert into hdgs_hmd (hmd_id, nsrdj_no, hd_mc) values ('h1', '91330000X', 'Listed Co')");
        }

        public void Dispose()
        {
            if (madeFieldSettings) Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "config", true);
            local.Dispose();
        }

        [Fact]
        public void Save_ChecksTheEntry_StoresTheRow_AndHandsItToThePage()
        {
            var vm = new ModifyOrAddForwarderCompanyBlacklistVM();
            vm.Init();
            vm.IsSubmitSync = true;
            CollectionChangedEventArgs told = null;
            vm.ChangedDatasChanged += (sender, e) => told = e;

            // A tax number already listed fails the dialog's rule: nothing is stored, the message is listed.
            vm.DataEntity.nsrdj_no = "91330000X";
            vm.DataEntity.hd_mc = "Forwarder Co";
            vm.SaveCommand.Execute(null);
            Assert.Single(vm.DataGridOneItemsSource);
            Assert.True(vm.ErrorEntity.nsrdj_no);
            Assert.Null(told);

            vm.DataEntity.nsrdj_no = "91330000Y";
            vm.SaveCommand.Execute(null);

            DataTable rows = new DataOperate().SqlQuery("select hmd_id, hd_mc from hdgs_hmd where nsrdj_no = ?", new[] { "91330000Y" }).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal("Forwarder Co", rows.Rows[0]["hd_mc"]);
            Assert.NotNull(told);
            Assert.Equal(EditAction.Add, told.EditAction);
            Assert.Equal(rows.Rows[0]["hmd_id"], ((hdgs_hmd)told.Entity).hmd_id);
        }
    }
}
