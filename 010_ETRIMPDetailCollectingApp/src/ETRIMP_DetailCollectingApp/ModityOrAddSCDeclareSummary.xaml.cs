/*
 * A modification window built on WinModification whose load handler puts keyboard focus on the
 * sb_ym control and selects its whole content, so the user can start typing over it at once.
 */
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using ElraDor;
using ElraDor.ResourceDic.Windows;
using System.Windows;
using DetailEntities;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_ControlLibrary;


namespace ETRIMP_DetailCollectingApp
{
    public partial class ModityOrAddSCDeclareSummary : WinModification
    {
        public ModityOrAddSCDeclareSummary()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set first, then SelectAll runs, so the selection is visible and any typed
            // input replaces the existing value.
            Keyboard.Focus(this.sb_ym);
            this.sb_ym.SelectAll();
        }
    }
    
}
