// The shared instance of the foreign-trade service page and its renewal, as the hub's helper
// (IntegrationPlatViewModel.13 FtcsMethodNew) calls it; repeated from FTCSViewModel.cs, whose body is
// not yet compiling (CustomerInfoViewModel, DBTSViewModel). When it comes in, delete this part.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class FTCSViewModel : ObservableObject
    {
        public static FTCSViewModel Instance;

        public static void MethodNew()
        {
            Instance = new FTCSViewModel();
        }

        static FTCSViewModel()
        {
            Instance = new FTCSViewModel();
        }
    }
}
