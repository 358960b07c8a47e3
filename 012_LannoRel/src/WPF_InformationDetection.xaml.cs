/*
 * Code-behind for a MetroWindow: the constructor loads its XAML, and the mouse handler lets the
 * user drag the window with the left button held.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LannoRel
{
    /// <summary>
    /// WPF_InformationDetection.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_InformationDetection : MetroWindow
    {
        public WPF_InformationDetection()
        {
            this.InitializeComponent();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
