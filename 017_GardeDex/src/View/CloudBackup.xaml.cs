/*
 * Code-behind for a window that binds itself to a new DataBackUpViewModel and handles two things:
 * its close button and dragging by its header.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using ETRIMP_Common;

namespace GardeDex.View
{
    /// <summary>
    /// Interaction logic for CloudBackup.xaml
    /// </summary>
    public partial class CloudBackup
    {
        public CloudBackup()
        {
            InitializeComponent();
            // This is set after InitializeComponent, so bindings declared in the XAML resolve
            // against this new view model.
            DataContext = new GardeDex.ViewModel.DataBackUpViewModel();
        }
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Head_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which this handler's event
            // guarantees.
            DragMove();
        }
    }
}
