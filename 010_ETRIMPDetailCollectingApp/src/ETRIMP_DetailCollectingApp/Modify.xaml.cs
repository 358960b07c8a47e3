/*
 * A MahApps Metro window whose markup is loaded by the constructor; pressing the left mouse button
 * on the title element lets the user drag the window around the screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Modify.xaml 的交互逻辑
    /// </summary>
    public partial class Modify : MetroWindow
    {
        public Modify()
        {
            InitializeComponent();
        }

        private void title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, which holds here because
            // this runs from a left-button-down handler.
            this.DragMove();
        }
    }
}
