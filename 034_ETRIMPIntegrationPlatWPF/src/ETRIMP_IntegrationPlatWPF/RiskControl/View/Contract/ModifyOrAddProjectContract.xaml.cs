/*
 * Code-behind for a WinModification edit window. When the window loads, it puts keyboard focus in
 * the xmht_no field and fits the window's minimum height to its tab content. When a date picker's
 * calendar closes, focus moves on to the next input.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ETRIMP_Common;
using ElraDor.WPFControl;
using LiveCharts.Wpf;
using ElraDor.ResourceDic;
using System.Web.UI.WebControls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddProjectContract.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddProjectContract : WinModification
    {
        public ModifyOrAddProjectContract()
        {
            this.InitializeComponent();
            this.Loaded += OnLoaded;

        }
    
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this.xmht_no);
            this.xmht_no.SelectAll();
            // The width is bounded by MaxContentWidth and the height is left unbounded, so the
            // measured height is what the tab content needs at that width.
            Size availableSize = new Size(this.MaxContentWidth, double.PositiveInfinity);
            Size maxSize = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), availableSize, new Size(0, 120));
            double height = maxSize.Height;
            // The value is capped at MaxHeight so MinHeight never exceeds it. For example, a
            // measured height of 900 with a MaxHeight of 700 gives a MinHeight of 700.
            this.MinHeight = Math.Min(this.MaxHeight, height);
        }


        private void kg_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            jg_date.Focus();
        }

        private void jg_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            gq.Focus();
            gq.SelectAll();
        }

        private void qd_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            qdr.Focus();
            qdr.SelectAll();
        }
    }
}
