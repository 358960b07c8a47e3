/*
 * Defines a Metro-styled window that the user can drag by pressing the mouse on one element and
 * close through another handler.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;


namespace ETRIMP_IntegrationPlatWPF {
	
	
	public partial class WinDeclare : MetroWindow {
		
		public WinDeclare() {
			InitializeComponent();
		}
		
		private void btnImpA_Click(object sender, MouseButtonEventArgs e) {
			// WPF's DragMove throws unless the left mouse button is down at the time of the call.
			DragMove();
		}
		
		private void btnImpE_Click(object sender, RoutedEventArgs e) {
			Close();
		}
	}
}
