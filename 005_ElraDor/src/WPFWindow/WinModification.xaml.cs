/*
 * A draggable MetroWindow with close, confirm and cancel buttons; its ShowDialog marks the window
 * modal first, and the confirm and cancel handlers use that flag to end a dialog through
 * DialogResult or else just close.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// WinModification.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinModification : MetroWindow
    {
        bool isModal = false;
        public bool IsModal { get => isModal; set => isModal = value; }

        /// <summary>
        /// This hides rather than overrides, so calling ShowDialog through a Window-typed reference
        /// leaves IsModal false.
        /// </summary>
        public new bool? ShowDialog()
        {
            IsModal = true;
            return base.ShowDialog();
        }

        public WinModification()
        {
            InitializeComponent();
        }

        private void _MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnConf(object sender, RoutedEventArgs e)
        {
            if (IsModal)
            {
                // Setting DialogResult ends the dialog, and ShowDialog returns true.
                DialogResult = true;
            }
            else
            {
                Close();
            }
        }

        private void btnCancel(object sender, RoutedEventArgs e)
        {
            if (IsModal)
            {
                DialogResult = false;
            }
            else
            {
                Close();
            }
        }

    }
}
