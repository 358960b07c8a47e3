using System;
using System.Collections.ObjectModel;
using ETRIMP.Tests;
using Entities.InvoiceEntities;
using LannoRel.ViewModel;
using Xunit;

namespace LannoRel.Tests
{
    /// <summary>
    /// The batch documents tab (BatchDocumentsViewModel): its modify button opens the dialog (BatchDocumentInsUpdVM) on the
    /// grid's current row, and the dialog's save hands the saved row back through RefreshCollection(saved row, its key).
    /// </summary>
    [Collection("local database")]
    public class BatchDocumentsTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("lannorel-batch");

        public BatchDocumentsTests()
        {
            local.CreateTables("Invoice.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>A ticked row stays as it is when another row, the grid's current one, is modified and saved: the
        /// modified row shows its saved values.</summary>
        [Fact]
        public void ModifyingTheCurrentRowWhileAnotherIsTickedRefreshesTheModifiedRow()
        {
            var page = new BatchDocumentsViewModel();
            var a = new BatchDocumentsInvoice { jhfpd_ID = "A", cmcode = "C1", cmname = "钢材" };
            var b = new BatchDocumentsInvoice { jhfpd_ID = "B", cmcode = "C2", cmname = "布料" };
            page.FpdCollection = new ObservableCollection<BatchDocumentsInvoice> { a, b };
            a.Selected = true;
            page.SelectedDC.Add(a.jhfpd_ID, a);
            page.SelectedItem = b;

            var saved = new BatchDocumentsInvoice { jhfpd_ID = "B", cmcode = "C2", cmname = "棉布" };
            page.RefreshCollection(saved, "B");

            Assert.Same(a, page.FpdCollection[0]);
            Assert.Equal("钢材", page.FpdCollection[0].cmname);
            Assert.Same(saved, page.FpdCollection[1]);
            Assert.Same(saved, page.SelectedItem);
            Assert.Same(a, page.SelectedDC["A"]);
        }
    }
}
