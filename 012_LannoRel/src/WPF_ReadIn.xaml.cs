using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the read-in window (ReadInViewModel is its DataContext).
    /// </summary>
    public partial class WPF_ReadIn : MetroWindow
    {
        public WPF_ReadIn()
        {
            InitializeComponent();
        }
    }
}
