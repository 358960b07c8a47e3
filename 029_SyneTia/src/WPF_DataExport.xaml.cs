/*
 * A MetroWindow that builds its XAML-defined content and lets the user drag the window after
 * pressing the left mouse button.
 */
namespace SyneTia
{
	using SyneTia.ViewModel;
	using MahApps.Metro;
	using MahApps.Metro.Controls;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using MahApps.Metro.Controls.Dialogs;

	public partial class WPF_DataExport : MetroWindow
	{
		public WPF_DataExport()
		{
            InitializeComponent();
		}

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this event ensures; the window follows
            // the mouse until release.
            this.DragMove();
        }
    }
}
