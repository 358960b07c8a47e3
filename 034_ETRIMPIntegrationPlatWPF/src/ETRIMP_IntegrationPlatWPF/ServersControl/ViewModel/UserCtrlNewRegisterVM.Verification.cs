// Members of the registration view model that its first-commit pieces (.InitAndCountdown, .Registration, .FilingActions, .LoginMode, .ConnectionState) set, read and bind
// and that no built piece declares: the verification type and its file path, the resend count-down of the
// verification code, the lock of the code box, the connection indicator and its reconnect wait (.ConnectionState), the locked-page flag, the page shown with its busy indicator and the switch to the login view.
// Written from those uses. The MilaVik half (UserCtrlNewRegisterVM.BindableProperties.cs, still out: its
// constructor waits on ~30 backing fields and the command methods of pieces .InitAndCountdown/.Registration/.Buttons/.FilingActions) declares SelectIndexVerificationType,
// VerificationFilePath(ErrorText), ShowRemianNum, VerificationTextIsEnabled, RemianNumVisibility, RegisterMessage,
// CircleColor and CircleColor3 too: these here are its repeats and go when it comes in.
using System.Windows;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        /// <summary>history import chosen (.FilingActions fillingMethod takes the import branch, .LoginMode locks the enterprise fields while set): HistoricalDataImport</summary>
        private bool yQw6ny6175q { get { return HistoricalDataImport; } }

        /// <summary>network mode: the main window shows the login view</summary>
        private void SwitchLoginView()
        {
            ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.SetNewLoginViewModel();
        }

        private bool _speenMax;
        /// <summary>the busy indicator runs (SetGridVisible stops it when a page is shown)</summary>
        public bool SpeenMax { get { return _speenMax; } set { _speenMax = value; OnPropertyChanged("SpeenMax"); } }

        private int _pageNumber;
        /// <summary>the page of the registration view shown (SetGridVisible: 1 = start, 3 = enterprise fields)</summary>
        public int PageNumber { get { return _pageNumber; } set { _pageNumber = value; OnPropertyChanged("PageNumber"); } }

        private Visibility _speenVisible = Visibility.Collapsed;
        public Visibility SpeenVisible { get { return _speenVisible; } set { _speenVisible = value; OnPropertyChanged("SpeenVisible"); } }

        /// <summary>the connection was lost / a reconnect wait runs (state 3 counts a failure only when lost and not waiting)</summary>
        private bool isConnectionLost;
        private bool isReconnecting;
        /// <summary>failures before the reconnect wait starts</summary>
        private const int maxRetryCount = 3;
        /// <summary>the message of state 3 when started with SJZS</summary>
        private readonly string startupModeText = "正在连接网络授权账户。";

        /// <summary>the reconnect wait (.ConnectionState state 3): counts down one second per tick like the code count-down; at zero
        /// the wait ends, the failures are cleared and the code box opens again.</summary>
        private void ReconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            isReconnecting = true;
            ShowRemianNum = ShowRemianNum - 1;
            if (ShowRemianNum <= 0)
            {
                System.Timers.Timer timer = sender as System.Timers.Timer;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
                retryCount = 0;
                isReconnecting = false;
                ShowRemianNum = 300;
                VerificationTextIsEnabled = true;
                RemianNumVisibility = Visibility.Collapsed;
                NetState = Visibility.Collapsed;
                RegisterMessage = "";
            }
        }
    }
}
