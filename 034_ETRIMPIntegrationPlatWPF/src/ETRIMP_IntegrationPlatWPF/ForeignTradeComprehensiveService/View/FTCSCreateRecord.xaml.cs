/*
 * Code-behind for a borderless Metro-styled window: the constructor loads the XAML layout, one
 * mouse handler lets the user drag the window, and one button handler closes it.
 */
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// FTCSCreateRecord.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSCreateRecord : MetroWindow
    {
        public FTCSCreateRecord()
        {
            InitializeComponent();
        }
        private void Drag(object sender, MouseButtonEventArgs e)

        {

            // DragMove only works while the left mouse button is held down; WPF throws otherwise.
            this.DragMove();

        }

        private void Button_Click( object sender,  RoutedEventArgs e)
        {

            this.Close();
        }




    }
}
