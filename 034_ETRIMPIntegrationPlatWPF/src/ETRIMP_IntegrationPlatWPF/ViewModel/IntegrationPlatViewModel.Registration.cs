// What the registration view model (UserCtrlNewRegisterVM.Registration) asks of the hub after registration, written from those calls.
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>all bindings re-read</summary>
        public void RefreshStatus() { OnPropertyChanged(string.Empty); }

        public void CurrSysVersion(string version) { GlobalSystemParam.CurrSysVersion = version; OnPropertyChanged(string.Empty); }

        public void GetSysInformation(SystemInfoEntity info) { SysInformation.SysInfo = info; OnPropertyChanged(string.Empty); }

        /// <summary>monitoring / log backup: the hub's timers start with the main window (IntegrationPlatViewModel.RefreshAndFeedback); nothing more here</summary>
        public void StartMonitor() { }
        public void StartLogBackup() { }

        public void ModifySelectBackgroundBrush(AuditingFeedbackViewModel vm) { OnPropertyChanged(string.Empty); }

        public void ShowLoginView(UserCtrlNewLoginVM vm) { LoginViewModel = vm; }
    }
}
