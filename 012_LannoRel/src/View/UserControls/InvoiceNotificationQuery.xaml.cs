/*
 * Code-behind for the invoice notification query control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace LannoRel.View.UserControls
{
    public partial class InvoiceNotificationQuery : UserControl
    {
        public InvoiceNotificationQuery()
        {
            InitializeComponent();
        }
    }
}
