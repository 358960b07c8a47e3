/*
 * Code-behind for a MetroWindow bound to a new TradeFeedbackViewModel, set as DataContext after
 * the XAML loads; its only other logic moves the window while the left mouse button is held on a
 * grid.
 */
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_Common;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using HtmlAgilityPack;
using DalraRex.Model;

namespace DalraRex
{
    /// <summary>
    /// WPF_ProcessingTradeFeedback.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ProcessingTradeFeedback : MetroWindow
    {
        public WPF_ProcessingTradeFeedback()
        {
            this.InitializeComponent();
            // Each window gets its own view model instance, so no state is shared between open
            // windows.
            DataContext = new ViewModel.TradeFeedbackViewModel();
        }

        private void Grid_MouseLeftButtonDown(object c, MouseButtonEventArgs e)
        {
            // WPF's DragMove requires the left button to be down, which holds inside this handler.
            this.DragMove();
        }   
    }
}
