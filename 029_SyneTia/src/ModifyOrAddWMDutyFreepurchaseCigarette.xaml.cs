/*
 * Code-behind for a modification window derived from WinModification. On load it puts keyboard
 * focus in the ss_ym field and selects all its text, so the first typed characters replace the
 * current value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities.CustomsDeclaration;

namespace SyneTia
{
    /// <summary>
    /// ModifyOrAddWMDutyFreepurchaseCigarette.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddWMDutyFreepurchaseCigarette : WinModification
    {
        public ModifyOrAddWMDutyFreepurchaseCigarette()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(this.ss_ym);
			this.ss_ym.SelectAll();
		}
	}
}
