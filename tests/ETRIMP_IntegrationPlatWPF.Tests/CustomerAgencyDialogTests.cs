using System;
using System.Data;
using System.IO;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's 委托代办 list (tree tag "3"): its add and modify open AddUpdDBTSViewModel (CustomerViewModel.3
    /// MenuTag10, .5 MenuTag15); the dialog is made, starts a new record and its submit writes it to wtdb_info.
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

        private class AgencyDialog : AddUpdDBTSViewModel
        {
            public void Save()
            {
                Submit();
            }
        }

        [Fact]
        public void The_add_dialog_starts_a_new_record_and_saves_it_to_wtdb_info()
        {
            local.Db.ExecuteSql("create table wtdb_info (wtdb_ID text, sb_ym text, sb_no text, wt_nsrdj_no text, lc_type text)");
            AgencyDialog dialog = new AgencyDialog();
            dialog.Initial();
            dialog.DataEntity.sb_ym = "202403";
            dialog.DataEntity.wt_nsrdj_no = "91330000X";

            dialog.Save();

            DataTable rows = local.Db.SqlQuery("select wtdb_ID, sb_ym, wt_nsrdj_no, lc_type from wtdb_info", new string[0]).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(dialog.DataEntity.wtdb_ID, rows.Rows[0]["wtdb_ID"]);
            Assert.Equal("91330000X", rows.Rows[0]["wt_nsrdj_no"]);
            Assert.Equal("B", rows.Rows[0]["lc_type"]);
        }
    }
}
