/*
 * Log window whose layout comes from the XAML loaded in the constructor; the user drags it by a
 * grid and closes it with a button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    public partial class UpDownLoadLog : MetroWindow
    {

        public UpDownLoadLog()
        {
            InitializeComponent();
        }
       

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, which this handler guarantees.
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
