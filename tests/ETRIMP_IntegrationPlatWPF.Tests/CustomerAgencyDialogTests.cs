using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using ElraDor.Model;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The customer page's 委托代办 list (tree tag "3"): its add and modify open AddUpdDBTSViewModel (CustomerViewModel.AddView
    /// MenuTag10, .UpdateView MenuTag15); the add opens the dialog, whose save (check, then submit) writes the record to wtdb_info
    /// and hands it to the page, and returns the dialog's record; its 撤销申报 checks the ticked records.
    /// </summary>
    [Collection("platform files")]
    public class CustomerAgencyDialogTests : IDisposable
    {
        private readonly LocalDatabase local;

        public CustomerAgencyDialogTests()
        {
            local = new LocalDatabase("jt034-customer-dbts");
            // the dialog reads BaseDirectory + "Entities.Column.xml" (taken away again: the other pages' tests run without it)
            local.PlaceWhereBaseDirectoryReadersLook("Entities.Column.xml");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Add_opens_the_dialog_whose_save_stores_the_record_and_returns_it_to_the_page()
        {
            // 新增 (the page's ShowAddView, which its add command calls): ModifyOrAddDBTS opens, handed to the test by the
            // test-run Window.ShowDialog; the user fills it and saves (check, then submit; on this thread, as the program's
            // save ends on WPF's dispatcher, which Mono lacks), the dialog closes and the page reads its record back
            local.CreateTables("IntegrationPlat.sql");
            CustomerViewModel page = new CustomerViewModel { MenuTag = "3" };
            AddUpdDBTSViewModel dialog = null;
            EventHandler user = (window, e) =>
            {
                dialog = (AddUpdDBTSViewModel)window.GetType().GetProperty("DataContext").GetValue(window, null);
                dialog.DataEntity.sb_ym = "202403";
                dialog.DataEntity.wt_nsrdj_no = "91330000X";
                dialog.IsSubmitSync = true;
                dialog.SaveCommand.Execute(null);
            };
            EventInfo showing = Type.GetType("System.Windows.Window, PresentationFramework").GetEvent("Showing");
            showing.AddEventHandler(null, user);
            EditDataResult result;
            try
            {
                result = (EditDataResult)typeof(CustomerViewModel).GetMethod("ShowAddView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null });
            }
            finally
            {
                showing.RemoveEventHandler(null, user);
            }

            Assert.Equal(EditAction.Add, result.EditAction);
            Assert.Same(dialog.DataEntity, Assert.Single(result.NewEditDatas));
            DataTable rows = local.Db.SqlQuery("select wtdb_ID, wt_nsrdj_no, lc_type from wtdb_info", new string[0]).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(dialog.DataEntity.wtdb_ID, rows.Rows[0]["wtdb_ID"]);
            Assert.Equal("91330000X", rows.Rows[0]["wt_nsrdj_no"]);
            Assert.Equal("B", rows.Rows[0]["lc_type"]);
            Assert.Equal(dialog.DataEntity.wtdb_ID, ((wtdb_info)Assert.Single(page.DeclarationsCollection)).wtdb_ID);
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
