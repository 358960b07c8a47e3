using DetailEntities.WM;
using TorvoNix;
using ETRIMP_BusinessLogic;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.WPFWindow;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
  {
  }
}
