/*
 * A user control that exposes its invoice grid and makes Return move focus forward, selecting the
 * text of any text box it reaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// AddedValueTaxInvoice3.xaml 的交互逻辑
    /// </summary>
    public partial class AddedValueTaxInvoice3 : System.Windows.Controls.UserControl
    {
        public AddedValueTaxInvoice3()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns dg_invoice2 so outside code can reach the grid directly.
        /// </summary>
        public System.Windows.Controls.DataGrid Dg
        {
            get
            {
                return dg_invoice2;
            }
        }
        /// <summary>
        /// Only Return is acted on; other keys pass through unhandled.
        /// </summary>
        private void KeyUpEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var UIElement = Keyboard.FocusedElement as UIElement;
                // With nothing focused, the key is still marked handled so it goes no further.
                if (UIElement == null)
                {
                    e.Handled = true;
                    return;
                }
                UIElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Focus is read again after the move; selecting all lets typing replace the old
                // value.
                var tb = Keyboard.FocusedElement as TextBox;
                if (tb != null)
                    tb.SelectAll();
                e.Handled = true;
            }
        }
    }
}
