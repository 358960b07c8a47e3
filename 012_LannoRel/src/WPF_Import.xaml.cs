using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the list import window (ImportViewModel is its DataContext).
    /// </summary>
    public partial class WPF_Import : MetroWindow
    {
        public WPF_Import()
        {
            InitializeComponent();
        }
    }
}
