using System.Windows;
using ETRIMP.Tests;
using Xunit;
using ZaltaVik.ViewModel;

namespace ZaltaVik.Tests
{
    /// <summary>
    /// The exemption list of the start window (ExemptionTaxViewModel, which DeclarationProgressViewModel creates) and the
    /// reset of its defaults that every 预申报 / 正式申报 / tab switch runs (SetDefualtValue): 电子底单上传 stays shown where
    /// the program's settings show it (DetecZCSB, with a saved current date). The window's switch itself builds a grid
    /// column of WPF panels, which Mono cannot load.
    /// </summary>
    public class DQUploadTests
    {
        [Fact]
        public void UploadStaysShownAfterTheDefaultsAreReset()
        {
            using (LocalDatabase local = new LocalDatabase("zaltavik-dq"))
            {
                local.CreateTables("FeedbackReadIn.sql");
                ExemptionTaxViewModel vm = new ExemptionTaxViewModel();
                Assert.Equal(Visibility.Visible, vm.DQUploadVisibility);

                vm.SetDefualtValue();

                Assert.Equal(Visibility.Visible, vm.DQUploadVisibility);
            }
        }
    }
}
