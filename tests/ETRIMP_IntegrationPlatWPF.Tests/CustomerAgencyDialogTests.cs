using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ElraDor.WPFWindow;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's 委托代办 list (tree tag "3"): its add and modify open AddUpdDBTSViewModel (CustomerViewModel.3
    /// MenuTag10, .5 MenuTag15); the dialog is made as the add sets it up, and its save (check, then submit) writes the
    /// record to wtdb_info and hands it to the page; its 撤销申报 checks the ticked records.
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
            local.CreateTables("IntegrationPlat.sql");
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

        [Fact]
        public void Cancel_declaration_of_a_stored_record_says_it_has_no_declared_payment_request()
        {
            // 撤销申报 (BtnCxDeclareCommand, the first commit's ReRequestPayment) on a record of the list's table, ticked:
            // nothing in this version writes its 申报请款号 (sbqk_no), so the check answers that it was never declared
            local.CreateTables("IntegrationPlat.sql");
            local.Db.ExecuteSql("insert into wtdb_info (wtdb_ID, sb_ym, sq_date) values ('W1', '202403', '2024-03-05 00:00:00')");
            CustomerViewModel page = new CustomerViewModel();
            wtdb_info row = local.Db.Query<wtdb_info>("wtdb_info")[0];
            row.IsChecked = true;
            page.DeclarationsCollection.Add(row);
            page.SelectedCustomsCollection();

            List<string> shown = MessageBoxes.ShownDuring(() => page.BtnCxDeclareCommand.Execute(null));

            Assert.Equal(new[] { "选中的DC数据并未进行申报请款，请重新选择！" }, shown);
        }
    }
}
