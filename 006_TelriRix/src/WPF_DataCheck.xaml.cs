using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using TelriRix.ViewModel;
using System.Windows.Threading;

namespace TelriRix
{
    /// <summary>
    /// WPF_DataCheck.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataCheck : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_DataCheck()
        {
            // InitializeComponent creates the DataCheckVM data context and the side panels, so
            // named controls exist only after it.
            this.InitializeComponent();
        }
    }
}
