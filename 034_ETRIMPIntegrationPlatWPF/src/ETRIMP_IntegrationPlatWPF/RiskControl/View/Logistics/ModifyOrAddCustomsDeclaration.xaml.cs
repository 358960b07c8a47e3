/*
 * Code-behind for a modification window that only steers keyboard focus: it focuses and selects
 * xy_no on load, then moves focus to a set control whenever a date picker's drop-down closes.
 */
using ElraDor.ResourceDic.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Logistics
{
    /// <summary>
    /// ModifyOrAddCustomsDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCustomsDeclaration : WinModification
    {
        public ModifyOrAddCustomsDeclaration()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // SelectAll after focusing lets typing replace the existing text.
            Keyboard.Focus(xy_no);
            xy_no.SelectAll();
        }

        private void StartDatePicker_DropDownClosed(object sender, EventArgs e)
        {
            // Once a date is picked, focus jumps to note with its text selected.
            note.Focus();
            note.SelectAll();
        }

        private void EndDatePicker_DropDownClosed(object sender, EventArgs e)
        {
            end_date.Focus();
        }

        private void AccidentDatePicker_DropDownClosed(object sender, EventArgs e)
        {
            // Focus moves to st_date, not to this handler's own picker.
            st_date.Focus();
        }
    }
}
