using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the batch-document add/modify window (BatchDocumentInsUpdVM is its DataContext).
    /// </summary>
    public partial class WPF_Motify : MetroWindow
    {
        public WPF_Motify()
        {
            InitializeComponent();
        }
    }
}
