/*
 * Code-behind for a MahApps Metro window that gives each instance a fresh view model as its data
 * context, closes on a button click and moves when dragged by a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;



namespace JalraVel
{
    /// <summary>
    /// AutoUpdateCodeTable.xaml 的交互逻辑
    /// </summary>
    public partial class AutoUpdateCodeTable : MetroWindow
    {
        public AutoUpdateCodeTable()
        {
            InitializeComponent();
            // XAML bindings in this window resolve against this view model, created anew for every
            // window.
            DataContext = new ViewModel.AutoUpdateCodeTableViewModel();
           
        }

        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_Ana_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this event handler guarantees.
            this.DragMove();
        }

       
        
    }
}
