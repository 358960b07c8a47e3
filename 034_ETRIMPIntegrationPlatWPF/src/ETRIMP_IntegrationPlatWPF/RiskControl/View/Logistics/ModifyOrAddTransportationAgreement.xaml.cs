/*
 * WPF edit window that, when shown, sets its minimum height from the tab control's measured height
 * and focuses the first input, while each of three text boxes, when loaded, moves keyboard focus
 * to another field.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Logistics
{
    /// <summary>
    /// ModifyOrAddTransportationAgreement.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddTransportationAgreement : WinModification
    {
        public ModifyOrAddTransportationAgreement()
        {
            InitializeComponent();
        }

        private void WinModification_Loaded(object sender, RoutedEventArgs e)
        {
            //设置表体的最大高度
            var MaxSize = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(this.MaxContentWidth, double.PositiveInfinity), new Size(0, 120));
            double tabcontrolmaxheight = MaxSize.Height;
            // Clamped so MinHeight never exceeds MaxHeight, for example a measured 500 with
            // MaxHeight 400 gives 400.
            this.MinHeight = Math.Min(this.MaxHeight, tabcontrolmaxheight);

            Keyboard.Focus(this.xy_no);
            // Selecting all lets typing replace the existing value.
            this.xy_no.SelectAll();
        }

        /// <summary>
        /// Focus goes to lxr, not to the text box that raised the event.
        /// </summary>
        private void tbx_extr_2_Loaded(object sender, RoutedEventArgs e)
        {
            this.lxr.Focus();
        }

        private void tbx_extr_4_Loaded(object sender, RoutedEventArgs e)
        {
            this.acc_no.Focus();
        }

        private void tbx_extr_10_Loaded(object sender, RoutedEventArgs e)
        {
            this.end_date.Focus();
        }
    }
}
