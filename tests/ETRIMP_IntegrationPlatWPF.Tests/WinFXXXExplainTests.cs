/*
 * Tests the repeated-invoice explanation view model. After both lists are set, Inital merges the
 * flagged lines, then the unflagged ones, into WinCauseDescriptionList, setting jycf and clearing
 * the text of unflagged lines. DataExport then writes that list through the assigned ExcelHelper.
 * Reading the workbook back counts the rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DetailEntities.WM;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using WelveLio;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The repeated-invoice explanation dialog (WinFXXXExplain): in declaration mode the flagged
    /// and unflagged purchase lines are listed together, and the list is exported to a workbook.
    /// </summary>
    [Collection("platform files")]
    public class WinFXXXExplainTests : IDisposable
    {
        /// <summary>
        /// A new folder name per instance keeps runs apart; Dispose deletes it recursively only if
        /// the export created it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "jt034-fxxx-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        private static PurchaseDetailDeclarationEntity Line(string ldlpNo)
        {
            // Every line starts with jycfText "x", so the test can see Inital clear it on the
            // unflagged line.
            return new PurchaseDetailDeclarationEntity { ldlp_no = ldlpNo, jycfText = "x" };
        }

        [Fact]
        public void Declaration_mode_lists_flagged_then_unflagged_lines_and_exports_them()
        {
            WinFXXXExplainViewModel vm = new WinFXXXExplainViewModel();
            vm.CffxxxCollections = new List<PurchaseDetailDeclarationEntity> { Line("A1"), Line("A2") };
            vm.WxcffxxxCollections = new List<PurchaseDetailDeclarationEntity> { Line("B1") };
            vm.Inital();

            Assert.Equal(new[] { "A1", "A2", "B1" }, new[] { vm.WinCauseDescriptionList[0].ldlp_no, vm.WinCauseDescriptionList[1].ldlp_no, vm.WinCauseDescriptionList[2].ldlp_no });
            Assert.True(vm.WinCauseDescriptionList[1].jycf);
            Assert.False(vm.WinCauseDescriptionList[2].jycf);
            // B1 was built with "x" but is expected to read "", because it came from the unflagged
            // list.
            Assert.Equal("", vm.WinCauseDescriptionList[2].jycfText);

            // The folder path ends with a separator for the helper; HeaderPageContext "cffx" picks
            // the page header the export uses.
            vm.ExcelHelper = new ExcelHelper(dir + Path.DirectorySeparatorChar);
            vm.HeaderPageContext = "cffx";
            string path;
            Assert.True(vm.DataExport(out path));
            Assert.True(File.Exists(path));
            // Reading the exported file back must give one row per list entry: 3.
            Assert.Equal(3, new ExcelHelper(path).ExcelImport().Tables[0].Rows.Count);
        }
    }
}
