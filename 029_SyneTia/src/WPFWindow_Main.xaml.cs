using MahApps.Metro.Controls;

namespace SyneTia
{
    /// <summary>
    /// The program's shell (written for the build: the first commit names it, CertificationCollectingViewModel
    /// owns its dialogs to it and switches its MainContent): the window App opens, with the collection
    /// screen's view model as its DataContext.
    /// </summary>
    public partial class WPFWindow_Main : MetroWindow
    {
        public WPFWindow_Main()
        {
            InitializeComponent();
        }
    }
}
