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
    /// notices tab's create tab making its rows to invoice from the notice source rows.
    /// </summary>
    [Collection("local database")]
    public class HubTests : IDisposable
    {
        private readonly string dir;

        public HubTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "lannorel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "lannorel-key" };
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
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
    }
}
