using System.Windows;
using ElraDor.ViewModel;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// The advanced-filter dialog of the ledger and detail grids: its view model is 005's
    /// AdvancedFilterViewModel, which the callers fill and read.
    /// </summary>
    public partial class WPF_AdvancedFilter : Window
    {
        public WPF_AdvancedFilter()
        {
            InitializeComponent();
            DataContext = new AdvancedFilterViewModel();
        }
    }
}
