using System.Windows;
using ETRIMP_MatchingDocumentsApp.ViewModel;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// The Excel import dialog of the ledger grid (ImportViewModel).
    /// </summary>
    public partial class Import : Window
    {
        public Import()
        {
            InitializeComponent();
            DataContext = new ImportViewModel();
        }
    }
}
