using System.Windows;
using ETRIMP_MatchingDocumentsApp.ViewModel;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// The dialog listing the import lines an automatic match left unmatched (NotMatchDetailViewModel, export to Excel).
    /// </summary>
    public partial class WPF_NotMatchDetail : Window
    {
        public WPF_NotMatchDetail()
        {
            InitializeComponent();
            DataContext = new NotMatchDetailViewModel();
        }
    }
}
