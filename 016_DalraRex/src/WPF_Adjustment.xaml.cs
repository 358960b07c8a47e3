/*
 * Code-behind for the adjustment window: it builds the XAML tree, then gives it an
 * AdjustmentViewModel as data context, and two handlers let the user drag the window by its grid
 * and close it.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Entities;
using Entities.YCSBEntities;


namespace DalraRex
{
    /// <summary>
    /// Interaction logic for WPF_Adjustment.xaml
    /// </summary>
    public partial class WPF_Adjustment : MetroWindow
    {
        public WPF_Adjustment()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            DataContext = new ViewModel.AdjustmentViewModel();

        }

        #region Window methods

        private void Grid_MouseLeftButtonDown(object c, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which this handler's event
            // guarantees.
            this.DragMove();
        }

        private void btnClose_Click(object c, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
