using MahApps.Metro.Controls;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
	public partial class Deduct : MetroWindow
	{
		public Deduct()
		{
			Deduct.InitializeWindow(this);
			this.InitializeComponent();
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove must be called while the left button is down, so it is wired to
			// MouseLeftButtonDown.
			this.DragMove();
		}
	}
}
