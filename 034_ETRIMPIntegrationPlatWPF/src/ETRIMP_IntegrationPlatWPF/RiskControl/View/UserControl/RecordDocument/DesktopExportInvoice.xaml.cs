/*
 * WPF user control that only loads its XAML layout, so any change to what it shows or does belongs
 * in the markup.
 */
using System.Windows;
using System.Windows.Controls;

using Newtonsoft.Json;
using Entities;
using ElraDor.WPFControl;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// DesktopExportInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopExportInvoice : System.Windows.Controls.UserControl
    {
        public DesktopExportInvoice()
        {
          
            InitializeComponent();
        }
    }
}
