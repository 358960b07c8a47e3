/*
 * Code-behind for a MetroWindow built from XAML that the user can drag by a grid and dismiss with
 * a close button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using EvmeBex;
using System.Data.SqlClient;
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
	/// <summary>
	/// Interaction logic for FTCSPrint.xaml
	/// </summary>
	public partial class FTCSPrint : MetroWindow
	{
		public FTCSPrint()
		{
			this.InitializeComponent();
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			base.DragMove();
		}

		private void BtnClose_Click(object sender, RoutedEventArgs e)
		{
			// A closed Window cannot be shown again; a new instance is needed.
			base.Close();
		}
	}
}
