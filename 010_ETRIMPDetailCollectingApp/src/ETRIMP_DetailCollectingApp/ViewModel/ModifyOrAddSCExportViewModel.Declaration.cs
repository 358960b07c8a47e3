using ElraDor.WPFWindow;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
    }
}
