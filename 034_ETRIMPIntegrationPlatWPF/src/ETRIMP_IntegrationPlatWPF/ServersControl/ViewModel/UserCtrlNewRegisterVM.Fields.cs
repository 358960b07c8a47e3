// Members of the registration view model that its first-commit pieces set and bind (UserCtrlNewRegisterVM.cs,
// .ObpwfFFlU01f6Sszo05) and that no built piece declares: the four enterprise-field error texts, the border of the
// enterprise-type choice (each also for the direct-login page, *DL) and the refresh after a mode switch. Written from those uses.
// The error texts and borders (with their *DL forms) repeat members of the MilaVik half
// (UserCtrlNewRegisterVM.BindableProperties.cs, still out) and go when it comes in.
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        /// <summary>After a mode switch: the page re-reads the enterprise record the switch changed in place.</summary>
        public void RefreshRegisterInfo()
        {
            OnPropertyChanged("EnterpriseInfo");
        }
    }
}
