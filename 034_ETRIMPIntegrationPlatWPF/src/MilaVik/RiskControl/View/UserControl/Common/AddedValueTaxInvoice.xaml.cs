using System.Windows;
using System.Windows.Controls;
using ETRIMP_ControlLibrary.SCPublicClass;
using DradaZo;
using EvmeBex.DataFactory;
using DetailEntities;
using MilaVik.RiskControl.View.UserControl.SupervisionEditControl;
using MilaVik.RiskControl.View.UserControl.SupervisionViewControl;
namespace MilaVik.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// AddedValueTaxInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class AddedValueTaxInvoice : System.Windows.Controls.UserControl
    {
        public AddedValueTaxInvoice()
        {
            // Assigns DataGridDeclaration and the named canvas and path; until this runs, those
            // fields are null, so code that touches them must follow.
            InitializeComponent();
        }
    }
}
