/*
 * Window code-behind that sets a new view model, sizes itself on load and walks keyboard focus
 * through its fields. On load it measures the tab control to set a minimum height, then focuses
 * and selects xy_no; each date picker's calendar closing moves focus to the next field, ending at
 * note.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CaldaNia;
using System.Windows.Threading;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Logistics
{
    /// <summary>
    /// ModifyOrAddForwarderAgreement.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddForwarderAgreement : WinModification
    {
        public ModifyOrAddForwarderAgreement()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics.ModifyOrAddForwarderAgreementVM(); // the opener takes its view model from DataContext
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Width is capped at MaxContentWidth and height left unbounded, so the measured height
            // is the content's natural height.
            Size size = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(MaxContentWidth, double.PositiveInfinity), new Size(0, 120));
            Keyboard.Focus(xy_no);
            xy_no.SelectAll();
            var height = size.Height;
            // Clamped so MinHeight never exceeds MaxHeight; e.g. a measured 900 with MaxHeight 700
            // gives MinHeight 700.
            MinHeight = Math.Min(MaxHeight, height);
        }

        private void QdDate_OnCalendarClosed(object sender, RoutedEventArgs e)
        {
            st_date.Focus();
        }
        private void StDate_OnCalendarClosed(object sender, RoutedEventArgs e)
        {
            end_date.Focus();
        }
        private void EndDate_OnCalendarClosed(object sender, RoutedEventArgs e)
        {
            note.Focus();
            this.note.SelectAll();
        }
    }

}
