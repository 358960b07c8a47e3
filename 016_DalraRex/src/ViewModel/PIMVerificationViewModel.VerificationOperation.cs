/*
 * Declares a private four-member enum nested in PIMVerificationViewModel.
 */
using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        private enum VerificationOperation
        {
            HXSB,
            FPL,
            HXCX,
            CD
        }
    }
}
