/*
 * A user control wrapping an invoice DataGrid: Dg exposes the grid to its host, and the key
 * handler turns Enter into a move to the next focusable element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// AddedValueTaxInvoice2.xaml 的交互逻辑
    /// </summary>
    public partial class AddedValueTaxInvoice2 : System.Windows.Controls.UserControl
    {
        public DataGrid Dg
        {
            get
            {
                return dg_invoice;
            }
        }

        public AddedValueTaxInvoice2()
        {
            InitializeComponent();
        }

        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }

            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement focused = Keyboard.FocusedElement as UIElement;
            if (focused != null)
            {
                focused.MoveFocus(request);
                // FocusedElement is read again after MoveFocus to find where focus actually went;
                // if that is a TextBox, its text is selected so typing replaces it.
                UIElement next = Keyboard.FocusedElement as UIElement;
                if (next is TextBox)
                {
                    ((TextBox)next).SelectAll();
                }
            }
            // Every Enter press is marked handled, even when nothing had focus, so it is not
            // passed on further.
            e.Handled = true;
        }
    }
}
