/*
 * Code-behind for the customer layout user control; its constructor only loads the XAML-defined
 * content.
 */
using ElraDor.Model;
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
	public partial class CustomerLayout : System.Windows.Controls.UserControl
	{
		public CustomerLayout()
		{
            this.InitializeComponent();
        }
    }
}
