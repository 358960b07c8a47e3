/*
 * Code-behind for a WPF user control defined in XAML; the class holds no state and handles no
 * events, and its constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using System.Data.OleDb;
using System.Web.Script.Serialization;
using Microsoft.Win32.SafeHandles;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Entities;
using ETRIMP_ControlLibrary;
using ETRIMP_InterfaceClassLibraryLogic;
using CylaVio;
using System.Security.Policy;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// SearchSCInvoiceNotificationHZTX.xaml 的交互逻辑
    /// </summary>
    public partial class SearchSCInvoiceNotificationHZTX : System.Windows.Controls.UserControl
    {
        public SearchSCInvoiceNotificationHZTX()
        {
            // This call must run before any named element of the XAML is used.
            InitializeComponent();
        }
    }
}
