using System.Windows;
using System.Windows.Input;

namespace DalraRex
{
    /// <summary>
    /// WPF_ReadIn.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ReadIn : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_ReadIn()
        {
            InitializeComponent();
            // The openers tell the read-in which feedback it reads through ReadInFeedBackViewModel.instance (set by
            // its constructor).
            DataContext = new ViewModel.ReadInFeedBackViewModel();
        }

        /// <summary>
        /// Wired to the root Grid's MouseLeftButtonDown, so pressing anywhere on the window
        /// background starts a drag.
        /// </summary>
        private void WPF_ReadIn_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove only works while the left button is held down.
            this.DragMove();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
