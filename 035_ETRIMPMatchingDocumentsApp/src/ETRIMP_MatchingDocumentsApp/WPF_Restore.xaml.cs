/*
 * Window code-behind that binds its view to a fresh RestoreViewModel and lets the user drag the
 * window by pressing on a grid.
 */
using ZalraRel;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using DetailEntities;
using ETRIMP_Common;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// WPF_Restore.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Restore : MetroWindow
    {
        public WPF_Restore()
        {
            InitializeComponent();
            DataContext = new ViewModel.RestoreViewModel();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button held down, which this event guarantees.
            this.DragMove();
        }

    }

}
