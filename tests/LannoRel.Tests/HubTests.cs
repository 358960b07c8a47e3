using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElraDor.Interactivity;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using LannoRel.ViewModel;
using Xunit;

namespace LannoRel.Tests
{
    /// <summary>
    /// The invoice hub (WPF_Invoice's InvoiceViewModel) built on a temporary encrypted local database, and the
    /// notices tab's create tab making its rows to invoice from the notice source rows, and the link dialog's notice save.
    /// </summary>
    [Collection("local database")]
    public class HubTests : IDisposable
    {
        private readonly ETRIMP.Tests.LocalDatabase local = new ETRIMP.Tests.LocalDatabase("lannorel");

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>The local database refuses the tool list's query (and holds no tool row): the hub takes that as
        /// no tax device, so the guidance tab invoices automatically and its export list exports automatically; it starts on
        /// the tab its edition names.</summary>
        [Fact]
        public void HubIsBuiltOnTheLocalDatabaseWithoutATaxDevice()
        {
            ExCommandParameter.SwitcherDictionary.Remove("InvoicePage");

            InvoiceViewModel hub = new InvoiceViewModel();

            Assert.Same(hub, InvoiceViewModel.instance);
            Assert.Empty(DkfpExportViewModel.instance.ZdkpSysinf);
            Assert.Equal("AutoExport", DkfpExportViewModel.instance.ExportMode);
            Assert.True(hub.GuidanceOfInvoiceViewModels.IsAutoInvoiceEnabled);
            Assert.True(ExCommandParameter.SwitcherDictionary.ContainsKey("InvoicePage"));
            // the start tab is a tab the hub's tab switch knows (its TabItem Tag): the standard edition's export invoices,
            // the others' VAT invoices
            Assert.Equal(GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standard ? "出口发票" : "增值税发票", hub.SelectTag.ToString());
        }

        /// <summary>Each notice source row becomes one row to invoice (with its declaration, price and quantity), and
        /// the source rows it used are taken off the list it was handed.</summary>
        [Fact]
        public void CreateTabMakesARowToInvoicePerNoticeSourceRow()
        {
            var create = new InvoiceNotificationCreateViewModel();
            var source = new List<Kp_Tzd_Ghs>
            {
                new Kp_Tzd_Ghs { Doc_No = "BGD-1", Bill_No = "K1", InVoice_No = "F1", InVoice_Date = "2024-01-05", Item_Name = "钢材", Price = "2.5", Qty = "4", Item_Tax = "0.13" },
                new Kp_Tzd_Ghs { Doc_No = "BGD-2", Bill_No = "K2", InVoice_No = "F2", InVoice_Date = "2024-01-06", Item_Name = "布料", Price = "1", Qty = "10", Item_Tax = "0" }
            };
            int total;

            var rows = create.LoadNoticelData(source, 0, 1, out total).Cast<kp_tzd_glxx>().ToList();

            Assert.Equal(new[] { "BGD-1", "BGD-2" }, rows.Select(r => r.bgd_no));
            Assert.Equal(4m, rows[0].sl);
            Assert.Equal(2.5m, rows[0].hsdj);
            Assert.False(rows[0].tycflag);
            Assert.True(rows[1].tycflag);
            Assert.Equal(2, create.KpTzdData.Count);
            Assert.Empty(source);
        }

        /// <summary>The link dialog's notice save (AddedValuetaxKpTzdViewModel.SaveSubmit, modify) collects 013's MainSql and each
        /// line's MainChildSql as texts and runs them through UserDefineExecute: every statement runs with its own values, so a
        /// value holding a quote is stored as typed and an injected key changes nothing.</summary>
        [Fact]
        public void LinkDialogSaveStoresAQuotedValueAsTypedAndAnInjectedKeyChangesNothing()
        {
            var db = local.Db;
            local.CreateTables("Invoice.sql");
            db.ExecuteSql("insert into kp_tzd (Kptzs_no, ghs_id, je, se, jshj) values ('T1', 'old', 0, 0, 0), ('T2', 'old', 0, 0, 0)");
            db.ExecuteSql("insert into kp_tzd_glxx (uuid, je, se, jshj, kp_cmsxmc) values ('L1', 0, 0, 0, 'old'), ('L2', 0, 0, 0, 'old')");
            new InvoiceNotificationCreateViewModel();

            Save("G'1", "T1", "L1", "King's pens", 100m, 13m);
            Save("x", "T2' or '1'='1", "L2' or '1'='1", "x", 1m, 1m);

            var heads = db.ExecuteDataset("select ghs_id, jshj from kp_tzd order by Kptzs_no").Tables[0].Rows;
            Assert.Equal("G'1", heads[0]["ghs_id"]);
            Assert.Equal(113m, Convert.ToDecimal(heads[0]["jshj"]));
            Assert.Equal("old", heads[1]["ghs_id"]);
            var lines = db.ExecuteDataset("select kp_cmsxmc from kp_tzd_glxx order by uuid").Tables[0].Rows;
            Assert.Equal("King's pens", lines[0]["kp_cmsxmc"]);
            Assert.Equal("old", lines[1]["kp_cmsxmc"]);
        }

        /// <summary>The download's check detail (OpenDetailCommand) numbers its rows and keeps each buyer's tax number.</summary>
        [Fact]
        public void DownloadCheckDetailNumbersItsRowsAndKeepsTheBuyerTaxNumbers()
        {
            var download = new InvoiceDownloadViewModel();
            download.FpBQCollection = new System.Collections.ObjectModel.ObservableCollection<LannoRel.Model.FpInfoDetectEntity>
            {
                new LannoRel.Model.FpInfoDetectEntity { gfname = "甲公司", gfsbh = "91330000A" },
                new LannoRel.Model.FpInfoDetectEntity { gfname = "乙公司", gfsbh = "91330000B" }
            };

            download.OpenDetailCommand.Execute(null);

            Assert.Equal(new[] { "91330000A", "91330000B" }, download.FpBQCollection.Select(r => r.gfsbh));
            Assert.Equal(new[] { "01", "02" }, download.FpBQCollection.Select(r => r.No));
        }

        private static void Save(string supplier, string notice, string line, string item, decimal je, decimal se)
        {
            var dialog = new AddedValuetaxKpTzdViewModel { CurrentStatus = SeldaLix.CurrentStatus.Update };
            dialog.ghsData = new ghs { ghs_id = supplier };
            dialog.kptzs = notice;
            dialog.Sum_je = je;
            dialog.Sum_se = se;
            dialog.jshjXx = je + se;
            dialog.DeclarationsCollection = new System.Collections.ObjectModel.ObservableCollection<kp_tzd_glxx>
            {
                new kp_tzd_glxx { uuid = line, je = je, se = se, jshj = je + se, kp_cmsxmc = item }
            };
            dialog.SaveSubmit();
        }
    }
}
