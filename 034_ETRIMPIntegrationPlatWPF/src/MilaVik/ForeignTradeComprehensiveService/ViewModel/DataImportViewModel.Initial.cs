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
