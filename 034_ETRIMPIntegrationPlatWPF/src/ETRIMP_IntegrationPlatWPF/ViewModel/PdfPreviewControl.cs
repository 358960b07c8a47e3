using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The PDF preview part whose visibility IntegrationPlatViewModel.GetPdfPreviewVisibility reads.
    /// </summary>
    public class PdfPreviewControl
    {
        public Visibility PdfPreviewVisibility { get; set; } = Visibility.Collapsed;
    }
}
