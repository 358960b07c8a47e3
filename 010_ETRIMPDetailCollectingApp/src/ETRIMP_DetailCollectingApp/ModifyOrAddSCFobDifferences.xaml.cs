using ElraDor.ResourceDic.Windows;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
	public partial class ModifyOrAddSCFobDifferences : WinModification
	{
		public ModifyOrAddSCFobDifferences()
		{
			PrepareWindow(this);
			InitializeComponent();
			DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdCysmViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
		}

		/// <summary>
		/// The obfuscated build's start hook for this window; its body stands nowhere in the
		/// repository, so it does nothing here.
		/// </summary>
		private static void PrepareWindow(Window window)
		{
		}

		/// <summary>
		/// Focuses the first field and selects its text on load, so typing replaces the existing
		/// value when editing.
		/// </summary>
		private void InvBilling_Loaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(sb_ym);
			sb_ym.SelectAll();
		}
	}
}
