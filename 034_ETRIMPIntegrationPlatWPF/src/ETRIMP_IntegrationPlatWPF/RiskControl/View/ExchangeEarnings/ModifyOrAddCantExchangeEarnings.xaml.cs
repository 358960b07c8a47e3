/*
 * Code-behind for a WPF dialog that attaches its view model on construction. On load it focuses
 * the first input and sizes the window from its tab content. After a date is picked, it moves
 * input to the note field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using Size = System.Windows.Size;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.ExchangeEarnings
{
    /// <summary>
    /// ModifyOrAddCantExchangeEarnings.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCantExchangeEarnings
    {
        public ModifyOrAddCantExchangeEarnings()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.ExchangeEarnings.ModifyOrAddCantExchangeEarningsVM(); // the opener takes its view model from DataContext
        }

        private void ModifyOrAddCantExchangeEarnings_OnLoaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
            // Measures the first TabControl found among the visual children, with width limited to
            // MaxContentWidth and height unbounded, so the result is the height the tabs need.
            double maxHeight = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(this.MaxContentWidth, Double.PositiveInfinity), new Size(0,120)).Height;
            // Capping at MaxHeight keeps MinHeight from exceeding it: content needing 900 with
            // MaxHeight 700 gives MinHeight 700.
            this.MinHeight = Math.Min(this.MaxHeight, maxHeight);
        }

        private void htsh_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            note.Focus();
            // Selecting all the note text lets typing replace it directly.
            note.SelectAll();
        }
    }
}
