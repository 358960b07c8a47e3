/*
 * Code-behind for a MahApps Metro window that loads its XAML layout and lets the user move the
 * window by dragging a grid with the left mouse button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Threading;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using ElraDor.UserControls;

namespace LannoRel
{
    /// <summary>
    /// Interaction logic for WPF_OffsetBillUpdate.xaml
    /// </summary>
    public partial class WPF_OffsetBillUpdate : MetroWindow
    {
        #region -- Constructor
        public WPF_OffsetBillUpdate()
        {
            // Builds the XAML-declared elements, so it must run before any of them are touched.
            InitializeComponent();
        }
        #endregion

        #region -- Events
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button held, which this event guarantees, and returns on
            // release.
            this.DragMove();
        }
        #endregion
    }
}
