using DetailEntities.WM;
using TorvoNix;
using ETRIMP_BusinessLogic;
using ObraRen.Model;
using ElraDor.WPFWindow;

namespace ObraRen.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
  {
  }
}
