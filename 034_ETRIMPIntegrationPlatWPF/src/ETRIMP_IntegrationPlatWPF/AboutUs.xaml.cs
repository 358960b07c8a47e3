/*
 * A window whose button closes it and whose grid lets the user drag it by holding the left mouse
 * button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// AboutUs.xaml 的交互逻辑
    /// </summary>
    public partial class AboutUs : MetroWindow
    {
        public AboutUs()
        {
            InitializeComponent();
        }
      
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so it is called from this
            // handler.
            this.DragMove();
        }
    }
}
