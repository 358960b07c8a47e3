/*
 * Code-behind for a MetroWindow that can be dragged by a left mouse press on the element wired to
 * gri_MouseLeftButtonDown, and that closes when its save-click handler runs.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// InformationDetection.xaml 的交互逻辑
    /// </summary>
    public partial class InformationDetection : MetroWindow
    {
  
        public InformationDetection()
        {
            InitializeComponent();
        }

        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// This handler only closes the window; nothing is saved here or returned to the caller.
        /// </summary>
        private void MetroWindow_BtnSaveClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
