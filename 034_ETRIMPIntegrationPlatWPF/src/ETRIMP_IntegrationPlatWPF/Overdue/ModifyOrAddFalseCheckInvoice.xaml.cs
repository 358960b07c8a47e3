/*
 * Code-behind for a WinModification dialog whose Loaded handler puts the caret in sb_ym with its
 * text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// ModifyOrAddFalseCheckInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddFalseCheckInvoice : WinModification
    {
        public ModifyOrAddFalseCheckInvoice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired from XAML; keyboard focus is set on Loaded because controls cannot take focus
        /// earlier.
        /// </summary>
        private void ctl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this.sb_ym);
            // Selecting the text lets the first keystroke replace the current value.
            sb_ym.SelectAll();
        }
    }
}
