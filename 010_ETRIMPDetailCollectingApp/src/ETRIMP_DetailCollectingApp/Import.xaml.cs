using System.Windows;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Import window (its XAML stands nowhere): its view model is an ImportViewModel, which the main screen's import
    /// (DetailCollectingViewModel.SearchAndImport ImportCom) reads back from it, as the first commit's ImportView made its own; the
    /// taxable-services tab's import sets an ImportBack (an ImportViewModel for its table) instead.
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
