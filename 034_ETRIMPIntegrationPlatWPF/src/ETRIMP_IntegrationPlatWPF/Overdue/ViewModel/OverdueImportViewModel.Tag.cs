// The import window's business type as the overdue page hands it over (OverdueViewModel.StaticHelpers
// SetImportTag): the tag of the records the file is read into. Repeated from the left-out piece .PropertiesAndConstructor;
// delete this part when .PropertiesAndConstructor comes in.
namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueImportViewModel
    {
        public string CurrentTag { get; set; }
    }
}
