using System.Windows;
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

        /// <summary>
        /// whether the window shows its "add" icon (set by the batch-document list before showing it)
        /// </summary>
        public Visibility IsAddIcoVisibility { get; set; }
    }
}
