/*
 * Window code-behind that can be dragged with the left mouse button and closes on its OK button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.SqlClient;
using ETRIMP_BusinessLogic;
using Entities;

namespace TelriRix
{
    /// <summary>
    /// WPF_HGCodeSelection.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_HGCodeSelection : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_HGCodeSelection()
        {
            InitializeComponent();
        }

        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which is true here because it runs from a
            // MouseLeftButtonDown handler.
            this.DragMove();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult.
            this.Close();
        }
    }
}
