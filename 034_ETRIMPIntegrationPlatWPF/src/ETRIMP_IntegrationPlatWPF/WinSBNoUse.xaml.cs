using MahApps.Metro.Controls;
using System.Data;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The agency check's pre-check list (ForeignTradeAgencyViewModel.CheckSbTssb): the period's rows not yet declared,
    /// which the check is about to take; OK goes on (DialogResult true), closing stops the check.
    /// </summary>
    public partial class WinSBNoUse : MetroWindow
    {
        /// <summary>The rows to list (set before ShowDialog).</summary>
        public DataTable dataSet;

        public WinSBNoUse()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Loaded += delegate { dataGrid.ItemsSource = dataSet == null ? null : dataSet.DefaultView; };
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
