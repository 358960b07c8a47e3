/*
 * Edits customer details in a modification window. On load it focuses the first field and sizes
 * the window from the tab control's measured content heights. Closing either date picker moves
 * focus to the next field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    public partial class ModifyOrAddCustomerInfo : WinModification
    {
        public ModifyOrAddCustomerInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(nsrdj_no);
            nsrdj_no.SelectAll();

            // Both measurements below use the same width limit and the same extra size, so their
            // heights can be compared.
            TabControl tabControl = ControlsHelper.GetVisualChild<TabControl>(this);
            Size maxSize = ControlsHelper.GetMaxSize(tabControl, new Size(MaxContentWidth, double.PositiveInfinity), new Size(0d, 120d));
            double maxContentHeight = maxSize.Height;
            Size minSize = ControlsHelper.GetContentMinSize(tabControl, new Size(MaxContentWidth, double.PositiveInfinity), new Size(0d, 120d));
            double minContentHeight = minSize.Height;

            // If the heights differ by more than 100, the window height is fixed. For example, min
            // 300 and max 500 give 400, unless MaxHeight is smaller.
            if (maxContentHeight - minContentHeight > 100d)
            {
                double height = Math.Min(MaxHeight, minContentHeight + 100d);
                MinHeight = height;
                MaxHeight = height;
            }
            else
            {
                // Otherwise only the floor is raised, so the window can still grow.
                MinHeight = Math.Min(MaxHeight, maxContentHeight);
            }
        }

        private void rdxx_sq_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Once a date is picked, typing goes on in the next field with its text selected.
            rdxx_name.Focus();
            rdxx_name.SelectAll();
        }

        private void rdxx_gsdjz_fzrq_CalendarClosed(object sender, RoutedEventArgs e)
        {
            rdxx_gsdjz_yxq.Focus();
            rdxx_gsdjz_yxq.SelectAll();
        }
    }
}
