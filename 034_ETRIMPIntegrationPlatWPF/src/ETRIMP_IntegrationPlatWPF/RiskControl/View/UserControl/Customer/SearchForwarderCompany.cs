/*
 * Code-behind for a user control with no logic of its own; everything it shows comes from its
 * markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    /// <summary>
    /// SearchForwarderCompany
    /// </summary>
    public partial class SearchForwarderCompany : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// SearchForwarderCompany Constructor
        /// </summary>
        public SearchForwarderCompany()
        {
            // Builds the markup-defined elements, so named elements can be used only after this
            // call.
            this.InitializeComponent();
        }
    }
}
