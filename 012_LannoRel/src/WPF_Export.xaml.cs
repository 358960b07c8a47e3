using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the export window (ExportViewModel is its DataContext).
    /// </summary>
    public partial class WPF_Export : MetroWindow
    {
        public WPF_Export()
        {
            InitializeComponent();
        }

        /// <summary>the dialog's view model (its DataContext), as the red-letter query tab reads it</summary>
        public LannoRel.ViewModel.ExportViewModel viewModel { get { return DataContext as LannoRel.ViewModel.ExportViewModel; } }
    }
}
