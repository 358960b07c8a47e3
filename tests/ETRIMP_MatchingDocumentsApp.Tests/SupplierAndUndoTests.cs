using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DetailEntities.WM;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using Xunit;

namespace ETRIMP_MatchingDocumentsApp.Tests
{
    /// <summary>
    /// The supplier dialog's first opening and the foreign-payment undo's link updates.
    /// </summary>
    public class SupplierAndUndoTests
    {
        /// <summary>
        /// The supplier maintenance window (WPF_SupplierMaintain) creates SpecialCompanyViewModel; with no option file
        /// yet, its defaults are written and must also be listed, else confirming saves an empty list over them.
        /// </summary>
        [Fact]
        public void SupplierDialogOpenedWithoutTheOptionFileListsTheDefaultSuppliers()
        {
            string written = AppDomain.CurrentDomain.BaseDirectory + "DataBaseSet.xml";
            bool existed = File.Exists(written);
            Assert.False(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "option.xml"));
            try
            {
                var dialog = new SpecialCompanyViewModel();

                Assert.Equal(new[] { "江阴兴澄合金材料有限公司", "上海宝钢集团公司" }, dialog.KhhCollection.Select(k => k.khh_mc).ToArray());
            }
            finally
            {
                if (!existed) File.Delete(written);
            }
        }

        /// <summary>
        /// The foreign-payment undo (RevocationViewModel.ExecuteRevocation) queues the link updates of its detail rows,
        /// then the delete, and runs them all. A row whose invoice number is too short must stop the undo, not leave
        /// the later rows' updates out while the delete still runs.
        /// </summary>
        [Fact]
        public void UndoLinkUpdatesStopOnATooShortInvoiceNumberInsteadOfSkippingTheRest()
        {
            var undo = new RevocationViewModel();
            var rows = new List<dbts_info>
            {
                new dbts_info { zyfp_no = "330000000112345678", bgd_no = "530120240001" },
                new dbts_info { zyfp_no = "3300000002", bgd_no = "530120240002" },
                new dbts_info { zyfp_no = "330000000312345678", bgd_no = "530120240003" },
            };

            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => undo.UpdateFpcodeAndCkbgd_Wzf("1,2,3", rows));
        }
    }
}
