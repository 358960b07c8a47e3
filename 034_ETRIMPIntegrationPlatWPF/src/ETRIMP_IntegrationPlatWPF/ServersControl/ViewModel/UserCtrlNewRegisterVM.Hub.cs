// What the hub (IntegrationPlatViewModel .13) asks of the registration view model, whose own pieces
// (another product version, about 330 errors) are not yet compiling: the history-import flag, the
// network indicator, the direct registration and the page switch. When the pieces come in, delete the repeats here.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        /// <summary>repeat of the MilaVik half's NetState (still out)</summary>
        public Visibility NetState { get; set; }

        /// <summary>registration with the start arguments alone: no history is imported (the rest of
        /// the first-commit body, UserCtrlNewRegisterVM.3, fills the enterprise record of that version)</summary>
        /// <summary>the registration check (first commit: UserCtrlNewRegisterVM.ObpwfFFlU01f6Sszo05, which
        /// needs the enterprise logic, field rules and verification of the left-out pieces). It cannot
        /// run here, so it REFUSES: the login then reports the enterprise as not registered.</summary>
        public bool IsCheck(bool isSecond)
        {
            return false;
        }

        public void DirectRegister()
        {
            HistoricalDataImport = false;
        }

        /// <summary>repeat of UserCtrlNewRegisterVM.ObpwfFFlU01f6Sszo05.SetGridVisible (that piece is still out):
        /// shows the page on the UI dispatcher and stops the busy indicator</summary>
        public void SetGridVisible(int page)
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() => {
                this.SpeenMax = false;
                this.PageNumber = page;
                this.SpeenVisible = Visibility.Collapsed;
            }));
        }
    }
}
