// The invoice-detail window's view model as its openers reach it (ProduceAutotrophyViewModel.JumpCommandsAndFiles: win.AllData).
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WinExportViewDetails
    {
        /// <summary>the window's view model (its DataContext)</summary>
        public WinExportDetialViewModel AllData
        {
            get { return (WinExportDetialViewModel)DataContext; }
        }
    }
}
