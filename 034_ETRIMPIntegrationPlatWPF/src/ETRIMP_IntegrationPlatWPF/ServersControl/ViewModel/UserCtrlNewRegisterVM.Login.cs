using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM : ObservableObject
    {
        /// <summary>
        /// The company of this machine is entered (its saved base information passes the register
        /// checks); the local login asks it before an account check. Declared nowhere in the first commit.
        /// </summary>
        public bool isners(bool isSecond)
        {
            return IsCheck(isSecond);
        }
    }
}
