using MahApps.Metro.Controls;

namespace SyneTia
{
    /// <summary>
    /// The program's shell (written for the build: the first commit names it, CertificationCollectingViewModel
    /// owns its dialogs to it and switches its MainContent): the window App opens, showing the collection
    /// screen (its XAML creates CertificationCollectingViewModel as DataContext and binds the screen's commands).
    /// </summary>
    public partial class WPFWindow_Main : MetroWindow
    {
        public WPFWindow_Main()
        {
            InitializeComponent();
        }
    }
}
