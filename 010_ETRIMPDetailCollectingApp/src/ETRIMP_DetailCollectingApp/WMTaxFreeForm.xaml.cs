/*
 * Code-behind for a borderless Metro window that the user can drag by its grid.
 */
using System.Windows;
using System.Windows.Input;
namespace ETRIMP_DetailCollectingApp
{
	/// <summary>
	/// WMTaxFreeForm.xaml 的交互逻辑
	/// </summary>
	public partial class WMTaxFreeForm : MahApps.Metro.Controls.MetroWindow
	{
        public WMTaxFreeForm()
		{
			this.InitializeComponent();
		}

        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is valid only while the left mouse button is pressed.
            this.DragMove();
        }
	}
}
