/*
 * Code-behind for a Metro-styled window that only loads its XAML, drags the window on a
 * left-button press over the wired element, and closes it from the cancel button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// FTCSPrint.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSPrint : MetroWindow
    {
        public FTCSPrint()
        {
            InitializeComponent();
        }

        private void gri_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
