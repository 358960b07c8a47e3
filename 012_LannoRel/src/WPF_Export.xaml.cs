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
    }
}
