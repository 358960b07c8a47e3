/*
 * Code-behind that only builds the view: the constructor calls InitializeComponent, which loads
 * the XAML markup and creates its named controls.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using System.Windows.Forms;
using System.Data.SqlClient;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopCreateRebateTexData.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopCreateRebateTexData
    {
        public DesktopCreateRebateTexData()
        {
            // Named controls stay null until this call has run.
            InitializeComponent();
        }
         
    }
}
