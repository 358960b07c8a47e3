/*
 * Metro-styled window the user can drag by its title area.
 */
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace ZaltaVik
{
	public partial class WinYZQFK : MetroWindow
	{
		public WinYZQFK()
		{
			RuntimeHook(this);
			InitializeComponent();
		}

		private void TitleArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove works only while the left button is held down.
			DragMove();
		}
	}
}
