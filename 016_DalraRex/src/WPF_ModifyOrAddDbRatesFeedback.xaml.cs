/*
 * Code-behind for a WinModification-derived window whose only handler puts keyboard focus on sb_ym
 * and selects all of its content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;

namespace DalraRex
{
    /// <summary>
    /// WPF_ModifyOrAddDbRatesFeedback.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ModifyOrAddDbRatesFeedback : WinModification
    {
        public WPF_ModifyOrAddDbRatesFeedback()
        {
            InitializeComponent();
        }

        #region Window

        private void AddAndUpdateDbRatesFeedback(object sender, RoutedEventArgs e)
        {
            // Focus is moved first so the selection is made on the control that is about to take
            // input.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        #endregion
    }
}
