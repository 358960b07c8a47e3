// What the server manager window (ServerManager.xaml: the radio buttons 用户管理 / 企业管理 over one list) shows and
// that the first-commit SeverManagerVM (empty) does not hold. Written from the registration view model's connection
// states 5 and 6 (MilaVik UserCtrlNewRegisterVM.2), which show and reload the same two lists the same way.
using System.Windows.Input;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class SeverManagerVM : ObservableObject
    {
        private readonly UserManageVM userManageVm = new UserManageVM();
        private readonly KhdaManageVM khdaManageVm = new KhdaManageVM();

        /// <summary>the user list (用户管理)</summary>
        public UserManageVM UserManageVm { get { return userManageVm; } }

        /// <summary>the company list (企业管理)</summary>
        public KhdaManageVM KhdaManageVm { get { return khdaManageVm; } }

        private object currentPage;
        /// <summary>the list the window shows</summary>
        public object CurrentPage { get { return currentPage; } set { currentPage = value; RaisePropertyChanged("CurrentPage"); } }

        /// <summary>用户管理: the user list, reloaded (as state 5)</summary>
        public ICommand UserManagerCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    userManageVm.MenuTag = "";
                    userManageVm.AsEntity = new Entities.user_info();
                    userManageVm.QueryData();
                    CurrentPage = userManageVm;
                });
            }
        }

        /// <summary>企业管理: the company list, reloaded (as state 6)</summary>
        public ICommand CompanyManagerCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    khdaManageVm.MenuTag = "";
                    khdaManageVm.AsEntity = new Entities.khda_info();
                    khdaManageVm.QueryData();
                    CurrentPage = khdaManageVm;
                });
            }
        }
    }
}
