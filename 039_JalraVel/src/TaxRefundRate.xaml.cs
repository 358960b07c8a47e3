/*
 * Code-behind for a window that sets its view model on creation and handles minimize, title drag
 * and close events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace JalraVel
{
    public partial class TaxRefundRate : MetroWindow
    {
        public TaxRefundRate()
        {
            InitializeComponent();
            DataContext = new ViewModel.TaxRefundRateLogicViewModel();
        }

        #region 버튼 이벤트

        private void btnMinWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void DragMoveTitle(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // The parameterless call resolves to the window's own Close and not to this handler,
            // because their parameter lists differ.
            Close();
        }

        #endregion
    }
}
