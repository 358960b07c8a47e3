using System;
using System.Data;
using System.IO;
using ElraDor.WPFWindow;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's 委托代办 list (tree tag "3"): its add and modify open AddUpdDBTSViewModel (CustomerViewModel.3
    /// MenuTag10, .5 MenuTag15); the dialog is made as the add sets it up, and its save (check, then submit) writes the
    /// record to wtdb_info and hands it to the page.
    /// </summary>
    [Collection("platform files")]
    public class CustomerAgencyDialogTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string fieldSettings;

        public CustomerAgencyDialogTests()
        {
            local = new LocalDatabase("jt034-customer-dbts");
            // The dialog reads BaseDirectory + "Entities.Column.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the test is put where the reader looks, and taken
            // away again (the other pages' tests run without it).
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
            {
                fieldSettings = bin + "Entities.Column.xml";
                File.Copy(Path.Combine(bin, "Entities.Column.xml"), fieldSettings, true);
            }
        }

        public void Dispose()
        {
            if (fieldSettings != null) File.Delete(fieldSettings);
            local.Dispose();
        }

        [Fact]
        public void The_add_dialog_checks_the_new_record_saves_it_to_wtdb_info_and_hands_it_to_the_page()
        {
            local.Db.ExecuteSql("create table wtdb_info (wtdb_ID text, sb_ym text, sb_no text, wt_nsrdj_no text, lc_type text)");
            // as the page's MenuTag10 sets the dialog up (Init), with the synchronous save the other dialog tests take
            AddUpdDBTSViewModel dialog = new AddUpdDBTSViewModel();
            dialog.Init();
            dialog.IsSubmitSync = true;
            CollectionChangedEventArgs told = null;
            dialog.ChangedDatasChanged += (sender, e) => told = e;
            dialog.DataEntity.sb_ym = "202403";
            dialog.DataEntity.wt_nsrdj_no = "91330000X";

            dialog.SaveCommand.Execute(null);

            DataTable rows = local.Db.SqlQuery("select wtdb_ID, sb_ym, wt_nsrdj_no, lc_type from wtdb_info", new string[0]).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(dialog.DataEntity.wtdb_ID, rows.Rows[0]["wtdb_ID"]);
            Assert.Equal("91330000X", rows.Rows[0]["wt_nsrdj_no"]);
            Assert.Equal("B", rows.Rows[0]["lc_type"]);
            Assert.NotNull(told);
            Assert.Equal(dialog.DataEntity.wtdb_ID, ((wtdb_info)told.Entity).wtdb_ID);
        }
    }
}
