/*
 * Code-behind for a MahApps Metro window: the constructor loads the markup, the cancel button
 * closes the window, and a left-button press on a grid drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Entities;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// EnterpriseInfo.xaml 的交互逻辑
    /// </summary>
    ///
    public partial class EnterpriseInfo : MahApps.Metro.Controls.MetroWindow, IComponentConnector
    {
        public EnterpriseInfo()
        {
            this.InitializeComponent();

        }



        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            EnterpriseInfoWindow.Close();//当前窗口
        }
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           // DragMove needs the left mouse button held down, which this MouseLeftButtonDown
           // handler ensures; it returns once the button is released.
           this.DragMove();
        }

       
    }
}
