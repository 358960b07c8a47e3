/*
 * Code-behind for the EnterpriseInformation MahApps Metro window, which closes from its close
 * button and can be dragged by pressing on its grid.
 */
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// SuggestOption.xaml 的交互逻辑
    /// </summary>
    public partial class EnterpriseInformation : MahApps.Metro.Controls.MetroWindow
    {
        public EnterpriseInformation()
        {
            InitializeComponent();

        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so it runs from the MouseLeftButtonDown
            // handler.
            DragMove();
        }
    }
}
