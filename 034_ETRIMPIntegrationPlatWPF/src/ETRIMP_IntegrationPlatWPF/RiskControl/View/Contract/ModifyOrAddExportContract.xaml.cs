/*
 * Code-behind for a modification window: builds the XAML layout and, on load, puts keyboard focus
 * in a text field with its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatWPF;
using DradaZo;
using DetailEntities;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddExportContract.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddExportContract : WinModification
    {
        public ModifyOrAddExportContract()
        {
            InitializeComponent();

         
        }
        
        /// <summary>
        /// Loading of fj_name moves focus to xmht_no, not to the sender.
        /// </summary>
        private void fj_name_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
            xmht_no.SelectAll();
        }
        /// <summary>
        /// Selecting all lets the first keystroke replace the existing text.
        /// </summary>
        private void jbr_Loaded(object sender, RoutedEventArgs e)
        {
            jbr.Focus();
            jbr.SelectAll();
        }
    }
}
