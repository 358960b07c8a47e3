/*
 * A validating window that keeps a running count of validation errors in its own ErrorCount
 * attached property, and helps editing in a DataGrid by moving focus to the text box inside a
 * focused cell and selecting its text.
 */
using ElraDor.ResourceDic.Helper;
using LannoRel.ViewModel;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LannoRel
{
    public partial class WPF_DataCheck : MetroWindow
    {
        public static readonly DependencyProperty ErrorCountProperty;
        private int _errorCount = 0;

        public WPF_DataCheck()
        {
            InitializeComponent();
        }
        static WPF_DataCheck()
        {
            ErrorCountProperty = DependencyProperty.RegisterAttached("ErrorCount", typeof(int), typeof(WPF_DataCheck), new UIPropertyMetadata(0));

        }
        #region
        public static int GetErrorCount(DependencyObject obj)
        {
            return (int)obj.GetValue(ErrorCountProperty);
        }
        public static void SetErrorCount(DependencyObject obj, int value)
        {
            obj.SetValue(ErrorCountProperty, value);
        }
        #endregion
        /// <summary>
        /// Handles validation error events, adding one for each added error and removing one for
        /// each cleared error.
        /// </summary>
        private void ErrorCounter(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
                _errorCount++;
            else
                _errorCount--;

            // Copies the count into the dependency property so bindings can react to it.
            this.SetValue(ErrorCountProperty, _errorCount);

        }

        private void dg_GotFocus(object sender, RoutedEventArgs e)
        {
            DataGridCell dg = e.OriginalSource as DataGridCell;
            if (dg != null)
            {
                // Only cells that contain a TextBox in their visual tree take this path; other
                // cells keep focus.
                var cc = ControlHelper.GetVisualChild<TextBox>(dg);
                if (cc != null)
                {
                    cc.Focus();
                    cc.SelectAll();
                }

            }
        }

        private void Text_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Selecting all text lets typing replace the old value.
            txt.SelectAll();
        }
    }
}
