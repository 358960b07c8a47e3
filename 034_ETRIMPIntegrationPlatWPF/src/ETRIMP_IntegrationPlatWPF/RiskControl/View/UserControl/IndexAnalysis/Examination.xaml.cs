/*
 * Code-behind for the Examination control; the constructor only loads its XAML content.
 */
using ETRIMP_Common;
using ElraDor;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.IndexAnalysis
{ 
    public partial class Examination : System.Windows.Controls.UserControl
    {
        public Examination()
        {
            InitializeComponent();
        }
    }
}
