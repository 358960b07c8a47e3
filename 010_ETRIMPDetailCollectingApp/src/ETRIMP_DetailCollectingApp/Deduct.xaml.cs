using MahApps.Metro.Controls;
using System.Windows;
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

		/// <summary>
		/// The obfuscated build's start hook for this window; its body stands nowhere in the
		/// repository, so it does nothing here.
		/// </summary>
		private static void InitializeWindow(Window window)
		{
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove must be called while the left button is down, so it is wired to
			// MouseLeftButtonDown.
			this.DragMove();
		}
	}
}
