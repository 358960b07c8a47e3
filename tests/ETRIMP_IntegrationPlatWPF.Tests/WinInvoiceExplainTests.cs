/*
 * Tests that the white-list invoice explanation view model exports its ledger list to a workbook.
 * The workbook is written into a per-instance temp folder. Its file name is checked for the page
 * header, and its row count for one row per entry.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Entities.MatchingDocuments;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using WelveLio;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The white-list invoice explanation dialog (WinInvoiceExplain) exports its ledger list to a
    /// workbook under the page's header.
    /// </summary>
    [Collection("platform files")]
    public class WinInvoiceExplainTests : IDisposable
    {
        /// <summary>
        /// A new folder name per instance keeps runs apart; Dispose deletes it only if the export
        /// created it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "jt034-inv-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void Ledger_list_is_exported_one_row_per_entry()
        {
            WinInvoiceExplainViewModel vm = new WinInvoiceExplainViewModel();
            vm.WinCauseDescriptionList = new ObservableCollection<Ledger> { new Ledger { yw_no = "Y1" }, new Ledger { yw_no = "Y2" } };
            vm.ExcelHelper = new ExcelHelper(dir + Path.DirectorySeparatorChar);

            string path;
            Assert.True(vm.DataExport(out path));

            // The page header appears in the file name, so only the name is checked, not the
            // folder.
            Assert.Contains("白名单发票链条汇总表", Path.GetFileName(path));
            Assert.Equal(2, new ExcelHelper(path).ExcelImport().Tables[0].Rows.Count);
        }
    }
}
