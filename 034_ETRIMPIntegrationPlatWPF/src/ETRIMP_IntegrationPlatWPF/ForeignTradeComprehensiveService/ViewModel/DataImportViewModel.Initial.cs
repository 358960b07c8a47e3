// The import window's set-up as the agency page calls it (DBTSViewModel.ImportData): the entity the
// file is read into, by its type's name.
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DataImportViewModel
    {
        public void Initial(System.Type entityType)
        {
            EntiyName = entityType.Name;
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>The set-up as the customer page calls it (CustomerInfoViewModel.ImportData): the entity by name, then the window.</summary>
    public partial class DataImportViewModel
    {
        public void GetDictionaryParameter(string entityName)
        {
            EntiyName = entityName;
        }

        public void StartDataCheck(System.Windows.Window window)
        {
            ThisWindow = window;
        }
    }
}
