/*
 * WPF user control code-behind; the constructor loads the layout from the paired XAML markup, and
 * two date picker event handlers follow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Logistics
{
    public partial class CustomsDeclaration : System.Windows.Controls.UserControl
    {
        public CustomsDeclaration()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }

        private void DatePicker_CalendarClosed_1(object sender, RoutedEventArgs e)
        {

        }

        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
