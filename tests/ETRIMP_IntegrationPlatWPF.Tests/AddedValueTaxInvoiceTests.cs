using System;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The VAT invoice form (AddedValueTaxInvoiceVM): clearing the ticks, as Initial, save and edit do.
    /// </summary>
    [Collection("platform files")]
    public class AddedValueTaxInvoiceTests : IDisposable
    {
        private readonly LocalDatabase local;

        public AddedValueTaxInvoiceTests()
        {
            local = new LocalDatabase("jt034-m82c1");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Clearing_the_ticks_unticks_the_rows_once()
        {
            AddedValueTaxInvoiceVM vm = new AddedValueTaxInvoiceVM();
            kp_tzd_glxx row = new kp_tzd_glxx { Zj = true };
            vm.DeclarationsCollection = new ObservableCollection<kp_tzd_glxx> { row };
            int cleared = 0;
            // A second clearing inside the first is stopped here, so a loop ends as a failed test.
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsAllSelected" && ++cleared > 1)
                    throw new InvalidOperationException("ClearCheckBox ran again inside itself");
            };

            vm.ClearCheckBox();

            Assert.Equal(1, cleared);
            Assert.False(row.Zj);
        }
    }
}
