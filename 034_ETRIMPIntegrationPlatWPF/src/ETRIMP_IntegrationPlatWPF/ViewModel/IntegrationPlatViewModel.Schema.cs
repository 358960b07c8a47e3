// The view the main window shows, under the name the registration's mode switch (UserCtrlNewRegisterVM.LoginMode) sets it by.
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        public object schema { get { return LoginViewModel; } set { LoginViewModel = value; } }
    }
}
