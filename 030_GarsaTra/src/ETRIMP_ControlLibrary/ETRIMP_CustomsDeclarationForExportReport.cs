using System.Windows.Forms;
using ETRIMP_Common;

namespace ETRIMP_ControlLibrary
{
    public partial class ETRIMP_CustomsDeclarationForExportReport : UserControl
    {
    }
}
