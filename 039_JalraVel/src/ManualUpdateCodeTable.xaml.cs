/*
 * Code-behind for a Metro window that binds to a new ManualUpdateCodeTableViewModel and handles
 * its own dragging and closing.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using JalraVel.ViewModel;

namespace JalraVel
{
    /// <summary>
    /// ManualUpdateCodeTable.xaml 的交互逻辑 (the window of ManualUpdateCodeTable.g.cs as a XAML pair)
    /// </summary>
    public partial class ManualUpdateCodeTable : MetroWindow
    {
        public ManualUpdateCodeTable()
        {
            InitializeComponent();
            DataContext = new ManualUpdateCodeTableViewModel();
        }

        private void HeaderGrid_MouseLeftButtonDown(object o, MouseButtonEventArgs s)
        {
            // DragMove needs the left button held down, which this MouseLeftButtonDown handler
            // ensures, so the header grid can move the window.
            this.DragMove();
        }

        private void CloseButton_Click(object o, RoutedEventArgs s)
        {
            this.Close();
        }
    }
}
