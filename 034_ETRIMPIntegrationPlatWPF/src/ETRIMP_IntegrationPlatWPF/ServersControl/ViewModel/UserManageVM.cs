namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// The user list of the registration screen (UserCtrlNewRegisterVM.UserManageVm): ElraDor's user
    /// manager (its QueryData reloads the users) with the menu tag and the user being edited that
    /// the registration sets before reloading.
    /// </summary>
    public class UserManageVM : ElraDor.ViewModel.UserManagerViewModel
    {
        public string MenuTag { get; set; }

        public Entities.user_info AsEntity { get; set; }

        /// <summary>
        /// The user list last created; the user dialog (ModifyOrAddUserViewModel) refreshes it after a save.
        /// </summary>
        public static UserManageVM instance;

        public UserManageVM()
        {
            instance = this;
        }

        /// <summary>
        /// After the user dialog saved an entity: the list is read again.
        /// </summary>
        public void RefreshCollection(Entities.user_info entity, string keyValue)
        {
            QueryData();
        }
    }
}
