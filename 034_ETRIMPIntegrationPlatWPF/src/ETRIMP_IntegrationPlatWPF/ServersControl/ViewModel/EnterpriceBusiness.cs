namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// The enterprise logic object the login and registration view models create beside their other
    /// logic objects (UserCtrlNewLoginVM.enterprice, UserCtrlNewRegisterVM._enterpriceBusinessLogic).
    /// Neither calls a member of it: it holds none.
    /// </summary>
    public class EnterpriceBusiness
    {
    }
}
