/*
 * A TextBox that shows a popup message: PopupText drives IsPopupOpen, so a non-empty string opens
 * the popup and a null or empty one closes it. Callers may also set IsPopupOpen directly, but the
 * next change to PopupText overrides that.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.ResourceDic.TextBoxs
{
    public class TipTextBox : TextBox
    {
        /// <summary>
        /// Registers both dependency properties once per type, before any instance is created.
        /// </summary>
        static TipTextBox()
        {
            IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(TipTextBox), new UIPropertyMetadata(false));
            // The default is an empty string, so a new box starts with its popup closed, and the
            // callback runs only when the value actually changes.
            PopupTextProperty = DependencyProperty.Register("PopupText", typeof(string), typeof(TipTextBox), new UIPropertyMetadata(string.Empty, OnPopupTextChanged));
            // Makes WPF look up a default style keyed by TipTextBox rather than the one for
            // TextBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TipTextBox), new FrameworkPropertyMetadata(typeof(TipTextBox)));
        }

        public static readonly DependencyProperty IsPopupOpenProperty;

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public static readonly DependencyProperty PopupTextProperty;
        public string PopupText
        {
            get { return (string)GetValue(PopupTextProperty); }
            set { SetValue(PopupTextProperty, value); }
        }

        private static void OnPopupTextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldName = (string)e.OldValue;
            var newName = (string)e.NewValue;
            TipTextBox tipTextBox = (TipTextBox)sender;
            // For example, setting PopupText to "" or null hides the popup.
            if (string.IsNullOrEmpty(newName))
            {
                tipTextBox.IsPopupOpen = false;
                return;
            }
            tipTextBox.IsPopupOpen = true;
        }
    }
}
