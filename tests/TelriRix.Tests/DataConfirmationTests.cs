using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Entities.CustomsDeclaration;
using ETRIMP.Tests;
using TelriRix.Model;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// 数据确认 (CustomsDeclarationVM.Commands GetCheckData(false) hands the chosen lines to WPF_DataCheck's DataCheckVM, whose
    /// worker runs .DataConfirmation DataDataConfirmation) on a temporary local database made from the shipped schema files. Mono's
    /// dispatcher lacks Invoke(Action) and refuses Invoke/BeginInvoke(Delegate, object[]), which the stages call on their
    /// way (the rate check CheckRatesing, the state mark SetItemState), so each test runs the stages up to there.
    /// </summary>
    public class DataConfirmationTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DataConfirmationTests()
        {
            local = new LocalDatabase("sjqr-key");
            local.CreateTables("CustomsDeclaration.sql", "TelriRix.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// The first stage (.DataConfirmation CheckFlag) reads the lines of the chosen lines' waybills through the shipped view
        /// f_CustomsDeclarationForExport_Stat and passes its type and tip checks (the two types it lets pass are hidden
        /// strings, empty here, so the lines carry an empty DBF code); its rate check is where Mono stops it.
        /// </summary>
        [Fact]
        public void TheFirstStageReadsTheLinesOfTheChosenWaybillsThroughTheView()
        {
            local.Db.ExecuteSql("insert into t_ckbgd_info (ckbgd_ID, bgd_no, spxh, WaybillInfoID, dbfcode) values ('c1', 'B1', '1', '7', ''), ('c2', 'B1', '2', '7', ''), ('c3', 'B2', '1', '9', '')");
            DataCheckVM vm = new DataCheckVM();
            vm._customsDeclarationCopy = new List<CustomsDeclarationForExport> { new CustomsDeclarationForExport { ckbgd_ID = "c1", WaybillInfoID = "7" } };
            vm._cargoOrProduct = Inquire.Cargo;

            Assert.IsType<MissingMethodException>(Assert.ThrowsAny<Exception>(() => vm.CheckFlag()).InnerException);

            IList<CustomsDeclarationForExportDataConfirm> read = (IList<CustomsDeclarationForExportDataConfirm>)typeof(DataCheckVM).GetField("confirmExports", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            Assert.Equal(new[] { "c1", "c2" }, read.Select(l => l.Cdid).OrderBy(id => id).ToArray());
            Assert.False(vm.IsOpen_FlyDataChecked);
        }

        /// <summary>
        /// After the first stage, 所属年月 opens the month flyout when no month is typed; its 确定 starts the confirmation
        /// again, which goes on to 数据处理 (there the rate stage's table is a hidden string, so it fails, and its error
        /// path's state mark is refused by Mono's dispatcher).
        /// </summary>
        [Fact]
        public void WithoutAMonthTheConfirmationWaitsAndTheMonthsConfirmTakesItOnToTheProcessing()
        {
            DataCheckVM vm = new DataCheckVM();
            vm.CheckBgdItem = CheckBgdItem.数据检查;
            vm.CheckBgdStatus = CheckBgdStatus.Succeed;

            vm.DataDataConfirmation();

            Assert.True(vm.IsOpen_FlyBelongYearMonth);
            Assert.Equal(CheckBgdItem.所属年月, vm.CheckBgdItem);

            vm.DeclarationYearMonth = "202401";
            Record.Exception(() => vm.DataDataConfirmation());

            Assert.False(vm.IsOpen_FlyBelongYearMonth);
            Assert.Equal(CheckBgdItem.数据处理, vm.CheckBgdItem);
        }
    }
}
