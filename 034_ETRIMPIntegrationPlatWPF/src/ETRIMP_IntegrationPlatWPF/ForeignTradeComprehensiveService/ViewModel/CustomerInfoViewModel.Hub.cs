// The customer-file page of the foreign-trade service module as the module hub (FTCSViewModel)
// creates it: the class only. Its own pieces are not yet compiling; when they come in, delete this.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CustomerInfoViewModel : ObservableObject
    {
    }
}
