using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel:ObservableObject
    {
    }
}
