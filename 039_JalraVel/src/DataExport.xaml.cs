/*
 * Code-behind for a MahApps Metro window that loads its XAML layout and lets the user move the
 * window by holding the left mouse button on a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Interop;
using MahApps.Metro.Controls;
using MessageBox = System.Windows.MessageBox;





namespace JalraVel
{
    /// <summary>
    /// DataExport.xaml 的交互逻辑
    /// </summary>
    public partial class DataExport : MetroWindow
    {
        public  DataExport()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
