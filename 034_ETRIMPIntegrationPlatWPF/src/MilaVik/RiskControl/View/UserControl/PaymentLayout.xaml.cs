using ETRIMP_BusinessLogic.Common;
using ETRIMP_BusinessLogic.Log;
using ETRIMP_BusinessLogic.Risk;
using ETRIMP_BusinessLogic.SolrLogic;
using ETRIMP_Common.Common;
using ElraDor.WPFControl;
using WelveLio;
using IxveTroform.ViewModel;
using MilaVik.BusinessDelegate;
using MilaVik.RiskControl.View;
using MilaVik.RiskControl.View.UserControl;
using MilaVik.ServersControl.View;
using BELMETRA_SolrHelper.SolrForRisk;
using BELMETRA_ValueObject.Log;
using BELMETRA_ValueObject.Risk;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace MilaVik.RiskControl.View.UserControl
{
    /// <summary>
    /// PaymentLayout.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentLayout : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the layout from XAML: title canvas, search area, table, then paging bar at the
        /// bottom, with only the table row stretching.
        /// </summary>
        public PaymentLayout()
        {
            InitializeComponent();
        }
    }
}
