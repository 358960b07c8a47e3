/*
 * Metro-styled window code-behind that builds its XAML content, hands itself to
 * AutoFitWindow.AutoFitOperation, and closes when the cancel button is clicked.
 */
using Newtonsoft.Json;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using WelveLio;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using TelriRix.ViewModel;
using TelriRix.Model;
using MiroMex;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows.Controls;
using interfaceEntities = Newtonsoft.Json.Linq;

namespace TelriRix
{
    public partial class WPF_DownloadInfo : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_DownloadInfo()
        {
            this.InitializeComponent();

            // Called after InitializeComponent so the XAML-defined controls already exist when the
            // window is passed in.
            AutoFitWindow.AutoFitOperation(this);
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
