using DetailEntities.WM;
using TorvoNix;
using BELMETRA_BusinessLogic;
using ObraRen.Model;
using ElraDor.WPFWindow;

namespace ObraRen.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
  {
  }
}
